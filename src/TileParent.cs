using UnityEngine;

/// <summary>
/// Marks the root of a pooled tile; the game-over copy of a tile disables it.
/// </summary>
public class TileParent : MonoBehaviour
{
}
