/*
 * Swaps the displayed tile type once per component lifetime. Twenty-five seconds after Start, it
 * picks one of four tile objects at random, each with equal chance, and makes it the only active
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileChanger : MonoBehaviour {

    /// <summary>
    /// Holds Time.time at Start, so the 25-second mark is measured from when this component starts,
    /// not from scene load.
    /// </summary>
    private float startTime;
    public GameObject TapTile;
    public GameObject LongTileSmall;
    public GameObject LongTileMedium;
    public GameObject LongTileLong;
    // Use this for initialization
    void Start () {
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update () {
        // Fires once, on the first frame at or past 25 seconds after Start.
        if ((Time.time - startTime) / 5f >= 5f && (Time.time - Time.deltaTime - startTime) / 5f < 5f)
        {
            // The integer overload excludes the upper bound, so rand is 0 to 3 and exactly one
            // branch runs.
            int rand = Random.Range(0, 4);
            // Each branch sets all four objects, so the result does not depend on which tile was
            // active before.
            if (rand == 0)
            {
                TapTile.gameObject.SetActive(true);
                LongTileSmall.gameObject.SetActive(false);
                LongTileMedium.gameObject.SetActive(false);
                LongTileLong.gameObject.SetActive(false);
            }
            else
            {
                if (rand == 1)
                {
                    TapTile.gameObject.SetActive(false);
                    LongTileSmall.gameObject.SetActive(true);
                    LongTileMedium.gameObject.SetActive(false);
                    LongTileLong.gameObject.SetActive(false);
                }
                else
                {
                    if (rand == 2)
                    {
                        TapTile.gameObject.SetActive(false);
                        LongTileSmall.gameObject.SetActive(false);
                        LongTileMedium.gameObject.SetActive(true);
                        LongTileLong.gameObject.SetActive(false);
                    }
                    else
                    {
                        // This is always true here, since rand can only be 3 once 0, 1 and 2 are
                        // ruled out.
                        if (rand == 3)
                        {
                            TapTile.gameObject.SetActive(false);
                            LongTileSmall.gameObject.SetActive(false);
                            LongTileMedium.gameObject.SetActive(false);
                            LongTileLong.gameObject.SetActive(true);
                        }
                    }

                }

            }
        }
    }
}
