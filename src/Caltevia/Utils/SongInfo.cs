/*
 * Serializable data shapes for the song catalogue and for note data. An AllAlbums holds Albums,
 * each holding SongInfo entries, and an AllNotes holds a NoteHeader and Tracks of Notes. The
 * classes carry no logic. Other scripts read and write their public fields, and the Serializable
 * attribute lets Unity's serializer handle them. SongInfo is the record that the menu scripts
 * search by name and update when a song is unlocked or a reward is claimed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
namespace Caltevia.Utils
{
    [Serializable]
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
        public float maxBPM;
        public int tickPerTile;
        public float speedModifier;
        public List<float> speedPerStar;
        public SongItemType type;
    }
}

/// <summary>
/// One catalogue entry. SongsListController copies it onto a song button, and
/// SongClickFunctionality copies its durations and speeds into MenuPanelTransitions when the song
/// is tapped.
/// </summary>
[Serializable]
public class SongInfo
{
    [SerializeField]
    public string authorName;
    [SerializeField]
    public string name;
    /// <summary>
    /// True means unlocked. SongItem then shows the play icon, and both unlock paths set this to
    /// true before saving.
    /// </summary>
    [SerializeField]
    public bool status;
    /// <summary>
    /// SongItem compares this with "Diamond" and "Coin" to pick the currency icon. Any other value
    /// leaves the icons unchanged.
    /// </summary>
    [SerializeField]
    public string sprite;
    /// <summary>
    /// The unlock price. It is turned into button text and later read back from that text with
    /// int.Parse.
    /// </summary>
    [SerializeField]
    public int itemText;
    [SerializeField]
    public int starCount;
    [SerializeField]
    public int highScore;
    /// <summary>
    /// Checked when diamonds fall short, to decide whether a rewarded video is offered. It is set
    /// to false after the second watched video.
    /// </summary>
    [SerializeField]
    public bool isRewardable;
    [SerializeField]
    public int midminDuration;
    [SerializeField]
    public int midDuration;
    [SerializeField]
    public int midmaxDuration;
    [SerializeField]
    public float speed;
    [SerializeField]
    public float endlessSpeed;
    [SerializeField]
    public float songDuration;
    /// <summary>
    /// Number of rewarded videos already watched for this song. It is copied into
    /// SongItem.RewardVideoCount when the list is built.
    /// </summary>
    [SerializeField]
    public int rewardTimes;
}

[System.Serializable]
public class Album
{
    [SerializeField]
    public string name;
    [SerializeField]
    public List<SongInfo> allSongs;
}

[System.Serializable]
public class AllAlbums
{
    [SerializeField]
    public List<Album> allAlbums;
}

[System.Serializable]
public class NoteHeader
{
    [SerializeField]
    public int PPQ;
    [SerializeField]
    public int[] timeSignature;
    [SerializeField]
    public int bpm;
    [SerializeField]
    public string name;
}

[System.Serializable]
public class Notes
{
    [SerializeField]
    public string name;
    [SerializeField]
    public int midi;
    [SerializeField]
    public float time;
    [SerializeField]
    public float duration;
    [SerializeField]
    public float velocity;
}

[System.Serializable]
public class Track
{
    [SerializeField]
    public float startTime;
    [SerializeField]
    public float duration;
    [SerializeField]
    public float length;
    [SerializeField]
    public List<Notes> notes;
    [SerializeField]
    public int id;
    [SerializeField]
    public string name;
}

[System.Serializable]
public class AllNotes
{
    [SerializeField]
    public NoteHeader header;
    [SerializeField]
    public int startTime;
    [SerializeField]
    public float duration;
    [SerializeField]
    public List<Track> tracks;
}

[System.Serializable]
public class HomeSongInfo
{
    [SerializeField]
    public string songName;
    [SerializeField]
    public bool status;
    [SerializeField]
    public int isLocked;
    [SerializeField]
    public int starCount;
    [SerializeField]
    public bool isRewardable;
    [SerializeField]
    public int highScore;
    [SerializeField]
    public int midminDuration;
    [SerializeField]
    public int midDuration;
    [SerializeField]
    public int midmaxDuration;
    [SerializeField]
    public float speed;
    [SerializeField]
    public float endlessSpeed;
    [SerializeField]
    public float songDuration;

}

[System.Serializable]
public class AllHomeSongs
{
    [SerializeField]
    public List<HomeSongInfo> homeSongsInfo;
}
