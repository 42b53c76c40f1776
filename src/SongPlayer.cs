using System.Collections.Generic;
using UnityEngine;
using NAudio;
using NAudio.Midi;
/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class SongPlayer : MonoBehaviour
{
    private Dictionary<int, int> pianoSoundIndexByID;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
