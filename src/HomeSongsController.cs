/*
 * Drives one home song tile. On enable it clears the selected home song, then after two
 * end-of-frame waits redraws the tile as unlocked, with its stars, when songStatus is set. A click
 * copies the song's timing and speed from HomePanelController's list into MenuPanelTransitions,
 * makes it the only selected song, then plays or unlocks it. isLocked 1 asks for diamonds through
 * AlertPopup and OnContinueClick, 2 plays a rewarded video, and 3 asks for coins through
 * UnlockSongwithCoins. Every unlock marks the entry's status true in the shared list and saves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeSongsController : MonoBehaviour
{
    public AllHomeSongs allHomeSongs;

    public Sprite PlayImg;

    public Sprite DiamondImg;

    public Sprite PlayBase;

    public Sprite DiamodBase;

    public Sprite RewardImg;

    public Sprite Coins;

    public Text reqAmt;

    public Image Play;

    public Image Base;

    public GameObject AlertPopup;

    public GameObject AlertPopupForCoins;

    public GameObject Gameplay;

    public GameObject HomePanel;

    public Button ContinueButton;

    public Image continueImg;

    public Text continueText;

    public Text continueBGText;

    public Text BackgroundTextForCoins;

    public Text continueTextforCoins;

    public GameObject ContinueBtnForCoins;

    /// <summary>
    /// HomePanelController fills songStatus, starCount, isLocked, isRewardable, highScore and
    /// songName from the saved list; songStatus true means playable.
    /// </summary>
    public bool songStatus;

    public int starCount;

    /// <summary>
    /// Read by OnSongClick to pick the unlock path. Any other value on a tile that is not playable
    /// makes a click stop after the setup steps.
    /// </summary>
    public int isLocked;

    public static HomeSongsController Instance;

    public string selectedSongNameRef;

    /// <summary>
    /// Set once a diamond unlock succeeds. Together with the restrictor below, it limits the
    /// free-diamond video to the first Continue press after the popup opens.
    /// </summary>
    private bool oneContinueClick;

    private bool onContinueClickFirstCheckRestrictor;

    /// <summary>
    /// Fallback assigned to GameManagerDemo.Instance when no instance exists yet.
    /// </summary>
    public GameManagerDemo instanceIfNotYetCreated;

    public bool isRewardable;

    public float highScore;

    public string songName;

    public GameObject NoHeartPopup;

    public List<Image> stars;

    /// <summary>
    /// Index of the clicked song in homeSongsInfo, used by the rewarded-diamond callback to clear
    /// that entry's offer.
    /// </summary>
    private int isRewardableIndex;

    private void OnEnable()
    {
        if (GameManagerDemo.Instance == null)
        {
            GameManagerDemo.Instance = instanceIfNotYetCreated;
        }

        GameManagerDemo.Instance.selectedHomeSong = string.Empty;
        oneContinueClick = false;
        StartCoroutine(Starupdate());
    }

    private void Start()
    {
    }

    /// <summary>
    /// Waits for two frame ends before reading songStatus and starCount, so the result does not
    /// depend on whether HomePanelController's copy ran before this tile's OnEnable.
    /// </summary>
    private IEnumerator Starupdate()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        yield return wait;
        yield return wait;
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].gameObject.SetActive(false);
        }

        if (songStatus)
        {
            Play.sprite = PlayImg;
            Play.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.3f, -0.6f);
            Play.GetComponent<RectTransform>().sizeDelta = new Vector2(15.23f, 31.12f);
            Base.sprite = PlayBase;
            if (reqAmt != null)
            {
                reqAmt.gameObject.SetActive(false);
            }

            // starCount must not exceed stars.Count. Each earned star is shown in a fixed yellow
            // tint.
            for (int j = 0; j < starCount; j++)
            {
                stars[j].gameObject.SetActive(true);
                stars[j].color = new Color(1f, 0.855f, 0f, 1f);
            }
        }
    }

    private void Update()
    {
    }

    public void OnSongClick(string selectedSongName)
    {
        Instance = this;
        selectedSongNameRef = selectedSongName;
        // Looks the song up by exact name. If none matches, the menu keeps the previous song's
        // timing and isRewardableIndex keeps its old value.
        for (int i = 0; i < HomePanelController.Instance.allHomeSongs.homeSongsInfo.Count; i++)
        {
            if (selectedSongNameRef.Equals(HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].songName))
            {
                MenuPanelTransitions.Instance.midMinDuration = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].midminDuration;
                MenuPanelTransitions.Instance.midMaxDuration = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].midmaxDuration;
                MenuPanelTransitions.Instance.midDuration = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].midDuration;
                MenuPanelTransitions.Instance.fallSpeed = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].speed;
                MenuPanelTransitions.Instance.endlessFallSpeed = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].endlessSpeed;
                MenuPanelTransitions.Instance.songDuration = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].songDuration;
                isRewardableIndex = i;
                isRewardable = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].isRewardable;
                break;
            }
        }

        // The player is prepared before the lock checks below, so this also happens for locked
        // songs.
        MidiPlayerNew.isReady = true;
        MenuPanelTransitions.Instance.selectedSong = selectedSongName;
        MidiPlayerNew.Instance.OnSongClick();
        GameManagerDemo.Instance.selectedHomeSong = selectedSongNameRef;
        // As the album path clears the home song, this clears the album song played last, so only
        // this song gets the round's stars and high score.
        AlbumSelector.Instance.selectedSongName = string.Empty;
        GameManagerDemo.Instance.InstanceSongListController.selectedSongName = string.Empty;
        if (songStatus)
        {
            PlayerPrefs.SetString("LastSongPlayed", selectedSongNameRef);
            Gameplay.SetActive(true);
            HomePanel.SetActive(false);
        }
        else if (isLocked == 1)
        {
            onContinueClickFirstCheckRestrictor = true;
            AlertPopup.SetActive(true);
            // reqAmt must hold a whole number. Too few diamonds, for example 30 needed with 10
            // saved, turns the popup into the free 20-diamond offer.
            if (int.Parse(reqAmt.text) > PlayerPrefs.GetInt("Diamonds"))
            {
                continueText.text = 20.ToString();
                continueBGText.text = "Not enough diamonds, get 20 for free?";
            }
            else
            {
                continueText.text = reqAmt.text;
                continueBGText.text = "Do you want to continue?";
            }

            // Old listeners are cleared first so repeated clicks do not stack OnContinueClick
            // calls on the shared button.
            ContinueButton.onClick.RemoveAllListeners();
            ContinueButton.onClick.AddListener(delegate
            {
                OnContinueClick();
            });
            continueImg.sprite = DiamondImg;
        }
        else if (isLocked == 2)
        {
            // A finished video unlocks the song and saves it, as the diamond and coin unlocks do.
            AdmobAdController.SharedManager.ShowRewardedVideo(delegate
            {
                for (int j = 0; j < HomePanelController.Instance.allHomeSongs.homeSongsInfo.Count; j++)
                {
                    if (selectedSongNameRef.Equals(HomePanelController.Instance.allHomeSongs.homeSongsInfo[j].songName))
                    {
                        HomePanelController.Instance.allHomeSongs.homeSongsInfo[j].status = true;
                        Play.sprite = PlayImg;
                        Play.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.3f, -0.6f);
                        Play.GetComponent<RectTransform>().sizeDelta = new Vector2(15.23f, 31.12f);
                        Base.sprite = PlayBase;
                        isLocked = 0;
                        songStatus = true;
                        HomePanelController.Instance.SaveSongData();
                        break;
                    }
                }
            });
        }
        else if (isLocked == 3)
        {
            AlertPopupForCoins.SetActive(true);
            // With too few coins the Continue button is hidden and the popup only informs;
            // otherwise the button is rebound to UnlockSongwithCoins.
            if (int.Parse(reqAmt.text) > PlayerPrefs.GetInt("RewardPref"))
            {
                BackgroundTextForCoins.text = "You Dont Have enough coins";
                ContinueBtnForCoins.SetActive(false);
            }
            else
            {
                ContinueBtnForCoins.SetActive(true);
                continueTextforCoins.text = reqAmt.text;
                BackgroundTextForCoins.text = "Do you want to continue?";
                ContinueBtnForCoins.GetComponent<Button>().onClick.RemoveAllListeners();
                ContinueBtnForCoins.GetComponent<Button>().onClick.AddListener(delegate
                {
                    UnlockSongwithCoins();
                });
            }
        }
    }

    /// <summary>
    /// Short of diamonds, only a rewardable song offers the video, and only on the first press
    /// after OnSongClick. The restrictor is then cleared, so later presses do nothing until the
    /// song is clicked again.
    /// </summary>
    public void OnContinueClick()
    {
        if (int.Parse(reqAmt.text) > PlayerPrefs.GetInt("Diamonds"))
        {
            if (isRewardable)
            {
                if (onContinueClickFirstCheckRestrictor && !oneContinueClick)
                {
                    // The offer is taken once: saved, so it stays taken after Home reloads the file.
                    AdmobAdController.SharedManager.ShowRewardedVideo(delegate
                    {
                        PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 20);
                        MenuPanelTransitions.Instance.Diamond.text = PlayerPrefs.GetInt("Diamonds").ToString();
                        HomePanelController.Instance.allHomeSongs.homeSongsInfo[isRewardableIndex].isRewardable = false;
                        isRewardable = false;
                        HomePanelController.Instance.SaveSongData();
                    });
                    AlertPopup.SetActive(false);
                }

                onContinueClickFirstCheckRestrictor = false;
            }
            else
            {
                AlertPopup.SetActive(false);
            }

            return;
        }

        oneContinueClick = true;
        // Pays and unlocks: reqAmt 30 with 45 saved leaves 15. The tile then switches to the play
        // look and gameplay starts.
        PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") - int.Parse(reqAmt.text));
        Play.sprite = PlayImg;
        Play.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.3f, -0.6f);
        Play.GetComponent<RectTransform>().sizeDelta = new Vector2(15.23f, 31.12f);
        Base.sprite = PlayBase;
        reqAmt.gameObject.SetActive(false);
        songStatus = true;
        MenuPanelTransitions.Instance.Diamond.text = PlayerPrefs.GetInt("Diamonds").ToString();
        AlertPopup.SetActive(false);
        for (int i = 0; i < HomePanelController.Instance.allHomeSongs.homeSongsInfo.Count; i++)
        {
            if (selectedSongNameRef.Equals(HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].songName))
            {
                HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].status = true;
            }
        }

        Gameplay.SetActive(true);
        HomePanelController.Instance.SaveSongData();
        PlayerPrefs.SetString("LastSongPlayed", selectedSongNameRef);
    }

    public void UnlockSongwithCoins()
    {
        // Deducts the coin price, so 50 taken from 80 leaves 30. The button was only shown when
        // the saved coins covered the price.
        PlayerPrefs.SetInt("RewardPref", PlayerPrefs.GetInt("RewardPref") - int.Parse(reqAmt.text));
        songStatus = true;
        MenuPanelTransitions.Instance.Coins.text = PlayerPrefs.GetInt("RewardPref").ToString();
        AlertPopupForCoins.SetActive(false);
        Gameplay.SetActive(true);
        HomePanel.SetActive(false);
        // Marks every entry with this name as unlocked before saving, so the status survives
        // HomePanelController reloading the file.
        for (int i = 0; i < HomePanelController.Instance.allHomeSongs.homeSongsInfo.Count; i++)
        {
            if (selectedSongNameRef.Equals(HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].songName))
            {
                HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].status = true;
            }
        }

        HomePanelController.Instance.SaveSongData();
        PlayerPrefs.SetString("LastSongPlayed", selectedSongNameRef);
    }
}
