/*
 * Colours rating stars yellow up to the saved rating index and white after it, and saves a new
 * index when a star is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RateUsPopupController : MonoBehaviour
{
    public List<Button> rateUsStars;

    // Start is called before the first frame update
    void Start()
    {
        // RateNo is zero-based, so a saved 2 lights stars 0, 1 and 2. With nothing saved, GetInt
        // gives 0 and only the first star is lit.
        for (int i = 0; i <= PlayerPrefs.GetInt("RateNo"); i++)
        {
            rateUsStars[i].GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
        }

        for (int i = PlayerPrefs.GetInt("RateNo") + 1; i < 4; i++)
        {
            rateUsStars[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnStarClick(int i)
    {
        PlayerPrefs.SetInt("RateNo",i);
        for (int j = 0; j < rateUsStars.Count; j++ )
        {
            // Every star is cleared first so that a lower rating dims the stars that were lit.
            rateUsStars[j].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }


        for (int j = 0; j <= i;j++ )
        {
            rateUsStars[j].GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
        }
    }
}
