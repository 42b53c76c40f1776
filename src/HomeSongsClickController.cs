/*
 * Routes a tap by the label text: two titles open the gameplay object, two others request a
 * rewarded video, and any other title does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeSongsClickController : MonoBehaviour
{
    public Text songName;

    public GameObject Gameplay;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnSongClick()
    {
        if (songName.text == "Let Her Go" || songName.text == "Fur Elise")
        {
            Gameplay.SetActive(true);
        }
        else if (songName.text == "All of Me" || songName.text == "Fake Love")
        {
            GoogleMobileAdsManager.Instance.RequestRewardBasedVideoAd();
        }
    }
}
