/*
 * Handles the exit button: backs out of the theme screen, switches the menu to home, then shows
 * the menu panel instead of the themes panel and hides itself.
 */
using UnityEngine;

public class GameplaytoMenu : MonoBehaviour
{
    public GameObject ThemesPanel;

    public GameObject MenuPanel;

    private void Start()
    {
    }

    public void OnExitClick()
    {
        ThemeUITransitions.Instance.OnBackClick();
        MenuPanelTransitions.Instance.OnHomeClick();
        ThemesPanel.gameObject.SetActive(false);
        MenuPanel.gameObject.SetActive(true);
        base.gameObject.SetActive(false);
    }
}
