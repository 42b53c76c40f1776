/*
 * Drives one tap tile in a rhythm game: it skins the tile for the current theme, decides whether a
 * collectible glitter reward appears on it, and handles both the tap and the reward click.
 * OnEnable resets the tile to its untapped look, loads sprites named after the active theme
 * preview, and may show the glitter based on counters kept in GameManagerDemo. TaskonTapTile plays
 * the next note, adds score and swaps to the theme's tapped visuals, and OnGlitterClick counts the
 * reward, animates it toward the end marker and plays the theme's particle effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TileTapController : MonoBehaviour
{
    public Text scoreDisplayer;
    /// <summary>
    /// Set true by TaskonTapTile and cleared again in OnEnable, so it marks whether this tile has
    /// been tapped since it was last enabled.
    /// </summary>
    public bool tapRecognizer;
    public static TileTapController Instance;
    public ThemeUITransitions instanceTheme;
    public AudioSource tapSound;
    public GameObject Glitter;
    public GameObject RewardEffectLady;
    public GameObject RewardEffectHeart;
    public GameObject RewardEffectButterfly;
    public GameObject RewardEffectGlitter;
    /// <summary>
    /// Materials assigned to the matching particle renderer in OnGlitterClick before that effect
    /// plays.
    /// </summary>
    public Material GlitterMat, HeartMat, ButterflyMat, BugMat;
    Vector2 startMarkerReward;
    Vector2 endMarkerReward;
    float startTimeReward;
    bool rewardLerpCond;
    public GameObject EndMarkerReward;
    /// <summary>
    /// Filled in OnEnable by Random.Range(0, 1), whose integer form excludes the upper bound, so it
    /// is always 0 and the r &lt; 2 test passes on every run.
    /// </summary>
    public int r;
    public Text RewardShower;
    public bool interactableBool;

    private void OnEnable()
    {
        // When no theme singleton exists, the inspector reference is installed with theme index 7,
        // and that preview is renamed so every later name comparison treats it as the default
        // theme.
        if (ThemeUITransitions.Instance == null)
        {
            ThemeUITransitions.Instance = instanceTheme;
            instanceTheme.themeIndex = 7;
            ThemeUITransitions.Instance.ThemesPreview[instanceTheme.themeIndex].gameObject.name = "Default Theme Preview";
        }
        // Resets colours that TaskonTapTile changes: the point image goes fully transparent and
        // the base image opaque, so a re-enabled tile starts untapped.
        gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color = (new(1f, 1f, 1f, 0));
        tapRecognizer = false;
        gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = (new(1f, 1f, 1f, 1f));
        if (ThemeUITransitions.Instance == null)
        {
            // Sprite paths follow "Themes/<preview name>/<part>"; for example, the Heart preview
            // loads "Themes/Heart Theme Preview/TapTile".
            gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/TapTile");
            gameObject.transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/TapTileBase");
        }
        else
        {
            // The default theme hides the base child entirely, while every other theme shows it.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Default Theme Preview")
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
            else
                gameObject.transform.GetChild(0).gameObject.SetActive(true);
            gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTile");
            gameObject.transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTileBase");
            // The point sprite is loaded only for non-default themes; it stays transparent until a
            // tap reveals it.
            gameObject.transform.GetChild(0).transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTilePoint");
            // These four themes keep the point image transparent even after it is loaded.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview"||
                ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview"||
                ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview"||
                ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Glitter Theme Preview")
            {
                gameObject.transform.GetChild(0).transform.GetChild(0).transform.GetComponent<Image>().color = (new(0, 0, 0, 0));
            }
            // The Butterfly theme makes both the base and point images transparent, so only the
            // tile's own sprite shows.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                gameObject.transform.GetChild(0).GetComponent<Image>().color = (new(0, 0, 0, 0));
                gameObject.transform.GetChild(0).transform.GetChild(0).transform.GetComponent<Image>().color = (new(0, 0, 0, 0));
            }
        }
        // Clears the reward lerp flag and caches the end marker's world position for the reward
        // motion that OnGlitterClick starts.
        rewardLerpCond = false;
        endMarkerReward = EndMarkerReward.transform.position;
        interactableBool = true;
        if (ObjectPooler.Instance != null)
        {
            // Glitter logic runs only once the pooler has recorded clones, and Count4TapTile
            // counts each such enable.
            if (ObjectPooler.Instance.Clones.Count != 0)
            {
                GameManagerDemo.Instance.Count4TapTile++;
                Glitter.transform.GetChild(0).GetComponent<Image>().color = (new(1f, 1f, 1f, 1f));
                // Reward sprites come from "Themes/Rewards/<preview name>", so each theme needs a
                // reward sprite with exactly its preview name.
                Glitter.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rewards/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name);
                Glitter.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rewards/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name);
                EndMarkerReward.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rewards/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name);
                r = Random.Range(0, 1);
                if (r < 2 && GameManagerDemo.Instance.glitterBool)
                {
                    // In endless mode the glitter appears only while glitterAmtController is below
                    // 0, and each appearance raises the counter by 1.
                    if (GameManagerDemo.Instance.endlessmode && GameManagerDemo.Instance.glitterAmtController < 0)
                    {
                        Debug.Log("GameManagerDemo.Instance.glitterAmtController" + GameManagerDemo.Instance.glitterAmtController);
                        Glitter.gameObject.SetActive(true);
                        GameManagerDemo.Instance.glitterAmtController += 1;
                    }
                    else
                    if (!GameManagerDemo.Instance.endlessmode && GameManagerDemo.Instance.glitterAmtController < 6 && GameManagerDemo.Instance.Count4TapTile % 5 == 0)
                    {
                        Glitter.gameObject.SetActive(true);
                        GameManagerDemo.Instance.glitterAmtController += 1;
                    }
                    else
                    {
                        Glitter.gameObject.SetActive(false);
                        // Keeps only the Transform, CanvasRenderer and Image the glitter needs to
                        // draw and destroys every other component on it.
                        foreach (var item in Glitter.GetComponents<Component>())
                        {
                            if (!(item is Transform || item is CanvasRenderer || item is Image))
                                Destroy(item);
                        }
                    }
                }
                else
                {
                    // Same hide-and-strip as the branch above, taken when glitterBool is false.
                    Glitter.gameObject.SetActive(false);
                    foreach (var item in Glitter.GetComponents<Component>())
                    {
                        if (!(item is Transform || item is CanvasRenderer || item is Image))
                            Destroy(item);
                    }
                }
            }
        }

        // Guarded like the block above, since the pooler may not exist yet.
        if (ObjectPooler.Instance != null && ObjectPooler.Instance.Clones.Count != 0)
        {

            // If the most recently recorded clone name is any of the four tile names, this tile
            // moves down 10 units. All four branches apply the same offset.
            if (ObjectPooler.Instance.Clones[ObjectPooler.Instance.Clones.Count - 1].Equals("Slide Tile Medium(Clone)"))
                transform.position = new Vector2(transform.position.x, transform.position.y - 10);
            else
            if (ObjectPooler.Instance.Clones[ObjectPooler.Instance.Clones.Count - 1].Equals("Slide Tile Long(Clone)"))
                transform.position = new Vector2(transform.position.x, transform.position.y - 10);
            else
            if (ObjectPooler.Instance.Clones[ObjectPooler.Instance.Clones.Count - 1].Equals("Tap Tile(Clone)"))
                transform.position = new Vector2(transform.position.x, transform.position.y - 10);
            else
            if (ObjectPooler.Instance.Clones[ObjectPooler.Instance.Clones.Count - 1].Equals("Slide Tile Small(Clone)"))
                transform.position = new Vector2(transform.position.x, transform.position.y - 10);

            // Drops the oldest recorded clone name, so the list is consumed from the front while
            // the check above reads from the back.
            ObjectPooler.Instance.Clones.RemoveAt(0);
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Tap handler. It marks the tap time in GameManagerDemo, plays the song's next note, updates
    /// the score, and then applies the tapped look for the active theme.
    /// </summary>
    public void TaskonTapTile()
    {
        GameManagerDemo.Instance.tapTileBool = true;
        GameManagerDemo.Instance.tapTileStartTime = Time.time;

        // Notes play in order from noteIdentifier, and the index wraps to 0 once it reaches
        // noteList.Count. With 3 notes, taps play indices 0, 1 and 2, and the third tap resets the
        // index to 0.
        ObjectPooler.Instance.Demo.clip = MidiPlayerNew.Instance.noteClip[GameManagerDemo.Instance.noteIdentifier];
        GameManagerDemo.Instance.noteIdentifier += 1;
        ObjectPooler.Instance.Demo.Play();
        if (GameManagerDemo.Instance.noteIdentifier == MidiPlayerNew.Instance.noteList.Count)
        {
            GameManagerDemo.Instance.noteIdentifier = 0;
        }

        ObjectPooler.Instance.nexttapAvailable = true;
        // The first tapped tile of a run sets Time.timeScale to 1, letting game time run at normal
        // speed from then on.
        if (!GameManagerDemo.Instance.firstTileTapped)
        {
            if (MidiPlayerNew.isFakeLove)
            {
                Debug.Log("in firstTileTapped");
            }
            GameManagerDemo.Instance.firstTileTapped = true;
            Time.timeScale = 1;
        }
        tapRecognizer = true;
        // The score is kept as a float and stored rounded. For example, 12.6 is saved to
        // AppSettings.CurrentScore and displayed as 13; the on-screen text is skipped while
        // pauseScore is set.
        GameManagerDemo.Instance.score += GameManagerDemo.Instance.scoreOffset;
        AppSettings.CurrentScore = Mathf.RoundToInt(GameManagerDemo.Instance.score);
        if (!GameManagerDemo.Instance.pauseScore)
            scoreDisplayer.text = Mathf.RoundToInt(GameManagerDemo.Instance.score).ToString();

        // With no theme singleton, or with the default theme, the tile switches to the default
        // TapTileTapped sprite.
        if (ThemeUITransitions.Instance == null)
            gameObject.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/TapTileTapped");
        else
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Default Theme Preview")
            gameObject.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/TapTileTapped");
        if (ThemeUITransitions.Instance != null)
        {
            // Hello Kitty hides the base, half-fades the tile and reveals the point image that
            // OnEnable left transparent.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = (new(0f, 0f, 0f, 0));
                gameObject.transform.GetComponent<Image>().color = (new(1f, 1f, 1f, 0.5f));
                gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color = (new(1f, 1f, 1f, 1));
            }
        }
        if (ThemeUITransitions.Instance != null)
        {
            // Unicorn shows a tap by fading both the tile and its base to half alpha instead of
            // swapping sprites.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                gameObject.GetComponent<Image>().color = (new(1f, 1f, 1f, 0.5f));
                gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = (new(1f, 1f, 1f, 0.5f));
            }
        }
        if (ThemeUITransitions.Instance != null)
        {
            // Glitter and Ladybug swap the tile's own sprite to the theme's TapTileTapped.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Glitter Theme Preview" ||
                ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
            {
                gameObject.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTileTapped");
           }
        }
        if (ThemeUITransitions.Instance != null)
        {
            // Heart and Rainbow swap the base child's sprite instead and hide the point child;
            // OnEnable does not reactivate that point child.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview" ||
               ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
            {
                gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTileTapped");
                gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        if (ThemeUITransitions.Instance != null)
        {
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTileTapped");
            }
        }
    }
    /// <summary>
    /// Reward click. It counts the glitter both in saved preferences and for the session, animates
    /// it out and back, and plays the particle effect that matches the theme.
    /// </summary>
    public void OnGlitterClick()
    {
        // The "Glitter" preference starts at 1 on the first collection and is incremented on every
        // later one, so it persists across sessions.
        if (!PlayerPrefs.HasKey("Glitter"))
            PlayerPrefs.SetInt("Glitter", 1);
        else
            PlayerPrefs.SetInt("Glitter", PlayerPrefs.GetInt("Glitter") + 1);
        GameManagerDemo.Instance.GlitterCountOnTap++;
        RewardShower.text = GameManagerDemo.Instance.GlitterCountOnTap.ToString();
        GameManagerDemo.Instance.CallRewardCoroutine();
        // The local position is captured before reparenting. SetParent keeps the world position by
        // default and so rewrites localPosition, while the return tween runs after the glitter is
        // reparented back to this tile, where these coordinates apply again.
        Vector3 intialpos = Glitter.transform.localPosition;
        Glitter.gameObject.transform.SetParent(Cube.Instance.CloneParent.transform);
        // Tweens start only while the tile is active in the hierarchy. Each runs one second out
        // and one second back: scale 1 to 0 to 1, a move to the end marker and back, and a fade of
        // the child image out and in.
        if (gameObject.activeInHierarchy)
        {
            TweenUtility.ScaleTween(Glitter.transform, Vector3.one, Vector3.zero, 1, () => { TweenUtility.ScaleTween(Glitter.transform, Vector3.zero, Vector3.one, 1, () => { }); });
            TweenUtility.MoveTween(Glitter.transform, Glitter.transform.localPosition, EndMarkerReward.transform.localPosition, 1, () => { Glitter.gameObject.transform.SetParent(transform); TweenUtility.MoveTween(Glitter.transform, EndMarkerReward.transform.localPosition, intialpos, 1, () => { }); });
            TweenUtility.ColorTweenImage(Glitter.transform.GetChild(0).GetComponent<Image>(), new(1f, 1f, 1f, 1), new(1f, 1f, 1f, 0), 1, () => { TweenUtility.ColorTweenImage(Glitter.transform.GetChild(0).GetComponent<Image>(), new(1f, 1f, 1f, 0), new(1f, 1f, 1f, 1), 1, () => { }); });
        }
        // Records where and when the reward motion started and raises its flag, pairing with the
        // end marker position cached in OnEnable.
        startMarkerReward = Glitter.transform.position;
        startTimeReward = Time.time;
        rewardLerpCond = true;
        // Exactly one particle object is left active for a matched theme and the rest are
        // disabled. The Glitter theme only activates its object without assigning a material or
        // calling Play, and any other theme disables all four.
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview")
        {
            RewardEffectHeart.GetComponent<ParticleSystemRenderer>().material = HeartMat;
            RewardEffectHeart.SetActive(true);
            RewardEffectHeart.GetComponent<ParticleSystem>().Play();
            RewardEffectLady.SetActive(false);
            RewardEffectButterfly.SetActive(false);
            RewardEffectGlitter.SetActive(false);
        }
        else
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
        {
            RewardEffectHeart.SetActive(false);
            RewardEffectLady.GetComponent<ParticleSystemRenderer>().material = BugMat;
            RewardEffectLady.SetActive(true);
            RewardEffectLady.GetComponent<ParticleSystem>().Play();
            RewardEffectButterfly.SetActive(false);
            RewardEffectGlitter.SetActive(false);
        }
        else
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
        {
            RewardEffectHeart.SetActive(false);
            RewardEffectLady.SetActive(false);
            RewardEffectGlitter.SetActive(false);
            RewardEffectButterfly.GetComponent<ParticleSystemRenderer>().material = ButterflyMat;
            RewardEffectButterfly.SetActive(true);
            RewardEffectButterfly.GetComponent<ParticleSystem>().Play();
            RewardEffectGlitter.SetActive(false);
        }
        else
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Glitter Theme Preview")
        {
            RewardEffectGlitter.SetActive(true);
            RewardEffectHeart.SetActive(false);
            RewardEffectLady.SetActive(false);
            RewardEffectButterfly.SetActive(false);
        }
        else
        {
            RewardEffectHeart.SetActive(false);
            RewardEffectLady.SetActive(false);
            RewardEffectButterfly.SetActive(false);
            RewardEffectGlitter.SetActive(false);
        }
    }
}
