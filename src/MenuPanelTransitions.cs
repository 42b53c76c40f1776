using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu: its bar and top shade, the saved balances and level progress, and the timing of the
/// song chosen last, which gameplay reads.
/// </summary>
public class MenuPanelTransitions : MonoBehaviour
{
    public static MenuPanelTransitions Instance;

    /// <summary>
    /// Set by whoever shows the banner, so the next screen knows to hide it.
    /// </summary>
    public static bool isShowingBanner;

    public bool themeSelected;

    public GameObject TopShade;

    /// <summary>
    /// The bar's Home button; its parent is the bar.
    /// </summary>
    public GameObject Home;

    public GameObject HomePanel;

    public GameObject AlbumPanel;

    public GameObject LevelSlider;

    public Text Heart, Coins, Diamond;

    public float fallSpeed, endlessFallSpeed, songDuration;

    public int midMinDuration, midDuration, midMaxDuration;

    public string selectedSong;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Opens on the home panel and shows what the other screens saved: hearts, coins
    /// ("RewardPref"), diamonds and level.
    /// </summary>
    private void Start()
    {
        Heart.text = PlayerPrefs.GetInt("Heart").ToString();
        Coins.text = PlayerPrefs.GetInt("RewardPref").ToString();
        Diamond.text = PlayerPrefs.GetInt("Diamonds").ToString();
        LevelSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("LevelSliderValue");
        OnHomeClick();
    }

    public void OnHomeClick()
    {
        ShowPanel(HomePanel, AlbumPanel);
    }

    public void OnSongsClick()
    {
        ShowPanel(AlbumPanel, HomePanel);
    }

    void ShowPanel(GameObject panel, GameObject hidden)
    {
        Home.transform.parent.gameObject.SetActive(true);
        TopShade.SetActive(true);
        hidden.SetActive(false);
        panel.SetActive(true);
    }
}
