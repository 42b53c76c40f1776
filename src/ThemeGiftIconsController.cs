using UnityEngine;

public class ThemeGiftIconsController : MonoBehaviour
{
    /// <summary>
    /// startTime records when Start ran; calculatedTime is never set here.
    /// </summary>
    float startTime, calculatedTime;
    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
