/*
 * Runs one long "hold" tile in a note-playing tile game. On enable it resets the tile and skins
 * its images by the active theme's name. A press plays the next note and, once per enable, starts
 * a hold; each frame of that hold grows the fill bar, moves the head toward an end marker and adds
 * score, until a mouse release ends it. State is shared through singletons: ThemeUITransitions
 * gives the theme name, GameManagerDemo holds score, note index and the music toggle, ObjectPooler
 * owns the audio sources and pooled clones, and MidiPlayerNew the note clips. OnGlitterClick
 * handles the reward pickup, counting it in PlayerPrefs and playing theme-specific tweens and
 * particles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance per pooled tile; the static Instance points to whichever tile ran Start most
/// recently.
/// </summary>
public class SlideTileLongController : MonoBehaviour
{     
    /// <summary>
    /// True from a press that starts a hold until the next mouse-button release; Update's release
    /// branch runs only while it is set.
    /// </summary>
    public bool SlideTileLongBool;
    /// <summary>
    /// Gates the per-frame fill and head movement in Update; it is set together with
    /// SlideTileLongBool on press and cleared on release or re-enable.
    /// </summary>
    private bool FillColorBool;
    public float waitTime;
    public GameObject HeadEnder;
    public GameObject HeadEnderButterfly;
    /// <summary>
    /// End marker chosen at press time: HeadEnderButterfly for the Butterfly theme, HeadEnder
    /// otherwise. Update compares the head's y against it.
    /// </summary>
    public GameObject selectHeadEnder;
    public GameObject SlideTileTip;
    public GameObject SpareElement;
    public GameObject SpareElement2;
    public GameObject ButterflyImg;
    public Material GlitterMat;
    public Material HeartMat;
    public Material ButterflyMat;
    public Material BugMat;
    /// <summary>
    /// Head position captured at press; with endMarker it gives the path length that turns elapsed
    /// time into a 0-1 fraction.
    /// </summary>
    private Vector2 startMarker;
    private Vector2 endMarker;
    private Vector2 startMarkerReward;
    private Vector2 endMarkerReward;
    private float startTime;
    private float startTimeReward;
    private float speed;
    public GameObject FillColor;
    public GameObject Head;
    /// <summary>
    /// Scratch holder for the head's interpolated y before it is written back to the transform.
    /// </summary>
    public Vector3 headPosition;
    public float OriginalFillAmt;
    public static SlideTileLongController Instance;
    private string tagRef;

    public int r;
    
    public GameObject EndMarkerReward;
    public GameObject Glitter;
    public GameObject GlitterAnim1;
    public GameObject GlitterAnim2;
    public Image RewardImage;
    public GameObject ParticleEffect;
    public GameObject ParticleEffect2;
    public GameObject ParticleEffect3;
    public GameObject ParticleEffect4;
    public GameObject RewardEffectLady;
    public GameObject RewardEffectHeart;
    public GameObject RewardEffectButterfly;
    public GameObject RewardEffectGlitter;
    public Text scoreDisplayer;
    private bool rewardLerpCond;
    public float rewardLerpSpeed;
    /// <summary>
    /// Allows only one hold per enable. OnEnable sets it and the press that starts the hold clears
    /// it, so later presses replay the note but do not restart the fill.
    /// </summary>
    public bool interactableBool;
    
    
    public Text RewardShower;
    public GameObject HeadStarter;
    /// <summary>
    /// Alpha bounds for GlowAnim's up-and-down pulse of SpareElement.
    /// </summary>
    public float maxRange;
    public float minRange;
    public ThemeUITransitions instanceTheme;
    
    public AudioSource tapSound;
    

    /// <summary>
    /// Runs each time a pooled tile is reactivated, so every flag, color and sprite that an earlier
    /// hold or theme changed is reset here.
    /// </summary>
    private void OnEnable()
    {
        RewardEffectLady.SetActive(false);
        RewardEffectHeart.SetActive(false);
        RewardEffectButterfly.SetActive(false);
        RewardEffectGlitter.SetActive(false);
        
        // If no theme controller is registered, this tile's own reference is installed and pointed
        // at entry 7, whose preview object is renamed so later name checks take the default paths.
        if(ThemeUITransitions.Instance==null) {
            ThemeUITransitions.Instance = instanceTheme;
            instanceTheme.themeIndex = 7;
            ThemeUITransitions.Instance.ThemesPreview[instanceTheme.themeIndex].gameObject.name = "Default Theme Preview";
        }
        ParticleEffect.SetActive(false);
        ParticleEffect2.SetActive(false);
        ParticleEffect3.SetActive(false);
        ParticleEffect4.SetActive(false);
        if(ThemeUITransitions.Instance.ThemesPreview[instanceTheme.themeIndex].gameObject.name=="Unicorn Theme Preview" || ThemeUITransitions.Instance.ThemesPreview[instanceTheme.themeIndex].gameObject.name == "Hello Kittty Theme Preview")
        {
            SpareElement.SetActive(false);
        }
        rewardLerpCond = false;
        endMarkerReward = EndMarkerReward.transform.position;
        interactableBool = true;
        // A hold that reached its end hid the tip (Heart, Default); a reused tile shows it again.
        SlideTileTip.gameObject.SetActive(true);
        // Each enabled tile consumes the oldest entry in the pool's clone list and clears
        // fracBool, which Update sets again once this tile's hold passes halfway.
        if (ObjectPooler.Instance != null && ObjectPooler.Instance.Clones.Count!=0) {
            GameManagerDemo.Instance.fracBool = false;
            ObjectPooler.Instance.Clones.RemoveAt(0);
        }
        
        SlideTileLongBool = false;
        FillColorBool = false;
        // Children are addressed by index: 0 is the fill image, 1 the head (its child 0 holds the
        // tip sprite), 2 the extra cloud or head art, and 5 holds the reward image. Reordering the
        // prefab hierarchy breaks these lookups.
        transform.GetChild(2).GetComponent<Image>().preserveAspect = true;
        SpareElement2.GetComponent<Image>().preserveAspect = true;
        transform.GetChild(1).GetComponent<Image>().preserveAspect = true;
        SlideTileTip.GetComponent<Image>().preserveAspect = true;
        SpareElement.GetComponent<Image>().preserveAspect = true;
        
        // The head's child stays hidden until a press turns it on.
        Head.transform.GetChild(0).gameObject.SetActive(false);
        
        // Undo the translucent colors a Unicorn hold leaves on the head (0.4 alpha) and on the
        // fill (0.3 alpha).
        Head.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        FillColor.GetComponent<Image>().color=new Color(1,1,1,1);
        
        // With no theme controller, sprites come from the default theme folder; resource paths
        // follow Themes/<theme name>/<asset>.
        if (ThemeUITransitions.Instance == null)
        {
            transform.GetChild(5).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rewards/" + "Default Theme Preview");
            GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + "Default Theme Preview" + "/SlideTileLong");
            transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + "Default Theme Preview" + "/FillAreaSTL");
            transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().sprite=Resources.Load<Sprite>("Themes/" + "Default Theme Preview" + "/SlideTileTip");
            SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + "Default Theme Preview" + "/SlideTileGlow");
            SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + "Default Theme Preview" + "/HeadExtra");
        }
        else
        {
            
            // Butterfly draws its own ButterflyImg, so the fill, tip and SpareElement2 are made
            // fully transparent and the head is scaled 3.2x. Other themes restore the alphas a
            // Butterfly pass may have zeroed.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                ButterflyImg.SetActive(true);//ButterflyImage needed in hierarchy for slideTile
                transform.GetChild(1).transform.localScale = new Vector3(3.2f, 3.2f, 1f);
                SlideTileTip.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/Head");
                transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                SpareElement2.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
            else
            {
                ButterflyImg.SetActive(false);
                if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview")
                {
                    // Heart uses a slightly narrower head.
                    transform.GetChild(1).transform.localScale = new Vector3(0.955f,0.97f,1);
                }
                
			    else
                {
                    transform.GetChild(1).transform.localScale = new Vector3(1f, 1f, 1f);
                }
                transform.GetChild(1).gameObject.SetActive(true);
                SlideTileTip.GetComponent<Image>().color = new Color(1,1,1,1);
			    SpareElement.gameObject.SetActive(true);
			    SpareElement2.GetComponent<Image>().color= new Color(1,1,1,1);
			    transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
            {
                SpareElement.gameObject.SetActive(false);
            }
            else
            {
                SpareElement.gameObject.SetActive(true);
            }
            // Both the glitter pickup and its child use the theme's reward sprite.
            Glitter.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rewards/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name);
            Glitter.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Rewards/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name);
            
            SpareElement2.transform.localScale = new Vector3(1f, 1f, 1f);
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                SpareElement.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SpareElement.transform.localScale = new Vector3(2f, 2f, 2f);
            }
                
                
            
            // Child 2 shows extra art only for Rainbow (cloud) and Hello Kitty (head extra); every
            // other theme hides it.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
            {
                transform.GetChild(2).gameObject.SetActive(true);
                transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/Cloud");
            }
            else if(ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                transform.GetChild(2).gameObject.SetActive(true);
                transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/HeadExtra");
            }
            else
            {
                transform.GetChild(2).gameObject.SetActive(false);
            }
            

			// This shows SpareElement2 for Unicorn, Hello Kitty and Butterfly, but the chain below
			// overrides it for every theme except Rainbow, which stays hidden.
			if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Unicorn Theme Preview" && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Hello Kitty Theme Preview" && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name!= "Butterfly Theme Preview")
			{
				SpareElement2.gameObject.SetActive(false);
			}
			else
			{
				SpareElement2.gameObject.SetActive(true);
			}
            
			GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/SlideTileLong");
			
			// Butterfly keeps its current fill sprite; its fill image was made transparent above.
			if(ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name!="Butterfly Theme Preview")
			transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/FillAreaSTL");
			
			transform.GetChild(1).transform.GetComponent<Image>().sprite=Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/Head");
			transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/SlideTileTip");
            
			// Final per-theme setup of the two spare overlays. Ladybug shows only SpareElement2,
			// with the tap-tile base at 1.1x. Unicorn and Hello Kitty show both, with SpareElement
			// transparent, and Unicorn also hides the tip until a press. Rainbow shows
			// SpareElement opaque with the head-extra sprite. Every other theme, Butterfly
			// included, hides both.
			if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
			{
				SpareElement2.gameObject.SetActive(true);
				SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 0f);
				SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTileBase");
                SpareElement2.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
			else if(ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
			{
				SpareElement2.gameObject.SetActive(true);
                SlideTileTip.gameObject.SetActive(false);
				SpareElement.gameObject.SetActive(true);
				SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 0);
				SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/HeadExtra");
			}
			else if(ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
			{
				SpareElement2.gameObject.SetActive(true);
				SpareElement.gameObject.SetActive(true);
				SpareElement.GetComponent<Image>().color = new Color(1, 1, 1, 0);
				SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/SlideTileGlow");
			}
			else if(ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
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
			// SpareElement2's sprite: Unicorn gets the tap-tile base, Ladybug keeps the one set
			// above, and all others get the head extra, loaded even when the overlay is hidden.
			if(ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
			{
				SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/TapTileBase");
			}
			else if(ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Ladybug Theme Preview")
			{
				SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/HeadExtra");
			}

        }
    }
    
    /// <summary>
    /// Instance is assigned here rather than in OnEnable, so it refers to the last tile to run
    /// Start, not the last one reactivated.
    /// </summary>
    private void Start()
    {
        if (ThemeUITransitions.Instance == null)
        {
            RewardImage.sprite = Resources.Load<Sprite>("Themes/Rewards/" + "Default Theme Preview");
        }
        else
        {
            RewardImage.sprite = Resources.Load<Sprite>("Themes/Rewards/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name);
        }
        Instance = this;
    }
    
    void Update()
    {
        if (FillColorBool == true)
        {
                // Progress depends on time, not on pointer movement: elapsed seconds times the
                // shared fall speed, divided by the start-to-end distance. For example, fallSpeed
                // 400 on an 800-unit path gives 0.5 after one second and 1 after two. startMarker
                // and endMarker must differ or the division yields infinity or NaN.
                float distCovered = (Time.time - startTime) * MenuPanelTransitions.Instance.fallSpeed;
                float fracJourney = distCovered / Vector2.Distance(startMarker, endMarker);
                
                // Mathf.Lerp clamps its fraction to 0-1, so the fill runs from 0.13 to 0.98 and
                // then holds; at fraction 0.5 it is 0.555. Butterfly's fill, made transparent in
                // OnEnable, is left untouched.
                if(ThemeUITransitions.Instance!=null&&ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name!= "Butterfly Theme Preview")
                FillColor.GetComponent<Image>().fillAmount = Mathf.Lerp(0.13f,0.98f, fracJourney);
                
                if (ThemeUITransitions.Instance == null)
                {
                    FillColor.GetComponent<Image>().fillAmount = Mathf.Lerp(0.13f, 0.98f, fracJourney);
                }
                if (ThemeUITransitions.Instance != null)
                {
                    // fracBool tells GameManagerDemo this hold is past halfway; the next pooled
                    // tile's OnEnable clears it.
                    if (fracJourney > 0.5f)
                    {
                        GameManagerDemo.Instance.fracBool = true;
                    }

                    // The head climbs only while below the chosen end marker. It lerps from
                    // HeadStarter rather than from startMarker, though the fraction still comes
                    // from the startMarker path.
                    if (Head.transform.position.y < selectHeadEnder.transform.position.y)
                    {
                        headPosition.y =
                            Mathf.Lerp(HeadStarter.transform.position.y, selectHeadEnder.transform.position.y, fracJourney);
                        Head.transform.position = new Vector3(Head.transform.position.x, headPosition.y,
                            Head.transform.position.z);

                        // Score grows by 0.30 per frame while the head climbs, so it depends on
                        // frame rate: about 18 points per second at 60 fps. The rounded total
                        // reaches AppSettings even while the on-screen display is paused.
                        GameManagerDemo.Instance.score = (GameManagerDemo.Instance.score + 0.30f);
                        AppSettings.CurrentScore = Mathf.RoundToInt(GameManagerDemo.Instance.score);
                        if (!GameManagerDemo.Instance.pauseScore)
                        {
                            scoreDisplayer.text = AppSettings.CurrentScore.ToString();
                        }
                    }
                }
                // Once the head reaches the end, this runs every remaining frame of the hold,
                // hiding SpareElement2 and, for Heart and Default, the tip.
                if(Head.transform.position.y>=selectHeadEnder.transform.position.y)
                {
                    SpareElement2.gameObject.SetActive(false);
                    if(ThemeUITransitions.Instance!=null&&(ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name=="Heart Theme Preview"||ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name=="Default Theme Preview"))
                        SlideTileTip.gameObject.SetActive(false);
                }   
        }
        
        // Any left-button release ends the hold, wherever the pointer is.
        if(Input.GetMouseButtonUp(0) && SlideTileLongBool == true)
        {
            // Two music sources alternate. The one picked at press is played again and the idle
            // one is moved to its playback time. audioBool then flips, so the next press resumes
            // on the other source from the same point.
            if (GameManagerDemo.Instance.audioBool == true)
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
            ParticleEffect2.SetActive(false);
            ParticleEffect.SetActive(false);
            ParticleEffect3.SetActive(false);
            ParticleEffect4.SetActive(false);
            // The Unicorn fill stays at 0.3 alpha after release until OnEnable resets it.
            if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                FillColor.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
            }
            FillColorBool = false;
            SlideTileLongBool = false;
        }
        if(!isActiveAndEnabled)
        {
            FillColor.GetComponent<Image>().fillAmount = OriginalFillAmt;
            Head.transform.position = startMarker;
        }
    }
    
    
    
    /// <summary>
    /// Press handler for the tile. It plays the next note and starts the theme's particles, and
    /// once per enable it begins the hold that Update advances.
    /// </summary>
    public void TaskOnSlideTileLongClick()
    {   
        // Plays the source chosen by audioBool and pauses the other; Update's release branch flips
        // the choice.
        if(GameManagerDemo.Instance.audioBool == true)
        {
            ObjectPooler.Instance.DemoMusic.Play();  
            ObjectPooler.Instance.DemoMusic1.Pause();
        }
        else
        {
            ObjectPooler.Instance.DemoMusic.Pause();
            ObjectPooler.Instance.DemoMusic1.Play();
        }
        
        // Note clips play in order, indexed by noteIdentifier and wrapped to 0 when it reaches
        // noteList.Count; with 3 notes the sequence is 0, 1, 2, 0. noteClip needs at least
        // noteList.Count entries.
        ObjectPooler.Instance.Demo.clip = MidiPlayerNew.Instance.noteClip[GameManagerDemo.Instance.noteIdentifier];
        GameManagerDemo.Instance.noteIdentifier++;
        ObjectPooler.Instance.Demo.Play();
        if (GameManagerDemo.Instance.noteIdentifier == MidiPlayerNew.Instance.noteList.Count)
        {
            GameManagerDemo.Instance.noteIdentifier = 0;
        }
        
        ObjectPooler.Instance.nexttapAvailable = true;
        // The first tap sets timeScale to 1 and marks firstTileTapped, so this happens only once.
        if (GameManagerDemo.Instance.firstTileTapped == false)
        {
            if (MidiPlayerNew.isFakeLove) 
            {
                Debug.Log("in firstTileTapped");
            }
            
            GameManagerDemo.Instance.firstTileTapped = true;
            Time.timeScale = 1;
        }
        // Each theme turns on its own particle set and turns the others off. ParticleEffect2 is
        // shared: Ladybug shows it with both children at scale 80, Butterfly rescales it to
        // 23,23,80 and hides its children while showing ParticleEffect3, and the fallback themes
        // show it childless at scale 80.
        if (ThemeUITransitions.Instance == null)
        {
        
            ParticleEffect2.SetActive(true);
        }
        else
        {
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                    .name == "Ladybug Theme Preview")
            {
                ParticleEffect.SetActive(false);
                ParticleEffect2.SetActive(true);
                ParticleEffect2.transform.GetChild(0).gameObject.SetActive(true);
                ParticleEffect2.transform.GetChild(1).gameObject.SetActive(true);
                ParticleEffect2.transform.localScale = new Vector3(80, 80, 80);
                ParticleEffect3.SetActive(false);
                ParticleEffect4.SetActive(false);
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                         .name == "Butterfly Theme Preview")
            {
                ParticleEffect.SetActive(false);
                ParticleEffect3.SetActive(true);
                ParticleEffect2.transform.localScale = new Vector3(23, 23, 80);
                ParticleEffect2.transform.GetChild(0).gameObject.SetActive(false);
                ParticleEffect2.transform.GetChild(1).gameObject.SetActive(false);
                ParticleEffect4.SetActive(false);
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                         .name == "Heart Theme Preview")
            {
                ParticleEffect3.SetActive(false);
                ParticleEffect2.SetActive(false);
                ParticleEffect.SetActive(true);
                ParticleEffect4.SetActive(false);
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                         .name == "Glitter Theme Preview" || ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                         .name == "Default Theme Preview")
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
                ParticleEffect2.transform.localScale = new Vector3(80, 80, 80);
                ParticleEffect4.SetActive(false);
            }

            // Unicorn shows the tip that OnEnable hid and dims the head to 0.4 alpha for the hold.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                    .name == "Unicorn Theme Preview")
            {
                SlideTileTip.gameObject.SetActive(true);
                if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                        .name != "Butterfly Theme Preview")
                    Head.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
            }
        }
        Head.transform.GetChild(0).gameObject.SetActive(true);
            // Only the first press after enable starts the hold; later presses still play notes
            // and particles. The end marker depends on the theme name read from the theme
            // controller.
            if(interactableBool == true) {
                SlideTileLongBool = true;
                FillColorBool = true;
                
                startMarker = Head.transform.position;
                
                if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                        .name == "Butterfly Theme Preview")
                {
                	selectHeadEnder = HeadEnderButterfly;
                    endMarker = HeadEnderButterfly.transform.position;
                }
                else
                {
                    endMarker = HeadEnder.transform.position;
                    selectHeadEnder = HeadEnder;
                }

                // startTime anchors the elapsed-time fraction computed in Update.
                startTime = Time.time;
                speed = Vector2.Distance(startMarker, endMarker) / waitTime;
                interactableBool = false;
            }
    }
    
    /// <summary>
    /// Reward pickup: counts collected glitter in PlayerPrefs, shows the count, and animates the
    /// glitter out to EndMarkerReward and back while playing the theme's reward particles.
    /// </summary>
    public void OnGlitterClick()
    {
        // A missing key starts the count at 1; otherwise the stored count is incremented.
        if (!PlayerPrefs.HasKey("Glitter"))
        {
            PlayerPrefs.SetInt("Glitter", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Glitter", PlayerPrefs.GetInt("Glitter") + 1);
        }

        RewardShower.text = PlayerPrefs.GetInt("Glitter").ToString();
        GameManagerDemo.Instance.CallRewardCoroutine();
        // The glitter is moved under the shared clone parent for the outbound move and returned to
        // this tile when it arrives, then moved back to its saved local position.
        Vector3 intialpos = Glitter.transform.localPosition;
        Glitter.gameObject.transform.SetParent(Cube.Instance.CloneParent.transform);
        if (this.gameObject.activeInHierarchy)
        {
            // Three tweens run side by side, each one second out and one second back: scale 1 to 0
            // to 1, position out and back, and the child image's alpha 1 to 0 to 1.
            TweenUtility.ScaleTween(Glitter.transform, Vector3.one, Vector3.zero, 1, () =>
            {
                TweenUtility.ScaleTween(Glitter.transform, Vector3.zero, Vector3.one, 1, () =>
                {
                });
            });
            TweenUtility.MoveTween(Glitter.transform,Glitter.transform.localPosition,EndMarkerReward.transform.localPosition,1,()=>
            {
                Glitter.gameObject.transform.SetParent(this.transform);
                TweenUtility.MoveTween(Glitter.transform,EndMarkerReward.transform.localPosition,intialpos,1,()=>
                {
                    
                });
            });
            TweenUtility.ColorTweenImage(Glitter.transform.GetChild(0).GetComponent<Image>(), new Color(1f,1f,1f,1f), new Color(1f,1f,1f,0f), 1, () =>
            {
                TweenUtility.ColorTweenImage(Glitter.transform.GetChild(0).GetComponent<Image>(), new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 1, () =>
                {
                });  
            });
        }
        
        startMarkerReward = Glitter.transform.position;
        startTimeReward = Time.time;
        rewardLerpCond = true;

        // Theme-specific reward particles. Heart, Ladybug and Butterfly swap in their material and
        // play. Glitter only activates its effect. Other themes show none.
        if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                .name == "Heart Theme Preview")
        {
            RewardEffectHeart.GetComponent<ParticleSystemRenderer>().material = HeartMat;
            RewardEffectHeart.SetActive(true);
            RewardEffectHeart.GetComponent<ParticleSystem>().Play();
            RewardEffectLady.SetActive(false);
            RewardEffectButterfly.SetActive(false);
            RewardEffectGlitter.SetActive(false);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
            .name == "Ladybug Theme Preview")
        {
            RewardEffectHeart.SetActive(false);
            RewardEffectLady.GetComponent<ParticleSystemRenderer>().material = BugMat;
            RewardEffectLady.SetActive(true);
            RewardEffectLady.GetComponent<ParticleSystem>().Play();
            RewardEffectButterfly.SetActive(false);
            RewardEffectGlitter.SetActive(false);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
            .name == "Butterfly Theme Preview")
        {
            RewardEffectHeart.SetActive(false);
            RewardEffectLady.SetActive(false);
            RewardEffectGlitter.SetActive(false);
            RewardEffectButterfly.GetComponent<ParticleSystemRenderer>().material = ButterflyMat;
            RewardEffectButterfly.SetActive(true);
            RewardEffectButterfly.GetComponent<ParticleSystem>().Play();
            RewardEffectGlitter.SetActive(false);
        }
        else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject
                     .name == "Glitter Theme Preview")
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

    /// <summary>
    /// Pulses SpareElement's alpha in 0.1 steps every 0.01 seconds between minRange and maxRange
    /// for as long as FillColor exists. Each loop tests the image's alpha before stepping, so it
    /// overshoots each bound by one step: with minRange 0.2 and maxRange 0.8 the alpha swings
    /// between about 0.1 and 0.9. The working color starts at alpha 1, and Color is not clamped.
    /// </summary>
    private IEnumerator GlowAnim()
    {
        Color c = new Color(1, 1, 1, 1);
        WaitForSeconds wait = new WaitForSeconds(0.01f);
        // A destroyed FillColor compares as false, which ends the coroutine.
        while (FillColor)
        {
            //increase alpha
            while (SpareElement.GetComponent<Image>().color.a <= maxRange)
            {
                c += new Color(0, 0, 0, 0.1f);
                SpareElement.GetComponent<Image>().color = c;
                yield return wait;
            }

            //decrease alpha
            while (SpareElement.GetComponent<Image>().color.a >= minRange)
            {
                c -= new Color(0, 0, 0, 0.1f);
                SpareElement.GetComponent<Image>().color = c;
                yield return wait;
            }
        }
    }

    private IEnumerator DelayRewardEffectParenting(GameObject e)
    {
        yield return new WaitForSeconds(0.2f);
    }
}
