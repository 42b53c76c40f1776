/*
 * Builds the song buttons for the album whose name matches AlbumSelector.albumSelected each time
 * this panel is enabled. SongsInstantiator clones the SongSelectionButton template once per song,
 * fills in its name, author and unlock state, and passes the reward data to its SongItem.
 * ClickBack refreshes the currency labels, destroys every child of SongsButtonParent except the
 * first, and disables this panel. OnDisable runs OnBackClick, so the home and album panels come
 * back however this panel is hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SongsListController : MonoBehaviour
{
    public GameObject SongSelectionButton, SongsButtonParent, AlbumPanel;
    public string selectedSongName;
    /// <summary>
    /// Maximum number of characters shown for titles and authors before CheckLength cuts them off
    /// and appends "...".
    /// </summary>
    public int songNameLength, authornameLength;
    int d;
    public static SongsListController Instance;
    private void Awake()
    {
        Instance = this;
    }
    private void OnEnable()
    {
        SongsInstantiator();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBackClick()
    {
        MenuPanelTransitions.Instance.Home.transform.parent.gameObject.SetActive(true);
        ClickBack();
        AlbumPanel.SetActive(true);
    }

    public void ClickBack()
    {
        MenuPanelTransitions.Instance.TopShade.gameObject.SetActive(true);
        MenuPanelTransitions.Instance.Diamond.text = PlayerPrefs.GetInt("Diamonds").ToString();
        MenuPanelTransitions.Instance.Coins.text = PlayerPrefs.GetInt("RewardPref").ToString();
        // Starts at 1 so the first child is kept. Destroy takes effect after the current frame's
        // updates, so childCount does not shrink while this loop runs.
        for (int i = 1; i < SongsButtonParent.transform.childCount; i++)
        {
            Destroy(SongsButtonParent.transform.GetChild(i).gameObject);
        }
        this.gameObject.SetActive(false);
    }

    void SongsInstantiator()
    {
        // The template is switched on before cloning because Instantiate copies its active state.
        // It is switched off again once the matching album's buttons exist.
        SongSelectionButton.SetActive(true);
        for (int i = 0; i < AlbumSelector.Instance.allAlbums.allAlbums.Count; i++)
        {
            if (AlbumSelector.Instance.albumSelected == AlbumSelector.Instance.allAlbums.allAlbums[i].name)
            {
                for (int j = 0; j < AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs.Count; j++)
                {
                    GameObject songButton = Instantiate(SongSelectionButton);
                    songButton.transform.SetParent(SongsButtonParent.transform);
                    songButton.transform.localPosition = new Vector3(songButton.transform.localPosition.x, songButton.transform.localPosition.y, 0.0f);
                    songButton.transform.localScale = Vector3.one;
                    songButton.transform.GetChild(3).GetComponent<Text>().text = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].name;
                    songButton.transform.GetChild(4).GetComponent<Text>().text = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].authorName;
                    // Children 3 and 5 both get the title, but only child 3 is shortened below, so
                    // child 5 keeps the full name.
                    songButton.transform.GetChild(5).GetComponent<Text>().text = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].name;
                    CheckLength(songButton.transform.GetChild(3).GetComponent<Text>().text, songButton.transform.GetChild(3).GetComponent<Text>(), songNameLength);
                    CheckLength(songButton.transform.GetChild(4).GetComponent<Text>().text, songButton.transform.GetChild(4).GetComponent<Text>(), authornameLength);
                    songButton.GetComponent<SongItem>().CheckItemStatus(AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].status, AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].sprite, AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].itemText.ToString(), AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].starCount);
                    songButton.GetComponent<SongItem>().isRewardable = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].isRewardable;
                    songButton.GetComponent<SongItem>().RewardVideoCount = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].rewardTimes;
                }
                SongSelectionButton.SetActive(false);
            }
        }
    }

    private void OnDisable() {
        OnBackClick();
    }

    /// <summary>
    /// For example, with strLength 10, "Moonlight Sonata" becomes "Moonlight ...", and a name of
    /// exactly 10 characters stays whole. With strLength 0, every non-empty name becomes "...".
    /// </summary>
    void CheckLength(string songName, Text nameField, int strLength)
    {
        string tempSongName = string.Empty;
        if (songName.Length > strLength)
        {
            tempSongName = songName.Substring(0, strLength) + "...";
        }
        else
        {
            tempSongName = songName;
        }
        nameField.text = tempSongName;
    }
}
