using UnityEngine;

public class TapTileClickController : MonoBehaviour
{
    private bool TapTileBool, FillColorBool;
    private string tagRef;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// A tapped tile only hides itself.
    /// </summary>
    public void TaskOnTapTileClick()
    {
        this.gameObject.SetActive(false);
    }

}
