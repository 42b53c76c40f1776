using System.Collections.Generic;

/// <summary>
/// A song file in Resources: one entry per tile, in play order.
/// </summary>
[System.Serializable]
public class RootObject
{
    public List<Titledata> titledata;
}
