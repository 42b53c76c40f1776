/*
 * Runs the end-of-round popup. Each time it is enabled it adds the round's coins and diamonds to
 * PlayerPrefs and the menu counters, and moves the level slider on by play time. It then shows the
 * earned stars, may show a banner and an interstitial ad, and stores a new high score for the
 * selected album or home song. Its three buttons share Reset, which hides the banner and the
 * gameplay objects before handing control to the menu, the song list or a replay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPopupTransitions : MonoBehaviour
{
    public GameObject AlbumPanel;

    public GameObject SongListPanel;

    public GameObject ThemesPanel;

    public GameObject HomePanel;

    public GameObject HighScorePopup;

    public Text HighScoreText;

    public Text Score;

    public GameObject LevelSlider;

    public GameObject TopButtonContainer;

    public GameObject GameplayPanel;

    public GameObject PlayBase;

    public GameObject Play;

    public GameObject TopShade;

    public GameObject CloneParent;

    public Text RewardText;

    public SongsListController songListController;

    public GameObject a;

    public GameObject b;

    public GameObject c;

    public GameObject d;

    public GameObject e;

    public GameObject f;

    public GameObject g;

    public GameObject Loader;

    public List<GameObject> starList;

    public List<GameObject> particleList;

    public List<GameObject> gameplayElements;

    public Text reward_Coins;

    public Text reward_Diamonds;

    /// <summary>
    /// Counts popups between interstitials and is not saved, so it starts again at zero whenever
    /// this object wakes.
    /// </summary>
    private int gameOverCount;

    private void Awake()
    {
        gameOverCount = 0;
    }

    private void OnEnable()
    {
        int glitterCountOnTap = GameManagerDemo.Instance.GlitterCountOnTap;
        // Coins are saved back as one sum. For example, 120 saved plus 15 from this round stores
        // and shows 135, while the popup shows just the 15.
        int coins = PlayerPrefs.GetInt("RewardPref");
        PlayerPrefs.SetInt("RewardPref", coins + glitterCountOnTap);
        MenuPanelTransitions.Instance.Coins.text = (coins + glitterCountOnTap).ToString();
        reward_Coins.text = glitterCountOnTap.ToString();
        // Round counters, and the diamonds below, are zeroed after crediting so re-enabling the
        // popup without a new round does not credit them twice.
        GameManagerDemo.Instance.Count4TapTile = 0;
        GameManagerDemo.Instance.GlitterCountOnTap = 0;
        GameManagerDemo.Instance.glitterCount = 0;
        int diamonds = PlayerPrefs.GetInt("Diamonds");
        PlayerPrefs.SetInt("Diamonds", diamonds + GameManagerDemo.rewardDiamonds);
        MenuPanelTransitions.Instance.Diamond.text = (diamonds + GameManagerDemo.rewardDiamonds).ToString();
        reward_Diamonds.text = GameManagerDemo.rewardDiamonds.ToString();
        GameManagerDemo.rewardDiamonds = 0;
        // A slider that is exactly full (1) starts over from 0 before this round's time is added,
        // so progress wraps round instead of staying full.
        if (MenuPanelTransitions.Instance.LevelSlider.GetComponent<Slider>().value == 1f)
        {
            MenuPanelTransitions.Instance.LevelSlider.GetComponent<Slider>().value = 0f;
        }

        // Adds one unit per 500 seconds since the round began, so a 100-second round adds 0.2. The
        // Slider clamps the sum to its range before it is saved.
        MenuPanelTransitions.Instance.LevelSlider.GetComponent<Slider>().value += (Time.time - GameManagerDemo.Instance.startTime) / 500f;
        PlayerPrefs.SetFloat("LevelSliderValue", MenuPanelTransitions.Instance.LevelSlider.GetComponent<Slider>().value);
        SongsListController.Instance = songListController;
        AlbumSelector.Instance.SaveSongData();
        HomePanelController.Instance.SaveSongData();
        HomePanel.SetActive(false);
        // All three stars are hidden first, so a two-star round never keeps a third star from an
        // earlier popup. A starCounter above 3, or lists shorter than 3, would go out of range.
        for (int i = 0; i < 3; i++)
        {
            starList[i].SetActive(false);
            particleList[i].SetActive(false);
        }

        for (int j = 0; j < GameManagerDemo.Instance.starCounter; j++)
        {
            starList[j].SetActive(true);
            particleList[j].SetActive(true);
        }

        // From a fresh Awake the count runs 1, 2, 0, 1, 2, so the interstitial fires on the second
        // popup and then on every third one.
        if (gameOverCount < 2)
        {
            gameOverCount++;
        }
        else
        {
            gameOverCount = 0;
        }

        // Ads run only while AdShower is 0, which is also what GetInt returns when the key is
        // unset.
        if (PlayerPrefs.GetInt("AdShower") == 0)
        {
            AdmobAdController.SharedManager.ShowBanner();
            MenuPanelTransitions.isShowingBanner = true;
            if (gameOverCount == 2)
            {
                // The loader covers the screen while the ad loads. Any event other than LOADED
                // hides it, so a failed load does not leave it up.
                Loader.SetActive(true);
                AdmobAdController.SharedManager.ShowInterstitial(delegate (InterstitialEvent e)
                {
                    if (e != InterstitialEvent.LOADED)
                    {
                        Loader.SetActive(false);
                    }
                });
            }
        }

        // The shown score is rounded, so 87.6 shows as Score : 88. That same rounded value is what
        // gets stored as a high score.
        Score.text = "Score : " + Mathf.RoundToInt(GameManagerDemo.Instance.score).ToString();
        int roundedScore = Mathf.RoundToInt(GameManagerDemo.Instance.score);
        // Scans every album for the selected song name. On a beaten score it stores the rounded
        // score, saves, and leaves that album's song loop; otherwise it shows the stored best.
        for (int k = 0; k < AlbumSelector.Instance.allAlbums.allAlbums.Count; k++)
        {
            for (int l = 0; l < AlbumSelector.Instance.allAlbums.allAlbums[k].allSongs.Count; l++)
            {
                if (AlbumSelector.Instance.selectedSongName != AlbumSelector.Instance.allAlbums.allAlbums[k].allSongs[l].name)
                {
                    continue;
                }

                if (AlbumSelector.Instance.allAlbums.allAlbums[k].allSongs[l].highScore < GameManagerDemo.Instance.score)
                {
                    AlbumSelector.Instance.allAlbums.allAlbums[k].allSongs[l].highScore = roundedScore;
                    HighScoreText.text = "HighScore : " + AlbumSelector.Instance.allAlbums.allAlbums[k].allSongs[l].highScore.ToString();
                    AlbumSelector.Instance.SaveSongData();
                    break;
                }

                HighScoreText.text = "HighScore : " + AlbumSelector.Instance.allAlbums.allAlbums[k].allSongs[l].highScore.ToString();
            }
        }

        // This home-list check runs after the album scan, so when a home song matches, its high
        // score is the text left on screen.
        for (int m = 0; m < HomePanelController.Instance.allHomeSongs.homeSongsInfo.Count; m++)
        {
            if (HomePanelController.Instance.allHomeSongs.homeSongsInfo[m].songName != GameManagerDemo.Instance.selectedHomeSong)
            {
                continue;
            }

            if (HomePanelController.Instance.allHomeSongs.homeSongsInfo[m].highScore < GameManagerDemo.Instance.score)
            {
                HomePanelController.Instance.allHomeSongs.homeSongsInfo[m].highScore = roundedScore;
                HighScoreText.text = "HighScore : " + roundedScore.ToString();
                HomePanelController.Instance.SaveSongData();
                break;
            }

            HighScoreText.text = "HighScore : " + HomePanelController.Instance.allHomeSongs.homeSongsInfo[m].highScore.ToString();
        }
    }

    public void OnSongsClick()
    {
        MidiPlayerNew.isFakeLove = false;
        RewardText.text = PlayerPrefs.GetInt("RewardPref").ToString();
        Reset();
        MenuPanelTransitions.Instance.OnSongsClick();
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// A stored previous fall speed of 0 counts as none and leaves the current speed in place.
    /// </summary>
    public void OnReplayClick()
    {
        MidiPlayerNew.isReady = true;
        if (GameManagerDemo.Instance.prevSongFallSpeed != 0f)
        {
            MenuPanelTransitions.Instance.fallSpeed = GameManagerDemo.Instance.prevSongFallSpeed;
        }

        // Reset deactivates GameplayPanel and the next line activates it again. If the panel was
        // active, its disable and enable handlers therefore run anew, in that order.
        Reset();
        GameplayPanel.gameObject.SetActive(true);
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Besides leaving for home, this restores the level slider and top buttons and closes both
    /// song panels behind the popup.
    /// </summary>
    public void OnHomeClick()
    {
        MidiPlayerNew.isFakeLove = false;
        RewardText.text = PlayerPrefs.GetInt("RewardPref").ToString();
        Reset();
        LevelSlider.SetActive(true);
        TopButtonContainer.SetActive(true);
        MenuPanelTransitions.Instance.OnHomeClick();
        base.gameObject.SetActive(false);
        SongListPanel.SetActive(false);
        AlbumPanel.SetActive(false);
    }

    /// <summary>
    /// Clears the banner flag before hiding the banner, so OnDisable, which runs when the popup
    /// closes right after, does not hide it a second time.
    /// </summary>
    private void Reset()
    {
        if (MenuPanelTransitions.isShowingBanner)
        {
            MenuPanelTransitions.isShowingBanner = false;
            AdmobAdController.SharedManager.HideBanner();
        }

        GameplayPanel.SetActive(false);
        PlayBase.gameObject.SetActive(false);
        Play.gameObject.SetActive(false);
        TopShade.gameObject.SetActive(false);
        a.gameObject.SetActive(false);
        b.gameObject.SetActive(false);
        c.gameObject.SetActive(false);
        d.gameObject.SetActive(false);
        e.gameObject.SetActive(false);
        f.gameObject.SetActive(false);
        g.gameObject.SetActive(false);
    }

    /// <summary>
    /// Covers the popup closing by any other path, so a banner shown in OnEnable is not left on
    /// screen.
    /// </summary>
    private void OnDisable()
    {
        if (MenuPanelTransitions.isShowingBanner)
        {
            MenuPanelTransitions.isShowingBanner = false;
            AdmobAdController.SharedManager.HideBanner();
        }
    }
}
