using UnityEngine;
using UnityEngine.UI;
public class NoHeartPopupController : MonoBehaviour
{
    public Text HeartCount;

    private void OnEnable()
    {
        // Runs each time the popup is shown, so it copies the menu's current heart text.
        HeartCount.text = MenuPanelTransitions.Instance.Heart.text;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnButtonClick(int amt)
    {
    }

    public void OnCloseClick()
    {
        // Hides rather than destroys, so OnEnable refreshes the count next time.
        gameObject.SetActive(false);
    }

}
