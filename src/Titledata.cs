/*
 * A serializable record of one tile: its notes, type, timing values and score.
 */
using System.Collections.Generic;

[System.Serializable]
public class Titledata
{
    public List<Note> notes;
    public int type;
    public int subType;
    public double soundDelay;
    public double startTime;
    public double startTimeInTicks;
    public int durationInTicks;
    public double duration;
    public int score;
}
