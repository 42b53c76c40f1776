/*
 * Handles the settings panel's buttons: swapping between the panel and the rate-us popup, opening
 * the store page, starting a purchase or an invite, and showing or hiding the how-to-play panel.
 */
using UnityEngine;

public class SettingsUITransitions : MonoBehaviour
{

    public GameObject RateUsPopUp;
    public GameObject RemoveAds;
    public GameObject RestorePurchase;
    public GameObject TransparentBG;
    public GameObject HowtoPlay;

    string urlLink;
    // Start is called before the first frame update
    void Start()
    {
        urlLink = "https://www.google.com";
    }
    void OnEnable()
    {
        // On every enable, the two purchase entries are hidden and the background's height is set
        // to 255 while its width is kept.
        RemoveAds.gameObject.SetActive(false);
        RestorePurchase.gameObject.SetActive(false);
        TransparentBG.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(TransparentBG.transform.GetComponent<RectTransform>().sizeDelta.x,255);
    }

    public void OnRateUsClick()
    {
        RateUsPopUp.SetActive(true);
        // The settings panel hides itself while the popup is shown, and OnRateUsLaterClick
        // reverses both steps.
        this.gameObject.SetActive(false);
    }

    public void OnRateUsLaterClick()
    {
        RateUsPopUp.SetActive(false);
        this.gameObject.SetActive(true);
    }
    public void OnRateUsNowClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }

    public void PurchaseRemoveAds()
    {
        // Passes product index 0 to Purchaser.instance.
        Purchaser.instance.BuyProduct(0);
    }


    public void OnFBInviteClick()
    {
        FbLoginShare.Instance.FacebookInvite();
    }

    public void OpenHowToPlay()
    {
        HowtoPlay.SetActive(true);
    }
    public void CloseHowToplay()
    {
        HowtoPlay.SetActive(false);
    }
}
