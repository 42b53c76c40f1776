using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a song's notes (an AllNotes JSON set in the scene) and lists the midi numbers of track oFF.
/// </summary>
public class LoadMusic : MonoBehaviour
{
    public static LoadMusic Instance;

    public TextAsset musicFile;

    public AllNotes allMusicNotes;

    public List<int> noteList;

    public int oFF;

    private void Awake()
    {
        Instance = this;
        allMusicNotes = JsonUtility.FromJson<AllNotes>(musicFile.text);
        noteList = new List<int>();
        for (int i = 0; i < allMusicNotes.tracks[oFF].notes.Count; i++)
        {
            noteList.Add(allMusicNotes.tracks[oFF].notes[i].midi);
        }
    }
}
