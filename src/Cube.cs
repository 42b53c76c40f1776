/*
 * Drives one pooled falling tile. Each time the pool enables it, it picks an end point below one
 * of four column markers and moves there linearly at the menu's fall speed. Once past a set
 * fraction of the way, it applies theme visuals. If no tap was recorded through IsPressed, it then
 * ends the run or hands off to the high-score flow, and afterwards resets and deactivates itself.
 * When it leaves a trigger not tagged Collider2, it asks CubeSpawnner for the next tile above its
 * end marker and advances the tile index kept by GameManagerDemo.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Cube : MonoBehaviour
{

    public float speed;
    public float upForce = 1;
    public float sideForce = .1f;
    public GameObject Glitter;
    public GameObject target;


    public GameObject GameOverPopup;
    public GameObject GameplayPanel;
    private Vector3 startMarker;
    private Vector3 endMarker;
    private float startTime;
    private float journeyLength;
    /// <summary>
    /// Every tile's Awake assigns this, so it refers to the tile that woke last.
    /// </summary>
    public static Cube Instance;

    public GameObject FillColor;

    public GameObject Head;
    public GameObject HeadStarter;

    public GameObject CloneParent;
    public float OriginalFillAmt;
    public int glittercount;
    private Vector2 startHeadMarker;

    public GameObject obje1;
    public GameObject obje2;
    public GameObject obje3;
    public GameObject obje4;
    public GameObject TopParent;

    int moving;
    private float posNewTileY;
    public GameObject EndMarkerGlitter;
    public bool lerpBool;
    string tagRef;

    public bool timelySpawner;
    bool spawnBool;
    public bool isClickable;
    public bool isClicked;
    /// <summary>
    /// Fraction of the journey after which the tile counts as passed, set each frame in Update.
    /// </summary>
    float journeyOffset;
    public float generateTime;
    public float generatedTime;
    public GameObject EndMarker;

    public Text HighScoreText;
    public GameObject HighScorePopup;
    public bool highScoreOccurIdentifier;
    public int ColNo;
    public void OnObjectSpawn()
    {
    }

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        spawnBool = true;

        GameManagerDemo.Instance.generateBool = true;


    }
    private void OnEnable()
    {

        highScoreOccurIdentifier = false;
        generateTime = Time.realtimeSinceStartup;
        generatedTime = generateTime;
        GameManagerDemo.Instance.spawnBool = false;
        isClicked = false;
        lerpBool = false;

        // While moving is 1, Update moves the tile. Setting it to 0 stops it until the next
        // OnEnable.
        moving = 1;
        // Restarting the clock and taking the current position as the start point lets a reused
        // pooled tile begin a fresh fall.
        startTime = Time.time;
        startMarker = transform.position;
        transform.position = startMarker;
        if (ObjectPooler.isInstantiateComplete)
        {
            // The end point is one unit below whichever of obje1 to obje4 matches the pool's
            // current gam object. If none matches, endMarker keeps its previous value.
            if (ObjectPooler.Instance.gam == ObjectPooler.Instance.obj1)
            {
                endMarker = new Vector3(obje1.transform.position.x, obje1.transform.position.y - 1, obje1.transform.position.z);
            }
            else if (ObjectPooler.Instance.gam == ObjectPooler.Instance.obj2)
            {
                endMarker = new Vector3(obje2.transform.position.x, obje2.transform.position.y - 1, obje2.transform.position.z);
            }
            else if (ObjectPooler.Instance.gam == ObjectPooler.Instance.obj3)
            {
                endMarker = new Vector3(obje3.transform.position.x, obje3.transform.position.y - 1, obje3.transform.position.z);
            }
            else if (ObjectPooler.Instance.gam == ObjectPooler.Instance.obj4)
            {
                endMarker = new Vector3(obje4.transform.position.x, obje4.transform.position.y - 1, obje4.transform.position.z);
            }
            journeyLength = Vector3.Distance(startMarker, endMarker);
            // lerpBool gates Update, so a tile enabled before pooling finished never moves.
            lerpBool = true;
        }
        if (gameObject.name == "Tap Tile(Clone)")
        {
            // Update lerps from the stored startMarker, so while lerpBool is true the tile snaps
            // back to the unshifted path on its first moving frame.
            transform.position = new Vector2(transform.position.x, transform.position.y - 1.5f);
        }
    }

    void Update()
    {
        if (ObjectPooler.isInstantiateComplete && lerpBool)
        {

            // The named template objects are excluded, so only clones fall. moving drops to 0 once
            // the threshold is handled, so that handling runs once per enable.
            if (gameObject.name != "TapTile_Parent" && gameObject.name != "SlideTileSmall_Parent" &&
            gameObject.name != "SlideTileMedium_Parent" && gameObject.name != "SlideTileLong_Parent" &&
            gameObject.name != "Tap Tile" && gameObject.name != "Slide Tile Small" &&
            gameObject.name != "Slide Tile Medium" && gameObject.name != "Slide Tile Long" && (moving == 1))
            {

                // Example: with fallSpeed 2 and journeyLength 10, after 4 seconds distCovered is 8
                // and fracJourney 0.8. Time.time stops while Time.timeScale is 0, so tiles freeze
                // during the high-score pause.
                float distCovered = (Time.time - startTime) * MenuPanelTransitions.Instance.fallSpeed;

                float fracJourney = distCovered / journeyLength;

                // Vector3.Lerp clamps fracJourney to 1, so the tile rests on endMarker rather than
                // overshooting.
                transform.position = Vector3.Lerp(startMarker, endMarker, fracJourney);

                if (gameObject.name == "SlideTileLong_Parent(Clone)")
                {
                    // Long slide tiles count as passed at 97% of the way and other tiles at 80%.
                    // In the example above, a normal tile passes just after 4 seconds and a long
                    // one after about 4.85.
                    journeyOffset = .97f;
                }
                else
                {
                    journeyOffset = .8f;
                }
                if (fracJourney > journeyOffset)
                {


                    // These theme checks compare the preview name at themeIndex with fixed names
                    // and restyle only matching tile clones. Each check is skipped while
                    // ThemeUITransitions has no instance.
                    if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name
                     == "Hello Kitty Theme Preview" && gameObject.name == "TapTile_Parent(Clone)")
                    {
                        gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    }


                    if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name
                       == "Unicorn Theme Preview" && gameObject.name == "TapTile_Parent(Clone)")
                    {
                        gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    }


                    if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name
                         == "Glitter Theme Preview" && gameObject.name == "Tap Tile(Clone)")
                    {
                        // The sprite path under Resources is built from the theme preview's name.
                        gameObject.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(
                        "Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name
                        + "/TapTile");

                    }

                    if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name
                    == "Heart Theme Preview" && gameObject.name == "Tap Tile(Clone)")
                    {
                        gameObject.transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(
                        "Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name
                        + "/TapTileBase");
                        gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
                    }

                    // This check applies to any tile name but also needs GameManagerDemo.fracBool.
                    if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name
                    == "Butterfly Theme Preview" && GameManagerDemo.Instance.fracBool)
                    {
                        gameObject.transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);
                    }

                    // The tile passed its threshold without a tap. If the score beats the stored
                    // high score of the selected album song or home song, the game freezes, the
                    // music pauses, the data is saved and the high score popup shows. Otherwise all
                    // tiles are destroyed and the game-over popup is shown.
                    if (!isClicked)
                    {
                        // Nothing breaks out of these loops, so each matching entry across albums
                        // and home songs repeats the freeze and save.
                        for (int j = 0; j < AlbumSelector.Instance.allAlbums.allAlbums.Count; j++)
                        {
                            for (int k = 0; k < AlbumSelector.Instance.allAlbums.allAlbums[j].allSongs.Count; k++)
                            {
                                if (AlbumSelector.Instance.selectedSongName == AlbumSelector.Instance.allAlbums.allAlbums[j].allSongs[k].name && AlbumSelector.Instance.allAlbums.allAlbums[j].allSongs[k].highScore < GameManagerDemo.Instance.score)
                                {
                                    Time.timeScale = 0;
                                    highScoreOccurIdentifier = true;
                                    ObjectPooler.Instance.Demo.Pause();
                                    AlbumSelector.Instance.SaveSongData();
                                }
                            }
                        }

                        for (int l = 0; l < HomePanelController.Instance.allHomeSongs.homeSongsInfo.Count; l++)
                        {
                            if (GameManagerDemo.Instance.selectedHomeSong == HomePanelController.Instance.allHomeSongs.homeSongsInfo[l].songName && HomePanelController.Instance.allHomeSongs.homeSongsInfo[l].highScore < GameManagerDemo.Instance.score)
                            {
                                Time.timeScale = 0;
                                highScoreOccurIdentifier = true;
                                ObjectPooler.Instance.Demo.Pause();
                                HomePanelController.Instance.SaveSongData();
                            }
                        }
                        // OnEnable clears highScoreOccurIdentifier, so only a match found in this
                        // pass leads to the high-score branch.
                        if (!highScoreOccurIdentifier)
                        {

                            foreach (Transform t in CloneParent.transform)
                            {
                                Destroy(t.gameObject);
                            }
                            // Destroy is deferred to the end of the frame, so the reset and
                            // deactivation below still run on this tile.
                            Destroy(gameObject);
                            // The pool's dictionary is emptied along with the destroyed clones.
                            ObjectPooler.Instance.poolDictionary.Clear();
                            GameOverPopup.gameObject.SetActive(true);
                            GameplayPanel.gameObject.SetActive(false);
                        }
                        else
                        {
                            GameManagerDemo.Instance.GameOverForHighestScrore();
                        }
                        
                    }


                    if (gameObject.name == "SlideTileSmall_Parent(Clone)" || gameObject.name == "SlideTileMedium_Parent(Clone)" || gameObject.name == "SlideTileLong_Parent(Clone)")
                    {
                        // Slide tiles get their head and fill amount restored, so the pooled tile
                        // looks unplayed when it is next enabled.
                        Head.transform.position = HeadStarter.transform.position;
                        FillColor.GetComponent<Image>().fillAmount = OriginalFillAmt;
                    }

                    // The tile is left clickable and inactive, and the next enable reruns
                    // OnEnable, which sets moving back to 1.
                    isClickable = true;
                    gameObject.SetActive(false);
                    moving = 0;

                }



            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isClicked)
        {
            if (other.gameObject.tag == "Collider2")
            {
            }
        }


    }


    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag != "Collider2")
        {
            // Leaving any trigger except one tagged Collider2 advances the shared tile index and
            // spawns the next tile, once per exit.
            GameManagerDemo.Instance.tileIndex++;
            GameManagerDemo.Instance.spawnBool = true;

            if (EndMarker.gameObject != null)
            {
                // While Glitter is active, exits place the next tile above EndMarkerGlitter as
                // long as glitterCount is below 6, counting it up each time. After that, or while
                // Glitter is inactive, EndMarker is used. Either way the new tile sits 0.08 above
                // the chosen marker.
                if (Glitter.activeSelf && GameManagerDemo.Instance.glitterCount < 6)
                {
                    GameManagerDemo.Instance.glitterCount++;

                    posNewTileY = EndMarkerGlitter.transform.position.y + .08f;
                }
                else
                {
                    posNewTileY = EndMarker.transform.position.y + .08f;
                }

                // The index wraps so the tile type list repeats: with 5 types, index 4 advances to
                // 5 and is reset to 0 before spawning.
                if (GameManagerDemo.Instance.tileIndex == MidiPlayerNew.Instance.tileTypeList.Count)
                {
                    GameManagerDemo.Instance.tileIndex = 0;
                }
                // noteIdentifier wraps the same way against the note list, though this method does
                // not advance it.
                if (GameManagerDemo.Instance.noteIdentifier == MidiPlayerNew.Instance.noteList.Count)
                {
                    GameManagerDemo.Instance.noteIdentifier = 0;
                }

                CubeSpawnner.Instance.SpawnCubeD(posNewTileY, GameManagerDemo.Instance.tileIndex);
            }


        }


    }

    private void OnTriggerEnter2D(Collider other)
    {
        Debug.Log(other.name);
        Debug.Log("i am In");
    }

    public void IsPressed()
    {
        // Marks the tile as tapped, so Update skips the miss handling when the tile passes its
        // threshold.
        isClicked = true;

    }
}
