/*
 * Keeps every album's song list as JSON in SongData.dat under the persistent data path, loading or
 * creating it in Start, and opens the song list panel for the album a button names. DataStore
 * locks songs for a new player. SaveSongData and LoadSongData replace the whole file or the whole
 * allAlbums object, and other scripts reach them through the static Instance.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class AlbumSelector : MonoBehaviour {
    public static AlbumSelector Instance;
    public GameObject SongListPanel;
    public static string pathName
    {
        get
        {
            return Application.persistentDataPath + "/SongData.dat";
        }
    }
    public string albumSelected;
    public Button ChristmasAlbum;
    public Button AnimeAlbum;
    public Button KPopAlbum;
    public Button PopAlbum;
    public Button ClassicAlbum;
    public Button FilmAlbum;
    public AllAlbums allAlbums;

    public string selectedSongName;

    void Awake()
    {
        // Each Awake sets this, so the selector that woke most recently is the one other scripts
        // reach.
        Instance = this;
        Debug.Log("Album");

    }
    /// <summary>
    /// Loads saved data when the file exists. Otherwise allAlbums keeps its inspector value, with a
    /// new player's songs locked by DataStore. Either way the data is written straight back, so the
    /// file always exists once Start has run.
    /// </summary>
    void Start () {
        if (File.Exists(pathName))
        {
            LoadSongData();
        }
        else
        {
            PlayerPrefs.SetInt("SaveStatus", 1);
            DataStore();
        }
        if (PlayerPrefs.GetInt("SaveStatus") == 0)
        {
            PlayerPrefs.SetInt("SaveStatus", 1);
        }
        SaveSongData();
        ChristmasAlbum.onClick.AddListener(() => OnAlbumClick("Christmas Album"));
        AnimeAlbum.onClick.AddListener(() => OnAlbumClick("Anime Album"));
        KPopAlbum.onClick.AddListener(() => OnAlbumClick("Kpop Album"));
        PopAlbum.onClick.AddListener(() => OnAlbumClick("Pop Album"));
        ClassicAlbum.onClick.AddListener(() => OnAlbumClick("Classic Album"));
        FilmAlbum.onClick.AddListener(() => OnAlbumClick("Film Album"));
    }
    private void OnEnable()
    {
        // Clearing the flag while hiding means the banner is hidden once, until something sets the
        // flag again.
        if (MenuPanelTransitions.isShowingBanner)
        {
            MenuPanelTransitions.isShowingBanner = false;
            AdmobAdController.SharedManager.HideBanner();
        }
    }
    void OnAlbumClick(string s)
    {
        MenuPanelTransitions.Instance.TopShade.gameObject.SetActive(false);
        MenuPanelTransitions.Instance.Home.transform.parent.gameObject.SetActive(false);

        // The data is reloaded from disk before the panels switch, so unsaved changes to allAlbums
        // give way to the saved copy.
        LoadSongData();
        albumSelected = s;
        SongListPanel.SetActive(true);
        gameObject.SetActive(false);
    }
    public void SaveSongData()
    {
        string json = JsonUtility.ToJson(allAlbums);
        File.WriteAllText(pathName, json);
    }
    public void LoadSongData()
    {
        string json = File.ReadAllText(pathName);
        allAlbums = JsonUtility.FromJson<AllAlbums>(json);
    }
    public void DataStore()
    {
        // Sets status false for every song except the first of each album. In Classic Album j
        // starts at 0, so its first song is locked too: for three songs that locks songs 1 and 2,
        // or 0, 1 and 2 in Classic Album.
        for (int i = 0; i < allAlbums.allAlbums.Count; i++)
        {
            int j;
            if (allAlbums.allAlbums[i].name == "Classic Album")
            {
                j = 0;
            }
            else
            {
                j = 1;
            }
            for (; j < allAlbums.allAlbums[i].allSongs.Count; j++)
            {
                allAlbums.allAlbums[i].allSongs[j].status = false;
            }

        }
        SaveSongData();

    }
}
