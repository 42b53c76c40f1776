/// <summary>
/// One note of a tile in a song file: nodeID is the midi number, which names its clip under
/// Resources/Piano.
/// </summary>
[System.Serializable]
public class Note
{
    public int nodeID;
}
