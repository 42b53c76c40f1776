using UnityEngine;

/// <summary>
/// Holds one Inspector-tunable maxLength, defaulting to 340.
/// </summary>
public class PieceManager : MonoBehaviour
{
    public float maxLength = 340f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
