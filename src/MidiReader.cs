/*
 * Parses the MIDI resource "DNA" with NAudio at Start and records its ticks per quarter note.
 * StartPlayback walks track 1, waiting 1.5 seconds before checking each event, so non-NoteOn
 * events also cost that wait. For each NoteOn it starts a coroutine that waits for the note's
 * start time and then assigns the matching Piano clip to buttonTapSound, unless GameManagerDemo's
 * spawnBool is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using NAudio.Midi;


public class MidiReader : MonoBehaviour
{
    public MidiFile midi;
    public float ticks;
    public float offset;
    public float time;
    public float length;
    public int caller;

    public AudioSource buttonTapSound;

    public static MidiReader Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        caller = 0;
        TextAsset midiFile = Resources.Load("DNA") as TextAsset;
        Stream sm = new MemoryStream(midiFile.bytes);
        midi = new MidiFile(sm, true);

        ticks = midi.DeltaTicksPerQuarterNote;

    }

    public IEnumerator StartPlayback()
    {
        foreach (MidiEvent note in midi.Events[1])
        {
            yield return  new WaitForSeconds(1.5f);
            if (note.CommandCode == MidiCommandCode.NoteOn)
            {

                NoteOnEvent playNote = (NoteOnEvent)note;
                NoteEvent(playNote);
                
            }
        }
    }

    public void NoteEvent(NoteOnEvent noe)
    {
        float bpm = 150;
        // Converts ticks to seconds at a fixed 150 BPM. For example, with 480 ticks per quarter
        // note, AbsoluteTime 960 gives 60 × 960 / (150 × 480) = 0.8 seconds.
        time = (60 * noe.AbsoluteTime) / (bpm * ticks);
        int note = noe.NoteNumber;
        length = noe.NoteLength;
        StartCoroutine(CreateAction(time, note, noe.NoteLength));
    }

    IEnumerator CreateAction(float t, int noteNumber, float length)
    {
        yield return new WaitForSeconds(t);
        if (!GameManagerDemo.Instance.spawnBool)
        {
            buttonTapSound.clip = (AudioClip)Resources.Load("Piano/" + noteNumber, typeof(AudioClip));
        }
    }
}
