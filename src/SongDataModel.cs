/*
 * A serializable record of one song's settings: identifiers, name, price, stars needed to unlock,
 * tempo, ticks per tile and speed values.
 */
using System.Collections.Generic;

[System.Serializable]
public class SongDataModel
{
    public int ID;
    public string name;
    public string author;
    public string songURL;
    public string storeID;
    public int version;
    public int pricePrimary;
    public int starsToUnlock;
    public double maxBPM;
    public int tickPerTile;
    public double speedModifier;
    public List<object> speedPerStar;
    public int type;
}
