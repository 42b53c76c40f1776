/*
 * Keeps the home song list's saved data. On Awake and on each enable it reloads the JSON file from
 * persistent storage when the file exists, otherwise keeping the inspector data. It then copies
 * each entry onto its song tile. Other screens change allHomeSongs and call SaveSongData.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class HomePanelController : MonoBehaviour
{
    public List<GameObject> allHomeSongsS;

    public AllHomeSongs allHomeSongs;

    public static HomePanelController Instance;

    public static string pathName => Application.persistentDataPath + "/HomeSongData.dat";

    private void Awake()
    {
        Instance = this;
        if (File.Exists(pathName))
        {
            LoadSongData();
        }

        SongDataLoader();
    }

    private void OnEnable()
    {
        if (File.Exists(pathName))
        {
            LoadSongData();
        }

        SongDataLoader();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Data and tiles are paired by index, so allHomeSongsS must hold at least as many tiles as
    /// homeSongsInfo, each with a HomeSongsController, in the same order.
    /// </summary>
    private void SongDataLoader()
    {
        for (int i = 0; i < allHomeSongs.homeSongsInfo.Count; i++)
        {
            allHomeSongsS[i].GetComponent<HomeSongsController>().songStatus = allHomeSongs.homeSongsInfo[i].status;
            allHomeSongsS[i].GetComponent<HomeSongsController>().isLocked = allHomeSongs.homeSongsInfo[i].isLocked;
            allHomeSongsS[i].GetComponent<HomeSongsController>().starCount = allHomeSongs.homeSongsInfo[i].starCount;
            allHomeSongsS[i].GetComponent<HomeSongsController>().isRewardable = allHomeSongs.homeSongsInfo[i].isRewardable;
            allHomeSongsS[i].GetComponent<HomeSongsController>().highScore = allHomeSongs.homeSongsInfo[i].highScore;
            allHomeSongsS[i].GetComponent<HomeSongsController>().songName = allHomeSongs.homeSongsInfo[i].songName;
        }
    }

    /// <summary>
    /// Overwrites the whole file with the current list. Changes not saved before the panel is next
    /// enabled are replaced by the file's contents.
    /// </summary>
    public void SaveSongData()
    {
        string contents = JsonUtility.ToJson(allHomeSongs);
        File.WriteAllText(pathName, contents);
    }

    public void LoadSongData()
    {
        string json = File.ReadAllText(pathName);
        allHomeSongs = JsonUtility.FromJson<AllHomeSongs>(json);
    }
}
