/*
 * Drives a small tile that the player taps and then holds. On enable it resets its flags and
 * particle objects, moves itself down by one or two units depending on the last clone name that
 * ObjectPooler recorded, and skins its child images from Resources folders named after the current
 * theme preview. A tap through TaskOnSlideTileSmallClick plays the next note clip, switches
 * between the two demo music sources and turns on the theme's particles. Once per enable, the tap
 * also records start and end markers and sets FillColorBool. While that flag is set, Update grows
 * the fill image and lifts the head toward the chosen ender each frame, adding score until the
 * head arrives, and a left-button release during the hold swaps the music sources and freezes the
 * animation. Every theme choice is keyed on the name of
 * ThemeUITransitions.Instance.ThemesPreview[themeIndex].
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Advertisements;


public class SlideTileSmallController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it refers to whichever tile ran Start most recently.
    /// </summary>
    public static SlideTileSmallController Instance;
    /// <summary>
    /// True from a tap that starts a hold until the next left-button release.
    /// </summary>
    public bool SlideTileSmallBool;
    /// <summary>
    /// While true, Update advances the fill and the head every frame. The tap sets it, and a
    /// release or OnEnable clears it.
    /// </summary>
    bool FillColorBool;
    public float waitTime;
    public GameObject HeadEnder;
    public GameObject HeadEnderButterfly;
    /// <summary>
    /// The ender the head is moving toward, picked on each tap from HeadEnder or
    /// HeadEnderButterfly. Update compares the head's height against it to detect arrival.
    /// </summary>
    public GameObject selectHeadEnder;
    public GameObject SlideTileTip;
    public GameObject SpareElement, SpareElement2, ButterflyImg, Glitter2;


    /// <summary>
    /// Head position at the tap. Together with endMarker it gives the distance that Update divides
    /// elapsed progress by.
    /// </summary>
    private Vector2 startMarker;
    private Vector2 endMarker;
    private float startTime;
    private float speed;
    public GameObject FillColor, Head;
    public float OriginalFillAmt;

    public GameObject ParticleEffect, ParticleEffect2, ParticleEffect3, ParticleEffect4;
    string tagRef;
    public bool interactableBool;

    public AudioSource tapSound;

    /// <summary>
    /// Scratch vector. Only its y is written, holding the interpolated head height before it is
    /// applied to Head.
    /// </summary>
    public Vector3 headPosition;
    public GameObject HeadStarter;

    public Text scoreDisplayer;

    /// <summary>
    /// Alpha bounds for the SpareElement pulse in GlowAnim.
    /// </summary>
    public float maxRange, minRange;

    /// <summary>
    /// Fallback theme controller, installed by OnEnable when no ThemeUITransitions instance exists.
    /// </summary>
    public ThemeUITransitions instanceTheme;

    void OnEnable()
    {
        // With no theme controller, this tile installs its own, forces index 7 and renames that
        // preview to "Default Theme Preview". Because of the rename, the later name checks in
        // Update and the tap handler take their Default branches.
        if (ThemeUITransitions.Instance == null)
        {
            ThemeUITransitions.Instance = instanceTheme;
            instanceTheme.themeIndex = 7;
            ThemeUITransitions.Instance.ThemesPreview[instanceTheme.themeIndex].gameObject.name = "Default Theme Preview";

        }
        ParticleEffect.SetActive(false);
        ParticleEffect2.SetActive(false);
        ParticleEffect3.SetActive(false);
        ParticleEffect4.SetActive(false);
        interactableBool = true;
        // A hold that reached its end hid the tip (Heart, Default); a reused tile shows it again.
        SlideTileTip.gameObject.SetActive(true);
        // The pooler keeps a list of clone names. The last entry decides how far this tile drops,
        // and the first entry is then removed.
        if (ObjectPooler.Instance != null && ObjectPooler.Instance.Clones.Count != 0)
        {
            // Example: a tile at y 5 moves to y 4 after "Slide Tile Medium(Clone)" and to y 3
            // after "Slide Tile Long(Clone)". Any other name leaves it where it is.
            if (ObjectPooler.Instance.Clones[ObjectPooler.Instance.Clones.Count - 1].Equals("Slide Tile Medium(Clone)"))
            {
                transform.position = new Vector2(transform.position.x, transform.position.y - 1f);
            }
            else if (ObjectPooler.Instance.Clones[ObjectPooler.Instance.Clones.Count - 1].Equals("Slide Tile Long(Clone)"))
            {
                transform.position = new Vector2(transform.position.x, transform.position.y - 2f);
            }
            // Lowers the shared half-way flag that Update raises, so a reused tile starts with it
            // cleared. The list is then consumed from the front while the shift reads from the
            // back.
            GameManagerDemo.Instance.fracBool = false;
            ObjectPooler.Instance.Clones.RemoveAt(0);
        }
        SlideTileSmallBool = false;
        FillColorBool = false;
        // Reached only if the assignment at the top left Instance null. In that case the sprites
        // come from the Default folder instead of a theme folder.
        if (ThemeUITransitions.Instance == null)
        {
            gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + "Default Theme Preview" + "/" + "SlideTileLong");
            transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + "Default Theme Preview" + "/" + "FillAreaSTL");
            SlideTileTip.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + "Default Theme Preview" + "/" + "SlideTileTip");
            SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + "Default Theme Preview" + "/" + "SlideTileGlow");
            SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + "Default Theme Preview" + "/" + "HeadExtra");
        }

        // The theme steps below run in order, and later steps overwrite earlier ones.
        // SpareElement's active state, for example, is set in the else branch below, again by the
        // Ladybug check, and finally by the chain that starts with Ladybug further down.
        if (ThemeUITransitions.Instance != null)
        {
            // Butterfly hides the tip, the fill area and SpareElement2 through zero alpha rather
            // than deactivation, and scales the head up 3.2 times.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                ButterflyImg.SetActive(true);
                transform.GetChild(1).transform.localScale = new Vector3(3.2f, 3.2f, 1);
                SlideTileTip.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "Head");
                transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                SpareElement2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                // Every other theme restores full alpha and a normal head scale that an earlier
                // Butterfly enable of this pooled tile may have changed.
                ButterflyImg.SetActive(false);
                if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview")
                {
                    transform.GetChild(1).transform.localScale = new Vector3(0.955f, 0.97f, 1);
                }
                else
                {
                    transform.GetChild(1).transform.localScale = new Vector3(1, 1, 1);
                }
                transform.GetChild(1).gameObject.SetActive(true);
                SlideTileTip.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                SpareElement.gameObject.SetActive(true);
                SpareElement2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }

            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
            {
                SpareElement.gameObject.SetActive(false);
            }
            else
            {
                SpareElement.gameObject.SetActive(true);
            }
            // Resets the scale first so a reused tile does not keep a previous theme's size,
            // before the Hello Kitty or Unicorn scales are applied.
            SpareElement2.transform.localScale = new Vector3(1, 1, 1);
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                SpareElement.transform.localScale = new Vector3(1, 1, 1);
            }
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SpareElement.transform.localScale = new Vector3(2, 2, 2);
            }

            // Child 2 is an overlay image used only by Rainbow (Cloud sprite) and Hello Kitty
            // (HeadExtra sprite). It is hidden for every other theme.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview" || ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
            {
                transform.GetChild(2).GetComponent<Image>().preserveAspect = true;
            }
            SpareElement2.GetComponent<Image>().preserveAspect = true;
            transform.GetChild(1).GetComponent<Image>().preserveAspect = true;
            SlideTileTip.GetComponent<Image>().preserveAspect = true;
            SpareElement.GetComponent<Image>().preserveAspect = true;
            // Hides the head's first child, which the tap turns back on. The alpha resets undo
            // Unicorn's 0.4 head and 0.3 fill from a previous use.
            Head.transform.GetChild(0).gameObject.SetActive(false);
            Head.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            FillColor.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
            {
                transform.GetChild(2).gameObject.SetActive(true);
                transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "Cloud");
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                transform.GetChild(2).gameObject.SetActive(true);
                transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "HeadExtra");
            }
            else
            {
                transform.GetChild(2).gameObject.SetActive(false);
            }
            // At this point SpareElement2 stays on only for Unicorn, Hello Kitty and Butterfly.
            // Ladybug turns it on again further down.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Unicorn Theme Preview" && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Hello Kitty Theme Preview" && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Butterfly Theme Preview")
            {
                SpareElement2.gameObject.SetActive(false);
            }
            else
            {
                SpareElement2.gameObject.SetActive(true);
            }

            // Sprite paths take the form "Themes/<preview name>/<asset>", for example
            // "Themes/Heart Theme Preview/SlideTileSmall". Butterfly uses a FillArea sprite and
            // the other themes use FillAreaSTS.
            gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "SlideTileSmall");
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "FillArea");
            }
            else
            {
                transform.GetChild(0).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "FillAreaSTS");
            }
            transform.GetChild(1).transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "Head");
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Butterfly Theme Preview")
            {
                // Butterfly keeps whatever tip size it already has. All other themes force the tip
                // to 75 by 100.
                SlideTileTip.GetComponent<RectTransform>().sizeDelta = new Vector2(75f, 100f);
            }
            SlideTileTip.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "SlideTileTip");
            // This chain settles the final state of the two spare images for each theme. Themes it
            // does not list end with both images hidden.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
            {
                SpareElement2.gameObject.SetActive(true);
                SpareElement2.gameObject.transform.localScale = new Vector3(1, 1, 1);
                SpareElement.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "TapTileBase");
                SpareElement2.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SpareElement2.gameObject.SetActive(true);
                // Unicorn starts with the tip hidden, and the tap shows it again.
                SlideTileTip.gameObject.SetActive(false);
                SpareElement2.gameObject.transform.localScale = new Vector3(1, 1, 1);
                SpareElement.gameObject.SetActive(true);
                // SpareElement starts invisible here. Only GlowAnim raises its alpha.
                SpareElement.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "HeadExtra");

            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Hello Kitty Theme Preview")
            {
                SpareElement2.gameObject.SetActive(true);
                SpareElement2.gameObject.transform.localScale = new Vector3(1, 1, 1);
                SpareElement.gameObject.SetActive(true);
                // As with Unicorn, the glow image starts at zero alpha and only GlowAnim raises
                // it.
                SpareElement.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "SlideTileGlow");
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Rainbow Theme Preview")
            {
                SpareElement2.gameObject.transform.localScale = new Vector3(1, 1, 1);
                SpareElement.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "HeadExtra");
                SpareElement.gameObject.SetActive(true);
                SpareElement.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                // Butterfly keeps SpareElement2 but shrinks it to 0.3. It stays transparent from
                // the alpha set earlier in OnEnable.
                SpareElement.SetActive(false);
                SpareElement2.gameObject.SetActive(true);
                SpareElement2.gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
            }
            else
            {
                SpareElement.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                SpareElement2.gameObject.transform.localScale = new Vector3(1, 1, 1);
                SpareElement2.gameObject.SetActive(false);
                SpareElement.gameObject.SetActive(false);
            }
            SpareElement2.GetComponent<Image>().preserveAspect = true;

            // Unicorn's SpareElement2 uses TapTileBase. Ladybug was already set above, and every
            // other theme gets HeadExtra.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "TapTileBase");
            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Ladybug Theme Preview")
            {
                SpareElement2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes" + "/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/" + "HeadExtra");
            }

        }

    }
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;

    }

    // Update is called once per frame
    void Update()
    {
        if (FillColorBool)
        {
            // Progress is elapsed time multiplied by the shared fallSpeed, divided by the
            // start-to-end distance. Example: with fallSpeed 2, 1 second after the tap and markers
            // 4 apart, distCovered is 2 and the fraction is 0.5.
            float distCovered = (Time.time - startTime) * MenuPanelTransitions.Instance.fallSpeed;
            float fractionOfJourney = distCovered / Vector2.Distance(startMarker, endMarker);
            // Mathf.Lerp clamps its third argument to 0..1, so the fill runs from 0.24 to 0.98 and
            // stays at 0.98 once the fraction passes 1. A fraction of 0.5 gives 0.61. Butterfly
            // leaves the fill untouched.
            if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Butterfly Theme Preview")
            {
                FillColor.GetComponent<Image>().fillAmount = Mathf.Lerp(0.24f, 0.98f, fractionOfJourney);
            }
            if (ThemeUITransitions.Instance == null)
            {
                FillColor.GetComponent<Image>().fillAmount = Mathf.Lerp(0.24f, 0.98f, fractionOfJourney);
            }
            // Only Butterfly or the no-theme case raise fracBool, once past the half-way point.
            // OnEnable lowers it again when a pooled tile is reused.
            if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                if (fractionOfJourney > 0.5)
                {
                    GameManagerDemo.Instance.fracBool = true;
                }
            }

            if (ThemeUITransitions.Instance == null)
            {
                if (fractionOfJourney > 0.5)
                {
                    GameManagerDemo.Instance.fracBool = true;
                }
            }
            // Head height is interpolated from HeadStarter, not from startMarker, and is clamped.
            // It reaches the ender's height exactly when the fraction reaches 1, which ends this
            // branch.
            if (Head.transform.position.y < selectHeadEnder.transform.position.y)
            {
                headPosition.y = Mathf.Lerp(HeadStarter.transform.position.y, selectHeadEnder.transform.position.y, fractionOfJourney);
                Head.transform.position = new Vector3(Head.transform.position.x, headPosition.y, Head.transform.position.z);
                // Score grows by 0.3 per frame while the head climbs, so the points depend on the
                // frame count: 30 frames add 9. A rounded copy goes to AppSettings every frame,
                // and the text updates only while pauseScore is false.
                GameManagerDemo.Instance.score += 0.3f;
                AppSettings.CurrentScore = Mathf.RoundToInt(GameManagerDemo.Instance.score);
                if (!GameManagerDemo.Instance.pauseScore)
                {
                    scoreDisplayer.text = Mathf.RoundToInt(GameManagerDemo.Instance.score).ToString();
                }

            }

            // Runs every frame after the head has reached the ender, until the release stops the
            // animation.
            if (Head.transform.position.y >= selectHeadEnder.transform.position.y)
            {
                if (ThemeUITransitions.Instance != null)
                {
                    if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Glitter Theme Preview" && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Unicorn Theme Preview" && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name != "Hello Kitty Theme Preview")
                    {
                        SpareElement2.gameObject.SetActive(false);
                    }
                }
                else
                {
                    SpareElement2.gameObject.SetActive(false);
                }
                if (ThemeUITransitions.Instance != null)
                {
                    if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Heart Theme Preview" || ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Default Theme Preview")
                    {
                        SlideTileTip.gameObject.SetActive(false);
                    }
                }
            }

        }
        // Any left-button release counts as the end of the hold, wherever it happens. The check on
        // SlideTileSmallBool keeps it to the tile that is held.
        if (Input.GetMouseButtonUp(0))
        {
            if (SlideTileSmallBool)
            {
                // A release alternates the music sources. The source selected by audioBool is
                // played, the other source's position is set to match it, and audioBool flips, so
                // the next tap resumes the other source at the same point.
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
                // Unicorn dims the fill to 0.3 alpha on release. OnEnable restores it to full.
                if (ThemeUITransitions.Instance != null && ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
                {
                    FillColor.GetComponent<Image>().color = new Color(1, 1, 1, .3f);

                }
                // Clearing FillColorBool freezes both the fill and the head where they are.
                // Clearing SlideTileSmallBool keeps later releases from repeating the audio
                // swap. OnEnable resets these flags when the tile is reused.
                FillColorBool = false;
                SlideTileSmallBool = false;
            }

        }
        if (this.isActiveAndEnabled == false)
        {
            FillColor.GetComponent<Image>().fillAmount = OriginalFillAmt;
            Head.transform.position = startMarker;
        }
    }
    /// <summary>
    /// Tap handler. The audio, note and particle steps run on every call, but the hold setup at the
    /// end runs only once per enable because it clears interactableBool.
    /// </summary>
    public void TaskOnSlideTileSmallClick()
    {
        // Plays the source selected by audioBool and pauses the other. The release in Update then
        // swaps the two.
        if (GameManagerDemo.Instance.audioBool == true)
        {
            ObjectPooler.Instance.DemoMusic.Play();
            ObjectPooler.Instance.DemoMusic1.Pause();
        }
        else if (GameManagerDemo.Instance.audioBool == false)
        {
            ObjectPooler.Instance.DemoMusic.Pause();
            ObjectPooler.Instance.DemoMusic1.Play();
        }


        // Plays the next note clip and advances the shared index, wrapping to 0 when it reaches
        // noteList.Count. With 3 notes, index 2 plays clip 2 and the index resets to 0.
        ObjectPooler.Instance.Demo.clip = MidiPlayerNew.Instance.noteClip[GameManagerDemo.Instance.noteIdentifier];
        GameManagerDemo.Instance.noteIdentifier = GameManagerDemo.Instance.noteIdentifier + 1;
        ObjectPooler.Instance.Demo.Play();
        if (GameManagerDemo.Instance.noteIdentifier == MidiPlayerNew.Instance.noteList.Count)
        {
            GameManagerDemo.Instance.noteIdentifier = 0;

        }
        ObjectPooler.Instance.nexttapAvailable = true;
        // The first tap of a run sets timeScale to 1.
        if (GameManagerDemo.Instance.firstTileTapped == false)
        {
            if (MidiPlayerNew.isFakeLove)
            {
                Debug.Log("in firstTileTapped");
            }
            GameManagerDemo.Instance.firstTileTapped = true;
            Time.timeScale = 1;
        }
        // Without a theme controller, only ParticleEffect2 is turned on.
        if (ThemeUITransitions.Instance == null)
        {
            ParticleEffect2.SetActive(true);
        }
        // Ladybug and the final else branch use ParticleEffect2, with its two children on or off,
        // at scale 80. Butterfly uses ParticleEffect3, Heart uses ParticleEffect, and Glitter or
        // Default use ParticleEffect4. A release turns all four off.
        if (ThemeUITransitions.Instance != null)
        {
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Ladybug Theme Preview")
            {
                ParticleEffect.SetActive(false);
                ParticleEffect2.SetActive(true);
                ParticleEffect2.transform.GetChild(0).gameObject.SetActive(true);
                ParticleEffect2.transform.GetChild(1).gameObject.SetActive(true);
                ParticleEffect2.transform.localScale = new Vector3(80, 80, 80);

                ParticleEffect3.SetActive(false);
                ParticleEffect4.SetActive(false);

            }
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                ParticleEffect.SetActive(false);
                ParticleEffect3.SetActive(true);
                ParticleEffect2.transform.localScale = new Vector3(23, 23, 80);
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
            else if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Glitter Theme Preview" || ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Default Theme Preview")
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
            // Unicorn shows the tip that OnEnable hid and dims the head to 0.4 alpha.
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Unicorn Theme Preview")
            {
                SlideTileTip.gameObject.SetActive(true);
                Head.GetComponent<Image>().color = new Color(1, 1, 1, .4f);
            }
        }
        Head.transform.GetChild(0).gameObject.SetActive(true);
        if (interactableBool)
        {
            SlideTileSmallBool = true;
            FillColorBool = true;
            // The markers are fixed at the tap. Update divides progress by the distance between
            // them, and Butterfly measures to its own ender.
            startMarker = Head.transform.position;
            if (ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name == "Butterfly Theme Preview")
            {
                selectHeadEnder = HeadEnderButterfly;
                endMarker = HeadEnderButterfly.transform.position;
            }
            else
            {
                endMarker = HeadEnder.transform.position;
                selectHeadEnder = HeadEnder;
            }

            // Update measures elapsed time from this moment, so the fill and the head start from a
            // fraction of 0.
            startTime = Time.time;
            speed = Vector2.Distance(startMarker, endMarker) / waitTime;
            // Blocks a second hold on this tile until OnEnable sets the flag back to true.
            interactableBool = false;
        }

    }

    /// <summary>
    /// Pulses SpareElement's alpha in 0.1 steps every 0.01 seconds for as long as FillColor is not
    /// destroyed. RGB stays at 1, so the pulse replaces any tint with white. Because c starts at
    /// alpha 1, with maxRange 0.8 and minRange 0.2 the rising loop is skipped at first, the alpha
    /// falls to about 0.1 and then rises to about 0.9. Each pass overshoots its bound by one step.
    /// </summary>
    IEnumerator GlowAnim()
    {
        Color c = new Color(1, 1, 1, 1);
        WaitForSeconds wait = new WaitForSeconds(.01f);
        // A Unity object converts to false once it is destroyed, which ends the outer loop. The
        // inner loops themselves do not check this.
        while (FillColor)
        {
            while (SpareElement.GetComponent<Image>().color.a <= maxRange)
            {
                c += new Color(0, 0, 0, .1f);
                SpareElement.GetComponent<Image>().color = c;
                yield return wait;
            }
            while (SpareElement.GetComponent<Image>().color.a >= minRange)
            {
                c -= new Color(0, 0, 0, .1f);
                SpareElement.GetComponent<Image>().color = c;
                yield return wait;
            }

        }
    }


}
