/*
 * On each enable, sets this object's Image to the BG sprite of the selected theme, or of the
 * default theme when none is selected.
 */
using UnityEngine;

public class ThemeSelectorGameplay : MonoBehaviour
{
    public GameObject TapTile, SlideTileSmall, SlideTileMedium, SlideTileLong;
    private void OnEnable()
    {
        if (MenuPanelTransitions.Instance.themeSelected)
        {
            // The path uses the name of the preview object at themeIndex. Resources.Load returns
            // null if nothing is found there.
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Themes/" + ThemeUITransitions.Instance.ThemesPreview[ThemeUITransitions.Instance.themeIndex].gameObject.name + "/BG");
        }
        else
        {
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Themes/Default Theme Preview/BG");
        }

    }
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


}
