/*
 * Shortens the text of a UI Text to a set number of characters. On enable it waits until a name is
 * available, taken from songName or else from the Text itself. It then waits half a second more
 * before truncating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SongNamelength : MonoBehaviour
{

    public string songName;
    public string storeSongNameReal;
    public int length;
    // Start is called before the first frame update
    void Start()
    {
        storeSongNameReal = songName;
    }

    void OnEnable()
    {
        Debug.Log("Get Song name " + songName);
        StartCoroutine(CheckNull(songName));
        
        
    }

    void CheckLength(string songName)
    {
        Debug.Log("Passed Song name " + songName);
        string s = songName;
        if (songName.Length > length)
        {
            // A name longer than length keeps its first length characters plus "...", so with
            // length 5, "Moonlight" becomes "Moonl...".
            s = songName.Substring(0, length) + "...";
        }
        Debug.Log("return Song name " + s);

        transform.GetComponent<Text>().text = s;
    }


    IEnumerator CheckNull(string songName)
    {
        // Polls the Text once per frame until it is non-empty.
        while (songName == null || songName == string.Empty)
        {
            songName = transform.GetComponent<Text>().text;
            if (songName == null || songName == string.Empty)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(0.5f);
        CheckLength(songName);
    }


}
