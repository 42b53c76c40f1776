/*
 * Holds the UI parts of one song button and sets them from catalogue data. CheckItemStatus shows
 * the play icon for an unlocked song, or the currency icon and price for a locked one, then lights
 * its stars. SongsListController fills isRewardable and RewardVideoCount, and
 * SongClickFunctionality reads and updates them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SongItem : MonoBehaviour
{
    public Image PlayImage,PlayImage1,DiamondImage,CoinImage;
    public Text unlockAmt,continueText;
    public GameObject AlertPopup;
    public List<GameObject> stars;
    public bool isRewardable;
    public int RewardVideoCount;

    public void CheckItemStatus(bool status, string sprite, string itemText, int starCount)
    {
        if (status)
        {
            PlayImage.gameObject.SetActive(true);
            PlayImage1.gameObject.SetActive(false);
            DiamondImage.gameObject.SetActive(false);
            CoinImage.gameObject.SetActive(false);
            unlockAmt.gameObject.SetActive(false);
        }
        else
        {
            // For a locked song whose sprite is neither "Diamond" nor "Coin", every icon is left
            // as it was.
            if (sprite == "Diamond")
            {
                PlayImage1.gameObject.SetActive(true);
                PlayImage.gameObject.SetActive(false);
                DiamondImage.gameObject.SetActive(true);
                CoinImage.gameObject.SetActive(false);
                unlockAmt.gameObject.SetActive(true);
                unlockAmt.text = itemText;
            }
            else if (sprite == "Coin")
            {
                PlayImage1.gameObject.SetActive(true);
                PlayImage.gameObject.SetActive(false);
                DiamondImage.gameObject.SetActive(false);
                CoinImage.gameObject.SetActive(true);
                unlockAmt.gameObject.SetActive(true);
                unlockAmt.text = itemText;
            }
        }
        // Lights the first starCount stars in a yellow tint. A count above stars.Count throws, and
        // stars past the count are not turned off.
        for (int i = 0; i < starCount; i++)
        {
            stars[i].SetActive(true);
            stars[i].GetComponent<Image>().color = new Color(1f, 0.855f, 0f, 1f);
        }
    }
}
