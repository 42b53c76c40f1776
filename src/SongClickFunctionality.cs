/*
 * Handles a tap on one song button in the album list. OnSongsClick copies the tapped song's timing
 * and speed values from the AlbumSelector catalogue into MenuPanelTransitions and starts the MIDI
 * player. It then either opens gameplay for an unlocked song or fills and shows a purchase popup
 * for a diamond- or coin-priced one. The popup's Continue button calls OnContinueClick, which
 * reads itemIdentifier, set by OnSongsClick, to know which currency applies, so OnSongsClick must
 * run first. Balances live in PlayerPrefs, and unlocks and reward counts are written back to the
 * catalogue and saved through AlbumSelector.SaveSongData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Caltevia.Utils;

public class SongClickFunctionality : MonoBehaviour
{
    public GameObject AlertPopup;
    public GameObject SongListPanel;
    public GameObject songYellowBase, songWhiteBase;
    public Image songDiamond, songCoin;
    public Text songText;
    public GameObject Gameplay;
    public string songName, selectedSongName;
    public Text songNameText, ActualsongNameText;
    public Image continueImg;
    public Text continueText, continueBGText;
    public Button ContinueButton;
    /// <summary>
    /// 0 means no pending purchase, 1 a diamond price, 2 a coin price. It is cleared on enable, on
    /// exit, and at the end of OnContinueClick.
    /// </summary>
    int itemIdentifier;
    public static SongClickFunctionality Instance;
    public GameObject NoHeartPopup;
    // Use this for initialization
    void Awake()
    {
        // The most recently awakened instance overwrites this, so with several song buttons it
        // points at the last one.
        Instance = this;
    }
    void Start(){
    }
    private void OnEnable()
    {
        itemIdentifier = 0;
    }
    public bool isRewardable;
    int isRewardableI, isRewardableJ;
    public void OnSongsClick()
    {
        {
            // The lookup below matches on this text against SongInfo.name. If no song matches, the
            // MenuPanelTransitions values keep whatever they held before.
            MenuPanelTransitions.Instance.selectedSong = ActualsongNameText.text;
            for (int i = 0; i < AlbumSelector.Instance.allAlbums.allAlbums.Count; i++)
            {
                for (int j = 0; j < AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs.Count; j++)
                {

                    if (MenuPanelTransitions.Instance.selectedSong == AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].name)
                    {
                        MenuPanelTransitions.Instance.midMinDuration = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].midminDuration;
                        MenuPanelTransitions.Instance.midDuration = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].midDuration;
                        MenuPanelTransitions.Instance.midMaxDuration = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].midmaxDuration;
                        MenuPanelTransitions.Instance.fallSpeed = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].speed;
                        MenuPanelTransitions.Instance.endlessFallSpeed = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].endlessSpeed;
                        MenuPanelTransitions.Instance.songDuration = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].songDuration;
                        isRewardableI = i;
                        isRewardableJ = j;
                        break;
                    }
                }
            }

            MidiPlayerNew.isReady = true;
            {
                MidiPlayerNew.Instance.OnSongClick();
            }
            selectedSongName = songNameText.text;

            {
                songName = songNameText.text;
                SongsListController.Instance.selectedSongName = songName;
                AlbumSelector.Instance.selectedSongName = songName;
                // The song's state is read from which element is showing, checked in this order:
                // yellow base means playable, diamond icon means diamond-locked, coin icon means
                // coin-locked.
                if (songYellowBase.activeInHierarchy)
                {
                    // PlayerPrefs.GetInt returns 0 for a missing key, so with no stored hearts
                    // nothing happens and no popup is shown.
                    if (PlayerPrefs.GetInt("Heart") > 0)
                    {
                        // When playing a song from the album panel the home song name is reset; make sure to reinitialise it
                        GameManagerDemo.Instance.selectedHomeSong = string.Empty;
                        PlayerPrefs.SetString("LastSongPlayed", MenuPanelTransitions.Instance.selectedSong);
                        Gameplay.SetActive(true);
                        SongListPanel.SetActive(false);
                    }
                }
                else if (songDiamond.gameObject.activeInHierarchy)
                {
                    AlertPopup.SetActive(true);
                    // The price comes from songText, and int.Parse throws FormatException unless
                    // it holds a plain integer. When the price is above the balance, the popup
                    // offers the 10 that a rewarded video gives instead.
                    if (int.Parse(songText.text) > PlayerPrefs.GetInt("Diamonds"))
                    {
                        continueBGText.text = "Not enough diamonds, get 10 for free?";
                        continueText.text = 10.ToString();
                    }
                    else
                    {
                        continueBGText.text = "Do you want to continue?";
                        continueText.text = songText.text;
                    }
                    // Clearing first keeps repeated taps from stacking handlers.
                    // RemoveAllListeners only drops listeners added from code, not ones set in the
                    // Inspector.
                    ContinueButton.onClick.RemoveAllListeners();
                    ContinueButton.onClick.AddListener(() => { OnContinueClick(); });
                    continueImg.sprite = songDiamond.sprite;
                    itemIdentifier = 1;
                }
                else if (songCoin.gameObject.activeInHierarchy)
                {
                    AlertPopup.SetActive(true);
                    // Coins are kept under "RewardPref". When they fall short, the popup just
                    // states it, and OnContinueClick then buys nothing.
                    if (int.Parse(songText.text) > PlayerPrefs.GetInt("RewardPref"))
                    {
                        continueBGText.text = "Not enough coins";
                        continueText.text = songText.text;
                    }
                    else
                    {
                        continueBGText.text = "Do you want to continue?";
                        continueText.text = songText.text;
                    }
                    ContinueButton.onClick.RemoveAllListeners();
                    ContinueButton.onClick.AddListener(() => { OnContinueClick(); });
                    continueImg.sprite = songCoin.sprite;
                    itemIdentifier = 2;
                    Debug.Log(itemIdentifier);
                }
            }
        }
    }

    public void OnContinueClick()
    {
        if (itemIdentifier == 1)
        {
            // The balance is checked again at confirm time, because it may have changed since the
            // popup opened.
            if (int.Parse(songText.text) > PlayerPrefs.GetInt("Diamonds"))
            {
                // The SongItem on this same object limits the offer to counts 0 and 1. For
                // example, the first video raises the count to 1, and the second also clears
                // isRewardable and raises it to 2, so no third offer appears.
                if (GetComponent<SongItem>().isRewardable && GetComponent<SongItem>().RewardVideoCount < 2)
                {
                    AdmobAdController.SharedManager.ShowRewardedVideo(() =>
                    {
                        Debug.Log("in reward video");
                        PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 10);
                        diamondText.text = PlayerPrefs.GetInt("Diamonds").ToString();
                        // This is read before the increment further down, so a count of 1 here
                        // means this is the second video.
                        if (GetComponent<SongItem>().RewardVideoCount == 1)
                        {
                            GetComponent<SongItem>().isRewardable = false;
                        }
                        for (int i = 0; i < AlbumSelector.Instance.allAlbums.allAlbums.Count; i++)
                        {
                            for (int j = 0; j < AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs.Count; j++)
                            {
                                if (songName == AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].name)
                                {
                                    if (GetComponent<SongItem>().RewardVideoCount == 1)
                                    {
                                        AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].isRewardable = false;
                                    }
                                    // Keeps the catalogue's rewardTimes in step with
                                    // RewardVideoCount, so a rebuilt list restores the limit.
                                    AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].rewardTimes++;
                                    AlbumSelector.Instance.SaveSongData();
                                    break;
                                }
                            }
                        }
                        GetComponent<SongItem>().RewardVideoCount++;
                    });
                }
                else
                {
                    // Without an offer, the popup closes and nothing is bought.
                    AlertPopup.SetActive(false);
                }
            }
            else
            {
                Debug.Log("in diamond else");
                // Deducts the price. For example, 120 diamonds and a price of 50 leave 70.
                PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") - int.Parse(songText.text));
                Debug.Log("Diamonds" + PlayerPrefs.GetInt("Diamonds"));
                // Switches the button's icons to the same unlocked state that CheckItemStatus sets
                // when status is true.
                GetComponent<SongItem>().DiamondImage.gameObject.SetActive(false);
                Debug.Log(songDiamond.name);
                GetComponent<SongItem>().unlockAmt.gameObject.SetActive(false);
                GetComponent<SongItem>().PlayImage1.gameObject.SetActive(false);
                GetComponent<SongItem>().PlayImage.gameObject.SetActive(true);
                MenuPanelTransitions.Instance.Diamond.text = PlayerPrefs.GetInt("Diamonds").ToString();
                for (int i = 0; i < AlbumSelector.Instance.allAlbums.allAlbums.Count; i++)
                {
                    for (int j = 0; j < AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs.Count; j++)
                    {
                        if (songName == AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].name)
                        {
                            // There is no break here, so every song with this name is unlocked,
                            // and each match triggers a save.
                            AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].status = true;
                            AlbumSelector.Instance.SaveSongData();
                        }
                    }
                }
                // Swapping the bases sends the next tap down the play path of OnSongsClick.
                songWhiteBase.SetActive(false);
                songYellowBase.SetActive(true);
                // As on the play path, the round needs a heart.
                if (PlayerPrefs.GetInt("Heart") > 0)
                {
                    Gameplay.SetActive(true);
                    SongListPanel.SetActive(false);
                }
            }
        }
        else if (itemIdentifier == 2)
        {
            Debug.Log("oncontinueclick");
            // When coins are short, this whole branch is skipped and the popup simply closes
            // below.
            if (int.Parse(songText.text) <= PlayerPrefs.GetInt("RewardPref"))
            {
                PlayerPrefs.SetInt("RewardPref", PlayerPrefs.GetInt("RewardPref") - int.Parse(songText.text));
                Debug.Log(continueText.text);
                GetComponent<SongItem>().CoinImage.gameObject.SetActive(false);
                Debug.Log(songDiamond.name);
                GetComponent<SongItem>().unlockAmt.gameObject.SetActive(false);
                GetComponent<SongItem>().PlayImage1.gameObject.SetActive(false);
                GetComponent<SongItem>().PlayImage.gameObject.SetActive(true);
                // The coin path refreshes this field, while the diamond path also refreshes
                // MenuPanelTransitions.Diamond.
                coinText.text = PlayerPrefs.GetInt("RewardPref").ToString();
                for (int i = 0; i < AlbumSelector.Instance.allAlbums.allAlbums.Count; i++)
                {
                    for (int j = 0; j < AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs.Count; j++)
                    {
                        if (songName == AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].name)
                        {
                            AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].status = true;
                            AlbumSelector.Instance.SaveSongData();
                        }
                    }
                }
                songWhiteBase.SetActive(false);
                songYellowBase.SetActive(true);
                // As on the play path, the round needs a heart.
                if (PlayerPrefs.GetInt("Heart") > 0)
                {
                    Gameplay.SetActive(true);
                    SongListPanel.SetActive(false);
                }
            }
        }

        // Runs after every branch, including straight after ShowRewardedVideo is called, so a
        // purchase is never left pending.
        AlertPopup.SetActive(false);
        itemIdentifier = 0;
    }

    public void OnExitClick()
    {
        itemIdentifier = 0;
        AlertPopup.SetActive(false);
    }

    #region variables
    public Text diamondText,coinText;
    #endregion

    #region CoinsPurchase

    public GameObject AlertPopupForCoins;
    
    /// <summary>
    /// Hides only the coin popup and leaves itemIdentifier as it is.
    /// </summary>
    public void ClosePopUp()
    {
        AlertPopupForCoins.SetActive(false);
    }

    #endregion
}
