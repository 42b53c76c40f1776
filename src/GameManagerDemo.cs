/*
 * Runs one play session of a falling-tile round. OnEnable resets the session flags, recolours the
 * background grid from the selected theme, sets a third of the song length as the star period and
 * decrements the stored Heart count. Update counts scaled time: at each period end it awards a
 * star (three at most), it grants diamonds for later periods once endless mode has begun, and it
 * saves the best star count. Setting tapTileBool and tapTileStartTime makes Update start one of
 * two alternating music sources. When the nearest untapped tile lies in another column, the
 * OnGameOverForCol handlers freeze the tiles, blink a faded copy of it and open the results after
 * 1.5 s; GameOverForHighestScrore instead freezes time behind a high score popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameManagerDemo : MonoBehaviour
{
    public GameObject Star1;
    public GameObject Star2;

    public GameObject Star3;
    public Text scoreDisplayer;
    public int glitterCount;
    public List<string> nameslist = new List<string>()  {"S","S","S","S","LS","LS","LM","LL","LS",
"S","S","S","S","LS","LM","S","S","LS","LM","LS","LS","S","S","LS","S","LM","S","LS","S","LL","S","LS","LS","LM","LS",
        "LL","LL","S","LL","LS","LS","LS","LS","LL","S","S","S","S","S","S","LM","LL",
        "S","S","S","S","S","S","S","S","S","S","LS","LS","LM","S","S","LS","LM","LS","LL","LL","LS","LM","LS","LL",
        "LL","LL","S","S","S","S","LS","LS","LL","LL","S"
    };
    public List<Image> bgGrid;
    public bool fracBool;
    public bool spawnBool;
    public float score;
    public float scoreOffset;
    public float songTime;
    /// <summary>
    /// One third of songTime. The star check compares whole-second roundings against it: a 90 s
    /// song gives 30, so a star period ends each time starTime rounds to 30.
    /// </summary>
    float songTimePeriod;
    public float startTime;
    bool endlessModeBool;
    public GameObject EndMarkerReward;
    /// <summary>
    /// Number of star periods elapsed since enable. Values 1–3 map to the three stars; higher
    /// values only pay diamonds, and only in endless mode.
    /// </summary>
    int periodCount;
    public int Count4TapTile;
    /// <summary>
    /// Background colour picked from the theme in OnEnable. When no theme name matches, it keeps
    /// its last value, which on the first enable is the default transparent black.
    /// </summary>
    Color cBG;
    public int tileIndex;
    /// <summary>
    /// Highest star reached this session (0–3), passed to SaveDataToJson. It stays at 3 through
    /// endless periods.
    /// </summary>
    public int starCounter;
    public bool generateBool;
    public AlbumSelector InstanceAlbumSelectorGameManager;
    public SongClickFunctionality InstanceSongFunctionalityGameManager;
    public SongsListController InstanceSongListController;
    /// <summary>
    /// Set in Awake, so it points at the most recently woken GameManagerDemo.
    /// </summary>
    public static GameManagerDemo Instance;
    public bool firstTileTapped;
    public AudioSource Demo;
    public string selectedHomeSong;
    public Slider LevelSlider;
    public bool highScoreContinue;
    public bool afterHighScoreCont;
    public bool refresher;
    public bool glitterBool;
    public int glitterAmtController;
    public int noteIdentifier;

    public GameObject CloneParent;
    public GameObject GameOverPopup;
    public bool audioBool;
    public bool tapTileBool;
    /// <summary>
    /// Time.time of the latest tap. Update waits until 0.5 s have passed since then before starting
    /// audio.
    /// </summary>
    public float tapTileStartTime;
    public Text HighScoreText;
    public GameObject HighScorePopup;
    public bool highScoreOccurIdentifier;
    public bool endlessmode;
    public bool pauseScore;
    /// <summary>
    /// Scaled seconds since the last star period ended. It resets to 0 each period and also drives
    /// the one-time overlay delay.
    /// </summary>
    public float starTime;
    public float prevSongFallSpeed;
    public int GlitterCountOnTap;
    public GameObject Collider2;
    public GameObject GameplayPanel;
    /// <summary>
    /// Static, so all instances share it. OnEnable zeroes it, each star adds 1 and each endless
    /// period adds 2.
    /// </summary>
    public static int rewardDiamonds;
    public GameObject overLayPanel;
    /// <summary>
    /// Blocks further star periods once either game-over path has run.
    /// </summary>
    bool isgameOver;
    /// <summary>
    /// True from OnEnable until the overlay has been hidden once.
    /// </summary>
    bool once;
    public GameObject something;

    private void OnEnable()
    {
        // The shared banner flag is cleared in the same step as the hide call, so it matches the
        // banner's state.
        if (MenuPanelTransitions.isShowingBanner)
        {
            MenuPanelTransitions.isShowingBanner = false;
            AdmobAdController.SharedManager.HideBanner();
        }

        highScoreOccurIdentifier = false;
        MidiPlayerNew.isReady = true;
        noteIdentifier = 0;
        glitterAmtController = 0;
        glitterBool = true;
        refresher = false;
        afterHighScoreCont = false;
        highScoreContinue = false;
        firstTileTapped = false;
        tileIndex = 0;
        endlessmode = false;
        pauseScore = false;
        // Restores normal time, which GameOverForHighestScrore or the post-high-score step may
        // have left at 0.
        Time.timeScale = 1;
        // These fall back to this object's inspector references only when no instance is
        // registered, so an existing singleton is kept.
        if (AlbumSelector.Instance == null)
        {
            AlbumSelector.Instance = InstanceAlbumSelectorGameManager;

        }
        if (SongClickFunctionality.Instance == null)
        {
            SongClickFunctionality.Instance = InstanceSongFunctionalityGameManager;

        }
        if (SongsListController.Instance == null)
        {
            SongsListController.Instance = InstanceSongListController;

        }
        starCounter = 0;


        // The colour is chosen by the name of the currently selected theme preview object; the
        // first matching name wins.
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Glitter Theme Preview")
        {
            cBG = new Color(0.59f, 0.58f, 0.53f, 1);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
        {
            cBG = new Color(0.93f, 0.67f, 0.95f, 1);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
        {
            cBG = new Color(0.596f, 0.62f, 0.82f, 1);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
        {
            cBG = new Color(0.3f, 0.37f, 0.57f, 1);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
        {
            cBG = new Color(0.26f, 0.25f, 0.24f, 1);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Default Theme Preview")
        {
            cBG = new Color(0.44f, 0.42f, 0.56f, 1);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview")
        {
            cBG = new Color(0.94f, 0.67f, 0.81f, 1);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
        {
            cBG = new Color(0.65f, 0.67f, 1, 1);
        }
        for (int z = 0; z < bgGrid.Count; z++)
        {
            bgGrid[z].color = cBG;
        }
        Star1.SetActive(false);
        Star2.SetActive(false);
        Star3.SetActive(false);
        rewardDiamonds = 0;
        periodCount = 0;

        scoreOffset = 1f;
        score = 0;
        scoreDisplayer.text = "0";
        // Star timing is based on the song duration held by MenuPanelTransitions at enable time.
        songTime = MenuPanelTransitions.Instance.songDuration;

        songTimePeriod = songTime / 3;
        endlessModeBool = false;
        startTime = Time.time;
        starTime = 0;
        isgameOver = false;
        EndMarkerReward.SetActive(false);

        // code for hearts
        int h = PlayerPrefs.GetInt("Heart");

        // GetInt returns 0 when the key is missing. A result of 0 or below refills the count to
        // 100: a stored 1, or no key, becomes 100, while a stored 5 becomes 4.
        if(h - 1<=0)
        {
            PlayerPrefs.SetInt("Heart", 100);
            MenuPanelTransitions.Instance.Heart.text = "100";
        }
        else
        {
            PlayerPrefs.SetInt("Heart", h - 1);
            MenuPanelTransitions.Instance.Heart.text = (h - 1).ToString();
        }
        // Arms the overlay hide that Update runs once starTime passes 0.5 s.
        once = true;
    }

    /// <summary>
    /// Hides the overlay and disarms once, so this runs a single time per enable.
    /// </summary>
    void DelayOverlay()
    {
        overLayPanel.SetActive(false);
        once = false;
    }

    private void Awake()
    {
        Instance = this;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // starTime counts scaled time, so while timeScale is 0 the overlay stays up.
        if (once && starTime > 0.5f)
        {
            DelayOverlay();
        }

        // Fires on the first frame at least 0.5 s after the latest tap; clearing tapTileBool
        // keeps it from repeating.
        if (tapTileBool && (Time.time - tapTileStartTime) >= 0.5f)
        {
            // Plays the source selected by audioBool and moves the other source to the same
            // playback position. It then flips audioBool so the next tap uses the other source.
            if (Instance.audioBool)
            {
                ObjectPooler.Instance.DemoMusic.Play();
                ObjectPooler.Instance.DemoMusic1.time = ObjectPooler.Instance.DemoMusic.time;
                audioBool = false;
            }
            else
            {
                ObjectPooler.Instance.DemoMusic1.Play();
                ObjectPooler.Instance.DemoMusic.time = ObjectPooler.Instance.DemoMusic1.time;
                audioBool = true;
            }
            //Here Audio Source will start playing
            tapTileBool = false;
        }
        // On the first frame after afterHighScoreCont is set, time freezes; clearing the flag
        // makes this happen once.
        if (afterHighScoreCont)
        {
            Time.timeScale = 0;
            afterHighScoreCont = false;
        }
        // deltaTime is scaled, so a zero timeScale stops both the star clock and the overlay
        // delay.
        starTime += Time.deltaTime;
        // Both sides are rounded to whole seconds. With a 20 s period the match happens from about
        // 19.5 s, and resetting starTime below starts the next period from zero.
        if (Mathf.RoundToInt(starTime) == Mathf.RoundToInt(songTimePeriod) && isgameOver == false)
        {




            periodCount = periodCount + 1;
            starTime = 0;

            // Periods 1–3 each show one star; the diamond for it is added by StarDisplayer after
            // the star has been shown.
            if (periodCount == 1)
            {
                starCounter = 1;
                StartCoroutine(StarDisplayer(Star1.gameObject));
            }
            else if (periodCount == 2)
            {
                starCounter = 2;
                StartCoroutine(StarDisplayer(Star2.gameObject));
            }
            else if (periodCount == 3)
            {
                starCounter = 3;
                StartCoroutine(StarDisplayer(Star3.gameObject));

            }
            else if (periodCount > 3 && endlessmode)
            {
                rewardDiamonds += 2;
            }
            // Saves after every period, including endless ones where starCounter stays at 3.
            SaveDataToJson(starCounter);
        }
    }

    /// <summary>
    /// Shows a star for 2 scaled seconds, then awards 1 diamond. Only the object named "Star 3"
    /// goes on to start endless mode, so the match depends on that exact name.
    /// </summary>
    IEnumerator StarDisplayer(GameObject star)
    {
        star.SetActive(true);
        yield return new WaitForSeconds(2f);
        star.SetActive(false);
        rewardDiamonds += 1;
        if (star.gameObject.name == "Star 3")
        {
            StartCoroutine(EndlessModeRoutine());
        }
    }
    /// <summary>
    /// Switches the fall speed to the endless value, keeping the old speed in prevSongFallSpeed. An
    /// "Endless Mode" label replaces the score for 8 scaled seconds while pauseScore is true;
    /// afterwards the score shows rounded, e.g. 123.6 as "124".
    /// </summary>
    IEnumerator EndlessModeRoutine()
    {
        glitterBool = true;
        pauseScore = true;
        prevSongFallSpeed = MenuPanelTransitions.Instance.fallSpeed;
        MenuPanelTransitions.Instance.fallSpeed = MenuPanelTransitions.Instance.endlessFallSpeed;
        scoreDisplayer.text = "Endless Mode";
        endlessmode = true;

        yield return new WaitForSeconds(8f);
        pauseScore = false;
        if (!pauseScore)
        {
            scoreDisplayer.text = Mathf.RoundToInt(score).ToString();
        }


    }

    public void CallRewardCoroutine()
    {
        StartCoroutine(DelayRewardShow());
    }

    /// <summary>
    /// Shows the end marker for one scaled second. A high score pause freezes this wait, and
    /// GameOverForHighestScrore hides the marker directly.
    /// </summary>
    public IEnumerator DelayRewardShow()
    {
        EndMarkerReward.SetActive(true);
        yield return new WaitForSeconds(1f);
        EndMarkerReward.SetActive(false);

    }

    public void StartCoroutineNoteSequence()
    {
        StartCoroutine(StartNoteSequence());
    }
    /// <summary>
    /// Each pass waits one note duration from the track at LoadMusic.Instance.oFF, indexed by
    /// noteIdentifier. The loop does not advance noteIdentifier itself, so it ends only when
    /// noteIdentifier reaches noteList.Count; noteIdentifier is then reset to 0.
    /// </summary>
    public IEnumerator StartNoteSequence()
    {
        while (noteIdentifier < LoadMusic.Instance.noteList.Count)
        {
            yield return new WaitForSeconds(LoadMusic.Instance.allMusicNotes.tracks[LoadMusic.Instance.oFF].notes[noteIdentifier].duration);
        }

        if (noteIdentifier == LoadMusic.Instance.noteList.Count)
        {
            noteIdentifier = 0;
        }

    }
    /// <summary>
    /// The high score popup's way on to the results: time runs again, then the results show.
    /// </summary>
    public void OnGameOver()
    {
        TimeScaleOff();
        GameOverForNonHighestScrore();

    }

    /// <summary>
    /// Stops time and audio and shows the high score popup. isgameOver stops any further stars from
    /// being awarded. A missed tile above the song's high score calls it.
    /// </summary>
    public void GameOverForHighestScrore()
    {
        isgameOver = true;
        if (EndMarkerReward.activeInHierarchy)
        {
            EndMarkerReward.SetActive(false);
        }
        Time.timeScale = 0;
        highScoreOccurIdentifier = true;
        HighScorePopup.SetActive(true);
        // Only the Demo source is paused; a timeScale of 0 does not stop AudioSource playback on
        // its own.
        ObjectPooler.Instance.Demo.Pause();
    }


    /// <summary>
    /// Clears every spawned tile, including the blink clone, and empties the pool dictionary. Any
    /// pooled references held elsewhere must be rebuilt before the next spawn. isgameOver stops any
    /// further stars under the results.
    /// </summary>
    public void GameOverForNonHighestScrore()
    {
        isgameOver = true;
        overLayPanel.SetActive(true);
        // Destroy is deferred to the end of the frame, so destroying children while iterating them
        // does not skip any.
        foreach (Transform a in CloneParent.transform)
            Destroy(a.gameObject);


        ObjectPooler.Instance.poolDictionary.Clear();
        GameOverPopup.gameObject.SetActive(true);


    }



    /// <summary>
    /// Column 1 pairs with ColNo 0, and Col2–4 pair with 1–3. Game over starts only when the
    /// nearest untapped tile is active and lies in another column; otherwise the call does nothing.
    /// </summary>
    public void OnGameOverForCol1()
    {
        GameObject overLayCreationObj = GameObject.Find("GameOverCol1");
        // NearestTileIndex returns 0 when no child qualifies, so child 0 is checked even if it was
        // not chosen by distance.
        int nearestIndex = NearestTileIndex();
        if (CloneParent.transform.GetChild(nearestIndex).gameObject.activeSelf && CloneParent.transform.GetChild(nearestIndex).gameObject.GetComponent<Cube>().ColNo != 0)
        {
            PauseAllTiles();
            // The copy becomes a frozen marker: its Cube and TileParent, and its first child's
            // Cube, are disabled so they stop running, and that child's fourth child is hidden.
            GameObject gameOverObj = Instantiate(CloneParent.transform.GetChild(nearestIndex).gameObject);
            gameOverObj.GetComponent<Cube>().enabled = false;
            gameOverObj.GetComponent<TileParent>().enabled = false;
            gameOverObj.transform.GetChild(0).GetComponent<Cube>().enabled = false;
            gameOverObj.transform.GetChild(0).transform.GetChild(3).transform.gameObject.SetActive(false);
            // SetParent appends the copy as CloneParent's last child, so the loops that stop
            // before the last child leave it out. Scale is reset after reparenting.
            gameOverObj.transform.SetParent(CloneParent.transform);
            gameOverObj.transform.localScale = new Vector3(1, 1, 1);
            // Keeps the tile's colour but sets alpha to 0.4 to fade the marker.
            gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color = new Color(gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.r, gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.g, gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.b, .4f);
            // x comes from the GameOverCol1 object and y from the nearest tile, so the marker sits
            // in this column at that tile's height.
            gameOverObj.transform.localPosition = new Vector3(overLayCreationObj.transform.localPosition.x, CloneParent.transform.GetChild(nearestIndex).gameObject.transform.localPosition.y, 0);
            BlinkTheTile(gameOverObj.gameObject);
            // Blinking takes 1.2 s (three 0.2 s off/on pairs) and finishes before the results at
            // 1.5 s destroy the copy.
            StartCoroutine(ShowGameOverPanel());
            
        }

    }

    /// <summary>
    /// Same steps as OnGameOverForCol1, for column 2, which pairs with ColNo 1.
    /// </summary>
    public void OnGameOverForCol2()
    {
        GameObject overLayCreationObj = GameObject.Find("GameOverCol2");
        int nearestIndex = NearestTileIndex();
        if (CloneParent.transform.GetChild(nearestIndex).gameObject.activeSelf && CloneParent.transform.GetChild(nearestIndex).gameObject.GetComponent<Cube>().ColNo != 1)
        {
            PauseAllTiles();

            GameObject gameOverObj = Instantiate(CloneParent.transform.GetChild(nearestIndex).gameObject);
            gameOverObj.GetComponent<Cube>().enabled = false;
            gameOverObj.GetComponent<TileParent>().enabled = false;
            gameOverObj.transform.GetChild(0).GetComponent<Cube>().enabled = false;
            gameOverObj.transform.GetChild(0).transform.GetChild(3).transform.gameObject.SetActive(false);
            gameOverObj.transform.SetParent(CloneParent.transform);
            gameOverObj.transform.localScale = new Vector3(1, 1, 1);
            gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color = new Color(gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.r, gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.g, gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.b, .4f);
            gameOverObj.transform.localPosition = new Vector3(overLayCreationObj.transform.localPosition.x, CloneParent.transform.GetChild(nearestIndex).gameObject.transform.localPosition.y, 0);
            BlinkTheTile(gameOverObj.gameObject);
            StartCoroutine(ShowGameOverPanel());
            
        }

    }

    /// <summary>
    /// Same steps as OnGameOverForCol1, for column 3, which pairs with ColNo 2.
    /// </summary>
    public void OnGameOverForCol3()
    {
        GameObject overLayCreationObj = GameObject.Find("GameOverCol3");
        int nearestIndex = NearestTileIndex();
        if (CloneParent.transform.GetChild(nearestIndex).gameObject.activeSelf && CloneParent.transform.GetChild(nearestIndex).gameObject.GetComponent<Cube>().ColNo != 2)
        {
            PauseAllTiles();

            GameObject gameOverObj = Instantiate(CloneParent.transform.GetChild(nearestIndex).gameObject);
            gameOverObj.GetComponent<Cube>().enabled = false;
            gameOverObj.GetComponent<TileParent>().enabled = false;
            gameOverObj.transform.GetChild(0).GetComponent<Cube>().enabled = false;
            gameOverObj.transform.GetChild(0).transform.GetChild(3).transform.gameObject.SetActive(false);
            gameOverObj.transform.SetParent(CloneParent.transform);
            gameOverObj.transform.localScale = new Vector3(1, 1, 1);
            gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color = new Color(gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.r, gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.g, gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.b, .4f);
            gameOverObj.transform.localPosition = new Vector3(overLayCreationObj.transform.localPosition.x, CloneParent.transform.GetChild(nearestIndex).gameObject.transform.localPosition.y, 0);
            BlinkTheTile(gameOverObj.gameObject);
            StartCoroutine(ShowGameOverPanel());
            
        }
    }

    /// <summary>
    /// Same steps as OnGameOverForCol1, for column 4, which pairs with ColNo 3.
    /// </summary>
    public void OnGameOverForCol4()
    {
        GameObject overLayCreationObj = GameObject.Find("GameOverCol4");
        int nearestIndex = NearestTileIndex();
        if (CloneParent.transform.GetChild(nearestIndex).gameObject.activeSelf && CloneParent.transform.GetChild(nearestIndex).gameObject.GetComponent<Cube>().ColNo != 3)
        {
            PauseAllTiles();

            GameObject gameOverObj = Instantiate(CloneParent.transform.GetChild(nearestIndex).gameObject);
            gameOverObj.GetComponent<Cube>().enabled = false;
            gameOverObj.GetComponent<TileParent>().enabled = false;
            gameOverObj.transform.GetChild(0).GetComponent<Cube>().enabled = false;
            gameOverObj.transform.GetChild(0).transform.GetChild(3).transform.gameObject.SetActive(false);
            gameOverObj.transform.SetParent(CloneParent.transform);
            gameOverObj.transform.localScale = new Vector3(1, 1, 1);
            gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color = new Color(gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.r, gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.g, gameOverObj.transform.GetChild(0).transform.GetComponent<Image>().color.b, .4f);
            gameOverObj.transform.localPosition = new Vector3(overLayCreationObj.transform.localPosition.x, CloneParent.transform.GetChild(nearestIndex).gameObject.transform.localPosition.y, 0);
            BlinkTheTile(gameOverObj.gameObject);
            StartCoroutine(ShowGameOverPanel());

            
        }
    }

    /// <summary>
    /// Among active tiles whose Cube is not clicked, finds the one closest to Collider2 by local
    /// position. Ties keep the earlier index because the comparison is strict.
    /// </summary>
    int NearestTileIndex()
    {
        int nearestIndex = 0;
        float nearestDistance = float.PositiveInfinity;
        int children = CloneParent.transform.childCount;
        for (int r = 0; r < children - 1; r++)
        {
            if (CloneParent.transform.GetChild(r).gameObject.activeSelf && CloneParent.transform.GetChild(r).GetComponent<Cube>().isClicked == false)
            {
                if (Vector3.Distance(Collider2.transform.localPosition, CloneParent.transform.GetChild(r).transform.localPosition) < nearestDistance)
                {
                    nearestDistance = Vector3.Distance(Collider2.transform.localPosition, CloneParent.transform.GetChild(r).transform.localPosition);
                    nearestIndex = r;
                }
            }
        }
        return nearestIndex;
    }
    /// <summary>
    /// Sets timeScale back to 1, so scaled waits such as the results delay can run again.
    /// </summary>
    void TimeScaleOff()
    {
        Time.timeScale = 1;
    }


    /// <summary>
    /// Raises, and never lowers, the stored star count of each song whose name matches: a stored 2
    /// with starCounter 1 stays 2. Album songs match selectedSongName; home songs match
    /// selectedHomeSong.
    /// </summary>
    void SaveDataToJson(int starCounter)
    {
        for (int i = 0; i < AlbumSelector.Instance.allAlbums.allAlbums.Count; i++)
        {
            for (int j = 0; j < AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs.Count; j++)
            {
                if (AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].name.Equals(SongsListController.Instance.selectedSongName))
                {
                    if (starCounter > AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].starCount)
                        AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].starCount = starCounter;
                }

            }
            // SaveSongData runs once per album, whether or not a count changed.
            AlbumSelector.Instance.SaveSongData();

        }

        // Index i is shared between homeSongsInfo and allHomeSongsS, so the two lists must stay
        // aligned, and allHomeSongsS must be at least as long.
        for (int i = 0; i < HomePanelController.Instance.allHomeSongs.homeSongsInfo.Count; i++)
        {
            if (HomePanelController.Instance.allHomeSongsS[i].GetComponent<HomeSongsController>().songName == selectedHomeSong)
            {

                if (HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].starCount < starCounter)
                {
                    HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].starCount = starCounter;
                    HomePanelController.Instance.SaveSongData();
                }

            }

        }
    }

    public void PauseAllTiles()
    {
        int children = CloneParent.transform.childCount;
        // As in NearestTileIndex, the last child is skipped, so it keeps moving.
        for (int r = 0; r < children - 1; r++)
        {
            if (CloneParent.transform.GetChild(r).gameObject.activeSelf)
            {
                // Clears lerpBool only on active tiles; inactive ones are left as they are.
                CloneParent.transform.GetChild(r).GetComponent<Cube>().lerpBool = false;
            }
        }
    }

    /// <summary>
    /// Waits 1.5 scaled seconds, so a zero timeScale holds the results back.
    /// </summary>
    IEnumerator ShowGameOverPanel()
    {
        yield return new WaitForSeconds(1.5f);
        GameOverForNonHighestScrore();
    }

    public void BlinkTheTile(GameObject g)
    {
        StartCoroutine(BlinkRoutine(g));
    }

    /// <summary>
    /// Shows the overlay, then toggles the tile off and on three times in 0.2 s steps. The null
    /// checks skip a toggle once the copy has been destroyed.
    /// </summary>
    IEnumerator BlinkRoutine(GameObject g)
    {
        overLayPanel.SetActive(true);

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.2f);
            if (g != null)
            {
                g.SetActive(false);
            }
            yield return new WaitForSeconds(0.2f);
            if (g != null)
            {
                g.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Public entry for the delayed results, with the same 1.5 s wait the column handlers use.
    /// </summary>
    public void CallShowGameOverPanel()
    {
        StartCoroutine(ShowGameOverPanel());
    }
}
