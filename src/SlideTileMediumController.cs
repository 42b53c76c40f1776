/*
 * Drives one medium hold tile. When enabled, it resets its effects and flags and reskins its
 * children for the current theme. The theme is identified by the name of the selected theme
 * preview object, and its sprites are loaded from Resources paths built from that name. A tap
 * handled by TaskOnSlideTileMediumClick plays the next note, lights theme particles and, once per
 * enable, records the head's start position, end target and start time. Update then grows the fill
 * and raises the head from elapsed time and the shared fall speed, adding score each frame until
 * the head reaches its end, and a mouse release stops the hold and swaps the music sources.
 * OnGlitterClick runs the reward tweens and particles, and much state is shared through the
 * GameManagerDemo, ObjectPooler and ThemeUITransitions singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlideTileMediumController : MonoBehaviour
{
    /// <summary>
    /// Public flag set when a tap arms the hold; OnEnable and the first mouse release afterwards
    /// clear it.
    /// </summary>
    public bool SlideTileMediumBool;
    /// <summary>
    /// While true, Update advances the fill and head each frame; it is set only when the hold is
    /// armed and cleared on release and in OnEnable.
    /// </summary>
    bool FillColorBool;
    /// <summary>
    /// Divides the start-to-end distance into speed when the hold is armed; the per-frame motion in
    /// Update is driven by MenuPanelTransitions.Instance.fallSpeed instead.
    /// </summary>
    public float waitTime;

    /// <summary>
    /// End targets for the head: the Butterfly theme uses HeadEnderButterfly and every other theme
    /// HeadEnder; the one picked at arm time is kept in selectHeadEnder, whose y Update compares
    /// against to decide that the hold is complete.
    /// </summary>
    public GameObject HeadEnder;
    public GameObject HeadEnderButterfly;
    public GameObject selectHeadEnder;
    public GameObject SlideTileTip;
    public GameObject SpareElement;
    public GameObject SpareElement2;
    public GameObject Glitter1;

    public GameObject GlitterAnim11;
    public GameObject GlitterAnim12;
    public GameObject ButterflyImg;

    /// <summary>
    /// Head world position at arm time and the chosen end target's position; their distance is the
    /// denominator of the progress fraction in Update.
    /// </summary>
    Vector2 startMarker;
    Vector2 endMarker;

    /// <summary>
    /// HeartMat, ButterflyMat and BugMat are assigned to the reward particle renderers in
    /// OnGlitterClick for the Heart, Butterfly and Ladybug themes.
    /// </summary>
    public Material GlitterMat;
    public Material HeartMat;
    public Material ButterflyMat;
    public Material BugMat;

    /// <summary>
    /// Its local position is the turning point of the glitter reward's move tween; OnEnable also
    /// caches its world position in endMarkerReward.
    /// </summary>
    public GameObject EndMarkerReward;
    bool rewardLerpCond;
    Vector2 startMarkerReward;
    Vector2 endMarkerReward;
    public Text RewardShower;


    float startTimeReward;

    /// <summary>
    /// Time.time when the hold was armed; the time elapsed since then, multiplied by the fall
    /// speed, is the distance the hold has covered.
    /// </summary>
    float startTime;
    float speed;

    public GameObject FillColor;
    public GameObject Head;

    /// <summary>
    /// Fill amount written back to the fill image, together with moving the head to startMarker,
    /// when Update finds the component not active and enabled.
    /// </summary>
    public float OriginalFillAmt;

    /// <summary>
    /// Set in Start, so with several tiles it refers to whichever one ran Start most recently.
    /// </summary>
    public static SlideTileMediumController Instance;

    string tagRef;
    public Text scoreDisplayer;
    public GameObject ParticleEffect;
    public GameObject ParticleEffect2;
    public GameObject ParticleEffect3;
    public GameObject ParticleEffect4;

    public GameObject RewardEffectLady;
    public GameObject RewardEffectHeart;
    public GameObject RewardEffectButterfly;
    public GameObject RewardEffectGlitter;
    /// <summary>
    /// Gate that lets only the first tap after OnEnable arm the hold; later taps still play notes
    /// and effects but don't restart the fill.
    /// </summary>
    public bool interactableBool;

    /// <summary>
    /// Alpha bounds for GlowAnim's pulse on SpareElement.
    /// </summary>
    public float minRange;
    public float maxRange;

    public ThemeUITransitions instanceTheme;

    public AudioSource tapSound;

    /// <summary>
    /// Scratch vector; only its y is written, then copied into the head's position so x and z stay
    /// unchanged.
    /// </summary>
    public Vector3 headPosition;
    /// <summary>
    /// Its y, not startMarker's, is where the head's lerp in Update starts.
    /// </summary>
    public GameObject HeadStarter;




    /// <summary>
    /// Runs every time the pooled tile is enabled, so each step here undoes state a previous use
    /// may have left: particles, flags, colors, visibility and theme art.
    /// </summary>
    private void OnEnable()
    {
        #region Intel
        // With no theme controller registered, the serialized one is installed and forced to index
        // 7, and that preview object is renamed "Default Theme Preview", so every name comparison
        // below and in the other methods takes the default-theme path.
        if (ThemeUITransitions.Instance == null)
        {
            ThemeUITransitions.Instance = instanceTheme;
            ThemeUITransitions.Instance.themeIndex = 7;
            ThemeUITransitions.Instance.ThemesPreview[instanceTheme.themeIndex].gameObject.name = "Default Theme Preview";
        }
        #endregion

        // Tap effects from a previous use are switched off; the next tap turns the theme's effect
        // back on.
        ParticleEffect.SetActive(false);
        ParticleEffect2.SetActive(false);
        ParticleEffect3.SetActive(false);
        ParticleEffect4.SetActive(false);

        SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        interactableBool = true;
        // A hold that reached its end hid the tip (Heart, Default); a reused tile shows it again.
        SlideTileTip.gameObject.SetActive(true);
        // Clones is consumed from the front: if its newest entry matches the long tile's clone
        // name, this tile is moved down 1 world unit, then fracBool is reset and the oldest entry
        // removed. With no pooler or an empty list, nothing moves.
        if (ObjectPooler.Instance!=null)
        {
            if (ObjectPooler.Instance.Clones.Count!=0)
            {
                if (ObjectPooler.Instance.Clones[ObjectPooler.Instance.Clones.Count - 1].Equals("Slide Tile Long(Clone)"))
                {
                    transform.position = new Vector2(transform.position.x, transform.position.y - 1f);
                }
                GameManagerDemo.Instance.fracBool = false;
                ObjectPooler.Instance.Clones.RemoveAt(0);
            }
        }
        
        // Both flags off, so Update leaves the fill and head alone until a tap arms them.
        SlideTileMediumBool = false;
        FillColorBool = false;
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview" || ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
        {
            this.gameObject.transform.GetChild(2).GetComponent<Image>().preserveAspect = true;
        }
        rewardLerpCond = false;
        endMarkerReward = EndMarkerReward.transform.position;
        // preserveAspect keeps each decorative sprite's proportions inside its rect, whatever size
        // the theme gives the rect.
        SpareElement2.GetComponent<Image>().preserveAspect =true;
        this.gameObject.transform.GetChild(1).GetComponent<Image>().preserveAspect = true;
        SlideTileTip.GetComponent<Image>().preserveAspect = true;


        SpareElement.GetComponent<Image>().preserveAspect = true;
        // The head's first child stays hidden until a tap shows it.
        this.Head.transform.GetChild(0).gameObject.SetActive(false);
        this.Head.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        FillColor.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        if (ThemeUITransitions.Instance == null)
        {
            // Without a theme controller the tile takes its art from the default theme folder.
            this.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/SlideTileLong");
            this.gameObject.transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/FillAreaSTL");
            SlideTileTip.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/SlideTileTip");
            SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/SlideTileGlow");
            SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/HeadExtra");
        }
        else
        {
            // Butterfly hides the tip, the fill child and SpareElement2 by setting zero alpha
            // rather than deactivating them, and shows ButterflyImg with the head child scaled to
            // 3.2.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                ButterflyImg.SetActive(true);
                this.gameObject.transform.GetChild(1).transform.localScale = new Vector3(3.2f, 3.2f, 1);
                SlideTileTip.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                this.gameObject.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/Head");
                this.gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                SpareElement2.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
            else
            {
                ButterflyImg.SetActive(false);
                // Head child scale is 0.955 by 0.97 for Heart and 1 for every other non-Butterfly
                // theme.
                if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview")
                {
                    this.gameObject.transform.GetChild(1).transform.localScale = new Vector3(0.955f, 0.97f, 1);
                } 
                else
                    this.gameObject.transform.GetChild(1).transform.localScale =Vector3.one;
                this.gameObject.transform.GetChild(1).gameObject.SetActive(true);
                SlideTileTip.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                SpareElement.gameObject.SetActive(true);
                SpareElement2.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                this.gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            // SpareElement's final visibility comes from the per-theme chain further down, which
            // sets it in each branch.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
            {
                SpareElement.gameObject.SetActive(false);
            }
            else
            {
                SpareElement.gameObject.SetActive(true);
            }
            // Both reward images use the sprite at Themes/Rewards/ followed by the theme preview
            // name.
            Glitter1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rewards/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name);
            Glitter1.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rewards/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name);

            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                this.gameObject.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Hello Kitty Theme Preview/HeadExtra");
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
            {
                this.gameObject.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rainbow Theme Preview/Cloud");
            }
            else
            {
                this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
            }
            #region SpareElement2
            // Reset because the Ladybug branch below enlarges SpareElement2 to 1.1.
            SpareElement2.transform.localScale = new Vector3(1, 1, 1);
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                // SpareElement's scale is set only for Hello Kitty (1) and Unicorn (2); other
                // themes keep its current scale.
                SpareElement.transform.localScale = new Vector3(1, 1f, 1);
            }
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SpareElement.transform.localScale = new Vector3(2, 2f, 2);
            }
            // Child 2 ends visible only for Rainbow (Cloud sprite) and Hello Kitty (HeadExtra
            // sprite); the SetActive(true) here matters because a child switched off earlier stays
            // off otherwise.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
            {
                this.gameObject.transform.GetChild(2).gameObject.SetActive(true);
                this.gameObject.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/Cloud");
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                this.gameObject.transform.GetChild(2).gameObject.SetActive(true);
                this.gameObject.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/HeadExtra");
            }
            else
            {
                this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
            }


            // Provisional: the chain below turns SpareElement2 on for Ladybug and off for every
            // theme other than Ladybug, Unicorn, Hello Kitty and Rainbow, so it ends visible only
            // for Ladybug, Unicorn and Hello Kitty.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview" || ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview" || ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                SpareElement2.gameObject.SetActive(true);
            }
            else
            {
                SpareElement2.gameObject.SetActive(false);
            }
            // The tile body uses the theme's SlideTileMedium sprite; the fill child uses FillArea
            // for Butterfly and FillAreaSTM for the rest.
            this.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/SlideTileMedium"); ;
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                this.gameObject.transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/FillArea"); ;
            }
            else
            {
                this.gameObject.transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/FillAreaSTM");
            }
            this.gameObject.transform.GetChild(1).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/Head"); ;

            // The tip is resized to 75 by 100 for every theme but Butterfly, whose tip is
            // transparent.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Butterfly Theme Preview")
            {
                SlideTileTip.GetComponent<RectTransform>().sizeDelta = new Vector2(75, 100);
            }

            SlideTileTip.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/SlideTileTip"); ;
            // Ladybug shows SpareElement2 as TapTileBase and hides SpareElement; Unicorn hides the
            // tip until tapped and shows a transparent HeadExtra SpareElement; Hello Kitty shows a
            // transparent SlideTileGlow; Rainbow shows an opaque HeadExtra; all other themes hide
            // both spare elements.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
            {
                SpareElement2.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                SpareElement2.gameObject.SetActive(true);
                SpareElement.gameObject.SetActive(false);
                SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTileBase");
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SpareElement2.gameObject.SetActive(true);
                SlideTileTip.gameObject.SetActive(false);
                SpareElement.gameObject.SetActive(true);
                SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/HeadExtra");
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                SpareElement2.gameObject.SetActive(true);
                SpareElement.gameObject.SetActive(true);
                SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/SlideTileGlow");
            }  
            else  if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
            {
                SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/HeadExtra");
                SpareElement.gameObject.SetActive(true);
                SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                SpareElement2.gameObject.SetActive(false);
                SpareElement.gameObject.SetActive(false);
            }
            SpareElement2.GetComponent<Image>().preserveAspect = true;
            // SpareElement2's sprite is TapTileBase for Unicorn and HeadExtra for every theme but
            // Ladybug, which keeps the TapTileBase set above.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTileBase");
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Ladybug Theme Preview")
            {
                SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/HeadExtra");
            }
            #endregion
        }
    }
    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (FillColorBool)
        {
            // Progress is time-based: fraction = (now − startTime) × fallSpeed ÷
            // distance(startMarker, endMarker). With fallSpeed 200 and a 400-unit hold, after 1 s
            // the fraction is 0.5 and the fill is Lerp(0.17, 0.98, 0.5) = 0.575; from 2 s on, Lerp
            // clamps it at 0.98.
            float distCovered = (Time.time - startTime) * MenuPanelTransitions.Instance.fallSpeed;
            float fractionOfJourney = distCovered / Vector2.Distance(startMarker, endMarker);
            if (ThemeUITransitions.Instance!=null)
            {
                // Butterfly's fill child is drawn transparent, so its fill amount isn't animated.
                if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Butterfly Theme Preview")
                {
                    FillColor.GetComponent<Image>().fillAmount = Mathf.Lerp(0.17f, 0.98f, fractionOfJourney);
                }
            }
            
            if (ThemeUITransitions.Instance == null)
            {
                FillColor.GetComponent<Image>().fillAmount = Mathf.Lerp(0.17f, 0.98f, fractionOfJourney);
            }
            if (ThemeUITransitions.Instance != null)
            {
                // fracBool becomes true once the fraction passes 0.5, but only for Butterfly or
                // with no theme controller; other themes don't set it here, and OnEnable clears it
                // when a pooled clone entry is consumed.
                if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
                {
                    if (fractionOfJourney > 0.5f)
                        GameManagerDemo.Instance.fracBool = true;
                }
            }
            if (ThemeUITransitions.Instance == null)
            { 
                if (fractionOfJourney > 0.5f)
                    GameManagerDemo.Instance.fracBool = true;
            }
            // Until the head reaches the end target's y, its y follows the same fraction and 0.3
            // is added to the score each frame, so the gain depends on frame rate: at 60 frames
            // per second, about 18 points per second. AppSettings.CurrentScore always gets the
            // rounded score; the display only when pauseScore is off.
            if (!(Head.transform.position.y >= selectHeadEnder.transform.position.y))
            {               
                headPosition.y = Mathf.Lerp(HeadStarter.transform.position.y, selectHeadEnder.transform.position.y, fractionOfJourney);
                Head.transform.position = new Vector3(Head.transform.position.x, headPosition.y, Head.transform.position.z);

                GameManagerDemo.Instance.score += 0.3f;
                AppSettings.CurrentScore = Mathf.RoundToInt(GameManagerDemo.Instance.score);
                if (!GameManagerDemo.Instance.pauseScore)
                {
                    scoreDisplayer.text = Mathf.RoundToInt(GameManagerDemo.Instance.score).ToString();
                }
                
            }
           
            // Once the end is reached, SpareElement2 stays visible only for Glitter, Unicorn and
            // Hello Kitty, or when no theme controller exists.
            if (Head.transform.position.y >= selectHeadEnder.transform.position.y)
            {
                if (ThemeUITransitions.Instance != null && (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Glitter Theme Preview" && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Unicorn Theme Preview" && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Hello Kitty Theme Preview"))
                {
                    SpareElement2.gameObject.SetActive(false);
                }
                else
                {
                    SpareElement2.GetComponent<Image>().gameObject.SetActive(true);
                    SpareElement2.gameObject.SetActive(true); 
                }
                
                if (ThemeUITransitions.Instance != null)
                {
                    if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview" ||ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Default Theme Preview")
                    {
                        SlideTileTip.gameObject.SetActive(false);
                    }
                }
               
            }
        }

        // A left-button release anywhere ends an armed hold. audioBool picks the source: true
        // plays DemoMusic and copies its time to DemoMusic1, false does the reverse, and the flag
        // then flips, so the two sources alternate at the same playback position.
        if (Input.GetMouseButtonUp(0))
        {
            
            if (SlideTileMediumBool)
            {
                if (GameManagerDemo.Instance.audioBool)
                {
                    ObjectPooler.Instance.DemoMusic.Play();
                    ObjectPooler.Instance.DemoMusic1.time = ObjectPooler.Instance.DemoMusic.time;
                    GameManagerDemo.Instance.audioBool = false;
                }
                else
                {
                    ObjectPooler.Instance.DemoMusic1.Play();
                    ObjectPooler.Instance.DemoMusic.time = ObjectPooler.Instance.DemoMusic1.time;
                    GameManagerDemo.Instance.audioBool = true;
                }
                ParticleEffect.SetActive(false);
                ParticleEffect2.SetActive(false);
                ParticleEffect3.SetActive(false);
                ParticleEffect4.SetActive(false);
                if (ThemeUITransitions.Instance!=null)
                {
                    if (ThemeUITransitions.Instance != null)
                    {
                        // Unicorn dims the fill to 0.3 alpha on release; OnEnable restores it to
                        // opaque.
                        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
                        {
                            FillColor.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
                        }
                    }
                }
                // Clearing FillColorBool freezes the fill and head where they are; clearing
                // SlideTileMediumBool keeps later releases from repeating the audio swap.
                FillColorBool = false;
                SlideTileMediumBool = false;
            }
        }

        if (!this.isActiveAndEnabled)
        {
            FillColor.GetComponent<Image>().fillAmount = OriginalFillAmt;
            Head.transform.position = startMarker;
        }
    }
    /// <summary>
    /// Tap handler: it plays one music source and pauses the other according to audioBool without
    /// flipping it (the release does that), plays the next note, shows the theme's tap effect and,
    /// on the first tap after enable, arms the hold.
    /// </summary>
    public void TaskOnSlideTileMediumClick()
    {
       
        
        if (GameManagerDemo.Instance.audioBool)
        {
            Debug.Log("in audiobool");
            ObjectPooler.Instance.DemoMusic.Play();
            ObjectPooler.Instance.DemoMusic1.Pause();

        }
        else
        {
            Debug.Log("in !audiobool");
            ObjectPooler.Instance.DemoMusic.Pause();
            ObjectPooler.Instance.DemoMusic1.Play();
        }

        // The clip at noteIdentifier plays, then the index advances and wraps to 0 when it equals
        // noteList.Count: with 3 notes the order is 0, 1, 2, 0.
        ObjectPooler.Instance.Demo.clip = MidiPlayerNew.Instance.noteClip[GameManagerDemo.Instance.noteIdentifier];
        GameManagerDemo.Instance.noteIdentifier += 1;
        ObjectPooler.Instance.Demo.Play();
        if (GameManagerDemo.Instance.noteIdentifier == MidiPlayerNew.Instance.noteList.Count)
        {
            GameManagerDemo.Instance.noteIdentifier = 0;
        }

        ObjectPooler.Instance.nexttapAvailable = true;
        // The first tile tapped sets timeScale to 1 and records that in firstTileTapped, so this
        // happens once.
        if (!GameManagerDemo.Instance.firstTileTapped)
        {
            Debug.Log("in firstTileTapped");
            GameManagerDemo.Instance.firstTileTapped = true;
            Time.timeScale = 1;
        }
        // Tap effects by theme: ParticleEffect2 with its two children at scale 80 for Ladybug,
        // ParticleEffect3 for Butterfly, ParticleEffect for Heart, ParticleEffect4 for Glitter and
        // Default, ParticleEffect2 without its children for the rest, and ParticleEffect2 when no
        // theme controller exists.
        if (ThemeUITransitions.Instance == null)
        {
            ParticleEffect2.SetActive(true);
        }
        else
        {
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
            {
                ParticleEffect.SetActive(false);
                ParticleEffect2.SetActive(true);
                ParticleEffect2.transform.GetChild(0).gameObject.SetActive(true);
                ParticleEffect2.transform.GetChild(1).gameObject.SetActive(true);
                ParticleEffect2.transform.localScale = new Vector3(80f, 80f, 80f);
                ParticleEffect3.SetActive(false);
                ParticleEffect4.SetActive(false);
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                ParticleEffect.SetActive(false);
                ParticleEffect3.SetActive(true);
                ParticleEffect2.transform.localScale = new Vector3(23f, 23f, 80f);
                ParticleEffect2.transform.GetChild(0).gameObject.SetActive(false);
                ParticleEffect2.transform.GetChild(1).gameObject.SetActive(false);
                ParticleEffect4.SetActive(false);
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview")
            {
                ParticleEffect3.SetActive(false);
                ParticleEffect2.SetActive(false);
                ParticleEffect.SetActive(true);
                ParticleEffect4.SetActive(false);

            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Glitter Theme Preview"|| ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Default Theme Preview")
            {
                ParticleEffect3.SetActive(false);
                ParticleEffect2.SetActive(false);
                ParticleEffect.SetActive(false);
                ParticleEffect4.SetActive(true);
            }
            else
            {
                ParticleEffect.SetActive(false);
                ParticleEffect2.SetActive(true);
                ParticleEffect2.transform.GetChild(0).gameObject.SetActive(false);
                ParticleEffect2.transform.GetChild(1).gameObject.SetActive(false);
                ParticleEffect3.SetActive(false);
                ParticleEffect2.transform.localScale = new Vector3(80f, 80f, 80f);
                ParticleEffect4.SetActive(false);
            }
           
            // Unicorn shows the tip that OnEnable hid and dims the head to 0.4 alpha; OnEnable
            // restores the head to opaque.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SlideTileTip.gameObject.SetActive(true);
                Head.GetComponent<Image>().color = new Color(1f,1f,1f,0.4f);
            }
        }
        // Shown on every tap, not only the one that arms the hold.
        this.Head.transform.GetChild(0).gameObject.SetActive(true);
        // Only the first tap after enable gets here; the head's current position becomes
        // startMarker, so a tap after the release doesn't restart the fill.
        if (interactableBool)
        {
            SlideTileMediumBool = true;
            FillColorBool = true;
            startMarker = Head.transform.position;
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                selectHeadEnder = this.HeadEnderButterfly;
                endMarker = HeadEnderButterfly.transform.position;
                
            }
            else
            {
                endMarker = HeadEnder.transform.position;
                selectHeadEnder = this.HeadEnder;
            }
            startTime = Time.time;
            speed = Vector2.Distance(startMarker, endMarker) / waitTime;

            interactableBool = false;


        }

    }

    /// <summary>
    /// Shows glitterAmtController in RewardShower and asks GameManagerDemo to run its reward
    /// coroutine, then animates Glitter1 and plays the theme's reward particles.
    /// </summary>
    public void OnGlitterClick()
    {
        RewardShower.text = GameManagerDemo.Instance.glitterAmtController.ToString();
        GameManagerDemo.Instance.CallRewardCoroutine();
        // Read before reparenting, so the return tween targets the glitter's original local
        // position under this tile.
        Vector3 intialpos = Glitter1.transform.localPosition;
        // Glitter1 sits under Cube.Instance.CloneParent for the outward move and is put back under
        // this tile when it reaches EndMarkerReward.
        Glitter1.gameObject.transform.SetParent(Cube.Instance.CloneParent.transform);


        // The tweens run only if this tile is active in the hierarchy; otherwise Glitter1 stays
        // under CloneParent and nothing animates.
        if (gameObject.activeInHierarchy)
        {
            // Each chain takes 2 s in two 1 s halves: scale 1 to 0 and back, a move out and back,
            // and the child image fading out and in.
            TweenUtility.ScaleTween(Glitter1.transform, Vector3.one, Vector3.zero, 1f, () => {
                TweenUtility.ScaleTween(Glitter1.transform, Vector3.zero, Vector3.one, 1f, () => {
              
                });
            });

            TweenUtility.MoveTween(Glitter1.transform, Glitter1.transform.localPosition, EndMarkerReward.transform.localPosition, 1f, () => {
                Glitter1.gameObject.transform.SetParent(transform);
                TweenUtility.MoveTween(Glitter1.transform, EndMarkerReward.transform.localPosition, intialpos, 1f, () => {
                   
                });
            });

            TweenUtility.ColorTweenImage(Glitter1.transform.GetChild(0).GetComponent<Image>(), new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 1f, () => {
                TweenUtility.ColorTweenImage(Glitter1.transform.GetChild(0).GetComponent<Image>(), new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), 1f, () => {

                });

            });
        }
        startMarkerReward = Glitter1.transform.position;
        startTimeReward = Time.time;
        rewardLerpCond = true;

        // Heart, Ladybug and Butterfly each get their material, then their one reward effect is
        // enabled and played; Glitter only enables its effect; every other theme turns all four
        // reward effects off.
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview")
        {
            RewardEffectHeart.GetComponent<ParticleSystemRenderer>().material = HeartMat;
            RewardEffectHeart.SetActive(true);
            RewardEffectHeart.GetComponent<ParticleSystem>().Play();
            RewardEffectLady.SetActive(false);
            RewardEffectButterfly.SetActive(false);
            RewardEffectGlitter.SetActive(false);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
        {
            RewardEffectHeart.SetActive(false);
            RewardEffectLady.GetComponent<ParticleSystemRenderer>().material = BugMat;
            RewardEffectLady.SetActive(true);
            RewardEffectLady.GetComponent<ParticleSystem>().Play();
            RewardEffectButterfly.SetActive(false);
            RewardEffectGlitter.SetActive(false);

        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
        {
            RewardEffectHeart.SetActive(false);
            RewardEffectLady.SetActive(false);
            RewardEffectGlitter.SetActive(false);
            RewardEffectButterfly.GetComponent<ParticleSystemRenderer>().material = ButterflyMat;
            RewardEffectButterfly.SetActive(true);
            RewardEffectButterfly.GetComponent<ParticleSystem>().Play();
            RewardEffectGlitter.SetActive(false);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Glitter Theme Preview")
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
    #region Intel
    /// <summary>
    /// Pulses SpareElement's alpha in 0.1 steps, one step per wait of at least 0.01 s: it rises
    /// until above maxRange, falls until below minRange, and repeats while FillColor exists. With
    /// minRange 0.25, maxRange 0.75 and the image at alpha 1, it falls to about 0.2 in eight steps,
    /// then climbs to about 0.8 in six. Because c starts as opaque white, the first step also
    /// overwrites the image's RGB with white.
    /// </summary>
    IEnumerator GlowAnim()
    {
        Color c = new Color(1, 1, 1, 1);
        WaitForSeconds wait = new WaitForSeconds(.01f);
        while (FillColor)
        {
            while (SpareElement.GetComponent<Image>().color.a <= maxRange)
            {
                // Only alpha changes; the loops end only if the alpha really crosses minRange and
                // maxRange.
                c += new Color(0, 0, 0, 0.1f);
                SpareElement.GetComponent<Image>().color = c;
                yield return wait;
            }
            while (SpareElement.GetComponent<Image>().color.a >= minRange)
            {
                c -= new Color(0, 0, 0, 0.1f);
                SpareElement.GetComponent<Image>().color = c;
                yield return wait;
            }
        }
    }
    #endregion

    IEnumerator DelayRewardEffectParenting(GameObject e)
    {
        yield return new WaitForSeconds(.2f);
    }

}
