/*
 * Turns a song stored as JSON in Resources into parallel lists for the game to read: one duration
 * and one tile type per timed entry, plus one note number and one piano clip per note. Each public
 * method is a button entry point that runs the same pipeline. It clears the four lists, loads and
 * parses the song, and fills durationList. It then sorts each duration into one of four tile types
 * and flattens every entry's notes. They differ only in where the song comes from and how the band
 * bounds are set. Readers should wait for the static isReady flag, which is set only after all
 * lists are filled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MidiPlayerNew : MonoBehaviour
{

    /// <summary>
    /// One TileType per titledata entry, in the same order as durationList, so index i of both
    /// lists refers to the same entry.
    /// </summary>
    public List<TileType> tileTypeList;
   
    /// <summary>
    /// Flattened across all entries, so an entry with several notes adds several items. Its count
    /// can therefore differ from tileTypeList.
    /// </summary>
    public List<int> noteList;    //  list of the notes
   
    /// <summary>
    /// Set in Awake, so if several of these components exist, the last one to wake is the one
    /// reached.
    /// </summary>
    public static MidiPlayerNew Instance;
    /// <summary>
    /// Parallel to noteList. A note whose clip is not found under Piano/ still adds an item (null),
    /// which keeps the two lists aligned by index.
    /// </summary>
    public List<AudioClip> noteClip; // Clips of piano notes
    public List<float> durationList;

    /// <summary>
    /// Holds the most recently parsed song and is replaced on every load.
    /// </summary>
    RootObject songData;

    int DemoSelector;

    /// <summary>
    /// Static, so it is shared by every instance. Each load method sets it true only as its last
    /// step.
    /// </summary>
    public static bool isReady;
    /// <summary>
    /// Only OnSongClickFakeLove sets this, and none of the methods here set it back to false.
    /// </summary>
    public static bool isFakeLove;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        DemoSelector = 0;
    }

    void Update()
    {
        
    }


    public void OnSongClick()
    {
        // Clearing first stops a second load from appending to the previous song's lists.
        noteClip.Clear();
        noteList.Clear();
        tileTypeList.Clear();
        durationList.Clear();
        // The path is built from the song currently selected in MenuPanelTransitions. If no
        // TextAsset exists there, the as-cast yields null and reading .text throws.
        TextAsset midiFile = Resources.Load("Songs/" + MenuPanelTransitions.Instance.selectedSong) as TextAsset;

        string list = midiFile.text;
            // JsonUtility fills RootObject fields by matching names, so the JSON keys must match
            // titledata, durationInTicks, notes and nodeID.
            songData = JsonUtility.FromJson<RootObject>(list);
            for (int i = 0; i < songData.titledata.Count; i++)
            {
                durationList.Add(songData.titledata[i].durationInTicks);
            }


            // The bounds come from MenuPanelTransitions and are checked in ascending order, with
            // each bound's equal value going to the lower band. For example, bounds 300, 500 and
            // 700 make 450 a SlideTileSmall and 701 a SlideTileLong. If midDuration were not above
            // midMinDuration, the small-slide band could never match.
            for (int i = 0; i < durationList.Count; i++)
            {
                if (durationList[i] <= MenuPanelTransitions.Instance.midMinDuration)
                {
                    tileTypeList.Add(TileType.TapTile);
                }
                else if (durationList[i] > MenuPanelTransitions.Instance.midMinDuration && durationList[i] <= MenuPanelTransitions.Instance.midDuration)
                {
                    tileTypeList.Add(TileType.SlideTileSmall);
                }
                else if (durationList[i] > MenuPanelTransitions.Instance.midDuration && durationList[i] <= MenuPanelTransitions.Instance.midMaxDuration)
                {
                    tileTypeList.Add(TileType.SlideTileMedium);
                }
                else
                {
                    tileTypeList.Add(TileType.SlideTileLong);
                }
            }

            // The notes are walked after the tiles, in titledata order and then note order, so
            // noteList and noteClip follow the song sequence.
            for (int i = 0; i < songData.titledata.Count; i++)
            {
                for (int j = 0; j < songData.titledata[i].notes.Count; j++)
                {
                    noteList.Add(songData.titledata[i].notes[j].nodeID);
                    noteClip.Add(Resources.Load("Piano/" + songData.titledata[i].notes[j].nodeID) as AudioClip);
                }
            }
        // Set only after every list is complete, so anything polling it sees a fully loaded song.
        isReady = true;
        
    }

    public void OnSongClickShapeOfYou()
    {
        noteClip.Clear();
        noteList.Clear();
        tileTypeList.Clear();
        durationList.Clear();
        // The resource name is used exactly as HomeSongsController gives it, with no folder
        // prefix, unlike OnSongClick's Songs/ path.
        TextAsset midiFile = Resources.Load(HomeSongsController.Instance.selectedSongNameRef) as TextAsset;

        string list = midiFile.text;
        songData = JsonUtility.FromJson<RootObject>(list);
        for (int i = 0; i < songData.titledata.Count; i++)
        {
            durationList.Add(songData.titledata[i].durationInTicks);
        }

        // The shortest and longest durations set the thresholds; durationList keeps titledata
        // order, so the tiles follow the song. titledata needs at least one entry: Max and Min
        // throw on an empty list.
        // Example: min 100 and max 900 give a mean of 500, a top quarter of 700 and a bottom
        // quarter of 300. So up to 300 is a tap, up to 500 a small slide, up to 700 a medium
        // slide, and above 700 a long slide.
        float maxDuration = durationList.Max();
        float minDuration = durationList.Min();
        float meanDuration = (maxDuration + minDuration) / 2;
        float topQuarterAvg = (maxDuration + meanDuration) / 2;
        float bottomQuarterAvg = (minDuration + meanDuration) / 2;

        // Each band includes its upper bound, so in the 100 to 900 example exactly 500 is
        // SlideTileSmall. If every duration is equal, min, max and all three thresholds coincide,
        // and every entry becomes a TapTile.
        for (int i = 0; i < durationList.Count; i++)
        {
            if (durationList[i] <= bottomQuarterAvg)
            {
                tileTypeList.Add(TileType.TapTile);
            }
            else if (durationList[i] > bottomQuarterAvg && durationList[i] <= meanDuration)
            {
                tileTypeList.Add(TileType.SlideTileSmall);
            }
            else if (durationList[i] > meanDuration && durationList[i] <= topQuarterAvg)
            {
                tileTypeList.Add(TileType.SlideTileMedium);
            }
            else
            {
                tileTypeList.Add(TileType.SlideTileLong);
            }
        }

        // This builds the same flattened note and clip lists as OnSongClick, independent of the
        // tile thresholds.
        for (int i = 0; i < songData.titledata.Count; i++)
        {
            for (int j = 0; j < songData.titledata[i].notes.Count; j++)
            {
                noteList.Add(songData.titledata[i].notes[j].nodeID);
                noteClip.Add(Resources.Load("Piano/" + songData.titledata[i].notes[j].nodeID) as AudioClip);
            }
        }
        isReady = true;
    }

    /// <summary>
    /// Runs the same range-based pipeline on the fixed resource "awfk", so its bands scale with
    /// that song's own shortest and longest durations.
    /// </summary>
    public void OnSongClickFadedKitrozon()
    {
        noteClip.Clear();
        noteList.Clear();
        tileTypeList.Clear();
        durationList.Clear();
        TextAsset midiFile = Resources.Load("awfk") as TextAsset;

        string list = midiFile.text;
        songData = JsonUtility.FromJson<RootObject>(list);
        for (int i = 0; i < songData.titledata.Count; i++)
        {
            durationList.Add(songData.titledata[i].durationInTicks);
        }

        // An empty titledata makes Max throw here, before any tile is added and before isReady is
        // set.
        float maxDuration = durationList.Max();
        float minDuration = durationList.Min();
        float meanDuration = (maxDuration + minDuration) / 2;
        float topQuarterAvg = (maxDuration + meanDuration) / 2;
        float bottomQuarterAvg = (minDuration + meanDuration) / 2;

        for (int i = 0; i < durationList.Count; i++)
        {
            if (durationList[i] <= bottomQuarterAvg)
            {
                tileTypeList.Add(TileType.TapTile);
            }
            else if (durationList[i] > bottomQuarterAvg && durationList[i] <= meanDuration)
            {
                tileTypeList.Add(TileType.SlideTileSmall);
            }
            else if (durationList[i] > meanDuration && durationList[i] <= topQuarterAvg)
            {
                tileTypeList.Add(TileType.SlideTileMedium);
            }
            else
            {
                tileTypeList.Add(TileType.SlideTileLong);
            }
        }

        for (int i = 0; i < songData.titledata.Count; i++)
        {
            for (int j = 0; j < songData.titledata[i].notes.Count; j++)
            {
                noteList.Add(songData.titledata[i].notes[j].nodeID);
                noteClip.Add(Resources.Load("Piano/" + songData.titledata[i].notes[j].nodeID) as AudioClip);
            }
        }
        isReady = true;
    }

    /// <summary>
    /// Runs the same range-based pipeline on the fixed resource "espk".
    /// </summary>
    public void OnSongClickPerfectKitrozon()
    {
        noteClip.Clear();
        noteList.Clear();
        tileTypeList.Clear();
        durationList.Clear();
        TextAsset midiFile = Resources.Load("espk") as TextAsset;

        string list = midiFile.text;
        songData = JsonUtility.FromJson<RootObject>(list);
        for (int i = 0; i < songData.titledata.Count; i++)
        {
            durationList.Add(songData.titledata[i].durationInTicks);
        }

        float maxDuration = durationList.Max();
        float minDuration = durationList.Min();
        float meanDuration = (maxDuration + minDuration) / 2;
        float topQuarterAvg = (maxDuration + meanDuration) / 2;
        float bottomQuarterAvg = (minDuration + meanDuration) / 2;

        for (int i = 0; i < durationList.Count; i++)
        {
            if (durationList[i] <= bottomQuarterAvg)
            {
                tileTypeList.Add(TileType.TapTile);
            }
            else if (durationList[i] > bottomQuarterAvg && durationList[i] <= meanDuration)
            {
                tileTypeList.Add(TileType.SlideTileSmall);
            }
            else if (durationList[i] > meanDuration && durationList[i] <= topQuarterAvg)
            {
                tileTypeList.Add(TileType.SlideTileMedium);
            }
            else
            {
                tileTypeList.Add(TileType.SlideTileLong);
            }
        }

        for (int i = 0; i < songData.titledata.Count; i++)
        {
            for (int j = 0; j < songData.titledata[i].notes.Count; j++)
            {
                noteList.Add(songData.titledata[i].notes[j].nodeID);
                noteClip.Add(Resources.Load("Piano/" + songData.titledata[i].notes[j].nodeID) as AudioClip);
            }
        }
        isReady = true;
    }

    /// <summary>
    /// Loads "fk" like the range-based variants, but classifies with fixed tick bounds of
    /// 400, 800 and 1200.
    /// </summary>
    public void OnSongClickFakeLove()
    {
        noteClip.Clear();
        noteList.Clear();
        tileTypeList.Clear();
        durationList.Clear();
        TextAsset midiFile = Resources.Load("fk") as TextAsset;

        string list = midiFile.text;
        songData = JsonUtility.FromJson<RootObject>(list);
        for (int i = 0; i < songData.titledata.Count; i++)
        {
            durationList.Add(songData.titledata[i].durationInTicks);
        }

        // Max and Min still run here, so an empty titledata throws before any tile is added.
        float maxDuration = durationList.Max();
        float minDuration = durationList.Min();
        float meanDuration = (maxDuration + minDuration) / 2;
        float topQuarterAvg = (maxDuration + meanDuration) / 2;
        float bottomQuarterAvg = (minDuration + meanDuration) / 2;

        for (int i = 0; i < durationList.Count; i++)
        {
            // Each bound goes to the lower band. For example, 800 gives SlideTileSmall, 801 gives
            // SlideTileMedium and 1201 gives SlideTileLong.
            if (durationList[i] <= 400)
            {
                tileTypeList.Add(TileType.TapTile);
            }
            else if (durationList[i] > 400 && durationList[i] <= 800)
            {
                tileTypeList.Add(TileType.SlideTileSmall);
            }
            else if (durationList[i] > 800 && durationList[i] <= 1200)
            {
                tileTypeList.Add(TileType.SlideTileMedium);
            }
            else
            {
                tileTypeList.Add(TileType.SlideTileLong);
            }
        }

        for (int i = 0; i < songData.titledata.Count; i++)
        {
            for (int j = 0; j < songData.titledata[i].notes.Count; j++)
            {
                noteList.Add(songData.titledata[i].notes[j].nodeID);
                noteClip.Add(Resources.Load("Piano/" + songData.titledata[i].notes[j].nodeID) as AudioClip);
            }
        }
        isReady = true;
        // Set only by this loader, so code reading it can tell that this song was the last one
        // loaded by this method.
        isFakeLove = true;
    }

    /// <summary>
    /// Loads "hlnew" and uses the same fixed 400, 800 and 1200 tick bounds as OnSongClickFakeLove,
    /// but leaves isFakeLove untouched.
    /// </summary>
    public void OnSongClickHowLong()
    {
        noteClip.Clear();
        noteList.Clear();
        tileTypeList.Clear();
        durationList.Clear();
        TextAsset midiFile = Resources.Load("hlnew") as TextAsset;

        string list = midiFile.text;
        songData = JsonUtility.FromJson<RootObject>(list);
        for (int i = 0; i < songData.titledata.Count; i++)
        {
            durationList.Add(songData.titledata[i].durationInTicks);
        }

        float maxDuration = durationList.Max();
        float minDuration = durationList.Min();
        float meanDuration = (maxDuration + minDuration) / 2;
        float topQuarterAvg = (maxDuration + meanDuration) / 2;
        float bottomQuarterAvg = (minDuration + meanDuration) / 2;

        for (int i = 0; i < durationList.Count; i++)
        {
            if (durationList[i] <= 400)
            {
                tileTypeList.Add(TileType.TapTile);
            }
            else if (durationList[i] > 400 && durationList[i] <= 800)
            {
                tileTypeList.Add(TileType.SlideTileSmall);
            }
            else if (durationList[i] > 800 && durationList[i] <= 1200)
            {
                tileTypeList.Add(TileType.SlideTileMedium);
            }
            else
            {
                tileTypeList.Add(TileType.SlideTileLong);
            }
        }

        for (int i = 0; i < songData.titledata.Count; i++)
        {
            for (int j = 0; j < songData.titledata[i].notes.Count; j++)
            {
                noteList.Add(songData.titledata[i].notes[j].nodeID);
                noteClip.Add(Resources.Load("Piano/" + songData.titledata[i].notes[j].nodeID) as AudioClip);
            }
        }
        isReady = true;
    }

    /// <summary>
    /// Loads "aomt2" and classifies with its own fixed bounds of 330, 450 and 700 ticks.
    /// </summary>
    public void OnSongClickAllofMe()
    {
        noteClip.Clear();
        noteList.Clear();
        tileTypeList.Clear();
        durationList.Clear();
        TextAsset midiFile = Resources.Load("aomt2") as TextAsset;

        string list = midiFile.text;
        songData = JsonUtility.FromJson<RootObject>(list);
        for (int i = 0; i < songData.titledata.Count; i++)
        {
            durationList.Add(songData.titledata[i].durationInTicks);
        }

        float maxDuration = durationList.Max();
        float minDuration = durationList.Min();
        float meanDuration = (maxDuration + minDuration) / 2;
        float topQuarterAvg = (maxDuration + meanDuration) / 2;
        float bottomQuarterAvg = (minDuration + meanDuration) / 2;

        for (int i = 0; i < durationList.Count; i++)
        {
            // Worked through the bands: 330 becomes a TapTile, 450 a SlideTileSmall, 600 a
            // SlideTileMedium and 701 a SlideTileLong.
            if (durationList[i] <= 330)
            {
                tileTypeList.Add(TileType.TapTile);
            }
            else if (durationList[i] > 330 && durationList[i] <= 450)
            {
                tileTypeList.Add(TileType.SlideTileSmall);
            }
            else if (durationList[i] > 450 && durationList[i] <= 700)
            {
                tileTypeList.Add(TileType.SlideTileMedium);
            }
            else
            {
                tileTypeList.Add(TileType.SlideTileLong);
            }
        }

        // Produces the same flattened note and clip lists as the other loaders, so consumers read
        // every song the same way.
        for (int i = 0; i < songData.titledata.Count; i++)
        {
            for (int j = 0; j < songData.titledata[i].notes.Count; j++)
            {
                noteList.Add(songData.titledata[i].notes[j].nodeID);
                noteClip.Add(Resources.Load("Piano/" + songData.titledata[i].notes[j].nodeID) as AudioClip);
            }
        }
        isReady = true;
    }


}
