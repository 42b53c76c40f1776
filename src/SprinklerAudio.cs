/*
 * Plays a start sound when the mouse or a touch goes down, follows it with a looping sound, and
 * fades the loop out after release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SprinklerAudio : MonoBehaviour
{
    public float fadeSpeed;
    public AudioSource audioStart;
    public AudioSource audioLoop;
        
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            audioStart.Play();
            StopCoroutine("FadeOut");
            audioLoop.volume = 1f;
            // Delaying by the start clip's length makes the loop begin as the start sound ends.
            audioLoop.PlayDelayed(audioStart.clip.length);
        }
        if (Input.GetMouseButtonUp(0))
        {
            audioStart.Stop();
            StartCoroutine("FadeOut");
        }
    }
    /// <summary>
    /// Lowers the volume by fadeSpeed per second. With fadeSpeed 0.5, the loop goes from 1 to 0 in
    /// about 2 seconds.
    /// </summary>
    IEnumerator FadeOut()
    {
        while (audioLoop.volume > 0)
        {                 
            audioLoop.volume -= fadeSpeed * Time.deltaTime;            
            yield return null;
        }
    }
}
