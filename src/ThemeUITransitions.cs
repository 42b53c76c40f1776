/*
 * Runs the theme picker. A click on a theme button shrinks the other buttons back to normal size
 * and grows the chosen one to about 1.1 scale. After waitTime seconds it shows the chosen button's
 * green background. A busy flag ignores new clicks until that delay ends, so only one selection
 * animation runs at a time. The preview action uses the stored index and button name to show the
 * matching preview, heading and Play/Back controls, and the back action hides them again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Purchasing;

public class ThemeUITransitions : MonoBehaviour
{
    public Button Preview;
    public Button Play;
    public Button Back;
    public GameObject TopShade;
    public List<Button> ThemeButtons;
    public List<Image> ThemeGreenBGs;
    public List<Image> ThemesPreview;
    public Image ThemeFrontBG;
    public Image ThemeBackBG;

    public int themeIndex;

    public float scale;
    public float maxSize;
    public float growFactor;
    public float waitTime;

    public Text ThemePreviewHeading;
    private int initialTheme;

    private string themeName;

    private bool isAnim = false;
    public Image PlayShade;

    public bool themeSelected = false;

    public static ThemeUITransitions Instance;
    private float val = 0.015f;
    // Use this for initialization
    void Start()
    {
        Instance = this;
        // Theme 5 is selected on start, so ThemeButtons, ThemeGreenBGs and ThemesPreview each need
        // at least six entries.
        initialTheme = 5;
        themeIndex = initialTheme;
        OnButtonClicked(themeIndex);
    }

    void Update()
    {


    }


    public void OnButtonClicked(int index)
    {
        // This is set before the busy check, so a click that is ignored during an animation still
        // marks a theme as chosen on the menu.
        MenuPanelTransitions.Instance.themeSelected = true;
        if (isAnim)
            return;
        isAnim = true;

        for (int i = 0; i < ThemeButtons.Count; i++)
        {
            // ThemeGreenBGs is indexed by button position, so it must be at least as long as
            // ThemeButtons.
            ThemeGreenBGs[i].gameObject.SetActive(false);
            if (i != index)
                StartCoroutine(ScaleOut(ThemeButtons[i].gameObject));
        }

        StartCoroutine(DelayThemeIconCoroutine());
        themeIndex = index;

        StartCoroutine(ScaleIn(ThemeButtons[index].gameObject));

        // The button's GameObject name later becomes the preview heading.
        themeName = ThemeButtons[index].gameObject.name;
        StartCoroutine(DelayButtonZoom(index));
    }

    IEnumerator DelayButtonZoom(int index)

    {
        yield return new WaitForSeconds(waitTime);

        ThemeGreenBGs[index].gameObject.SetActive(true);
        // Clearing the flag only here, after waitTime, is what lets the next click through.
        isAnim = false;


    }



    public void OnPreviewClick()
    {

        ThemePreviewHeading.text = themeName;

        for (int i = 0; i < ThemesPreview.Count; i++)
        {
            ThemesPreview[themeIndex].transform.gameObject.SetActive(false);
        }

        ThemesPreview[themeIndex].transform.gameObject.SetActive(true);

        // OnBackClick hides this same set of objects, plus the chosen preview.
        Play.gameObject.SetActive(true);
        PlayShade.gameObject.SetActive(true);
        ThemeFrontBG.gameObject.SetActive(true);
        ThemeBackBG.gameObject.SetActive(true);
        TopShade.gameObject.SetActive(true);
        Back.gameObject.SetActive(true);
    }


    public void OnBackClick()
    {

        ThemeFrontBG.gameObject.SetActive(false);
        ThemeBackBG.gameObject.SetActive(false);
        PlayShade.gameObject.SetActive(false);
        ThemesPreview[themeIndex].transform.gameObject.SetActive(false);
        Play.gameObject.SetActive(false);
        Back.gameObject.SetActive(false);
        TopShade.gameObject.SetActive(false);
    }

    IEnumerator DelayThemeIconCoroutine()
    {
        yield return new WaitForSeconds(1.5f);
    }


    IEnumerator ScaleIn(GameObject g)
    {
        // Resetting to 1 first means every grow starts from the same size. With val at 0.015 the
        // loop runs seven frames, from 1.0 to 1.105, and stops at the first value not below 1.1.
        g.transform.localScale = new Vector3(1f, 1f, 1f);
        while (g.transform.localScale.x < 1.1f)
        {
            g.transform.localScale = new Vector3(g.transform.localScale.x + val, g.transform.localScale.y + val, g.transform.localScale.z + val);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator ScaleOut(GameObject g)
    {

        // Shrinks by val each frame until the x scale is at or below 1, so a button already at
        // normal size is left untouched.
        while (g.transform.localScale.x > 1f)
        {
            g.transform.localScale = new Vector3(g.transform.localScale.x - val, g.transform.localScale.y - val, g.transform.localScale.z - val);
            yield return new WaitForEndOfFrame();
        }
    }
}
