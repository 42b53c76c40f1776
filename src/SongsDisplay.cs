/*
 * Shows how many songs the album named by albumName holds. On each enable, a coroutine waits frame
 * by frame until AlbumSelector and its catalogue exist, then calls Show only if at least one album
 * is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
public class SongsDisplay : MonoBehaviour
{
    public string albumName;
    public Text SongCountText;
    private void OnEnable()
    {
        StartCoroutine(Wait(() =>
        {
            if(AlbumSelector.Instance.allAlbums != null && 
            AlbumSelector.Instance.allAlbums.allAlbums.Count > 0)
            {
                Show();
            }
        }));
    }

    IEnumerator Wait(Action OnComplete)
    {
        while (AlbumSelector.Instance == null) { yield return null; }
        while (AlbumSelector.Instance.allAlbums == null) { yield return null; }
        OnComplete?.Invoke();
    }

    public void Show()
    {
        // FindIndex returns -1 when no album has this name, and indexing with -1 throws
        // ArgumentOutOfRangeException.
        int albumIndex = AlbumSelector.Instance.allAlbums.allAlbums.FindIndex(obj => obj.name == albumName);
        int numberOfSongs = AlbumSelector.Instance.allAlbums.allAlbums[albumIndex].allSongs.Count;
        SongCountText.text = numberOfSongs + " Songs";
    }
}
