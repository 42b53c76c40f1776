/// <summary>
/// The four tile kinds; each name is also the tag of its pool in ObjectPooler.
/// </summary>
public enum TileType
{
    TapTile,
    SlideTileSmall,
    SlideTileMedium,
    SlideTileLong
}
