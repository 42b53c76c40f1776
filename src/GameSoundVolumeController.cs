/*
 * Saves the volume slider's current value under the SoundVolume PlayerPrefs key whenever
 * VolumeController runs; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSoundVolumeController : MonoBehaviour
{
    public Slider volumeController;

    public AudioSource GameplayAudioSource;

    public static GameSoundVolumeController Instance;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void VolumeController()
    {
        PlayerPrefs.SetFloat("SoundVolume", volumeController.value);
    }
}
