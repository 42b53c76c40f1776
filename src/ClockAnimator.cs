/*
 * Keeps one clock that lasts across scene loads and shows its countdown as minutes and seconds.
 * Start shows 10:00 and then creates the timer. Each Update ticks the timer before redrawing the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClockAnimator : MonoBehaviour
{
    public static ClockAnimator Instance;

    public Text digitalDisplay;
    public ClockTimer timer;

    // Use this for initialization
    void Start()
    {
        Reset();
        timer = new ClockTimer();
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        timer.Update();
        // Format option 0 drops the hours, so 3725 seconds shows as "02:05".
        digitalDisplay.text = ClockTimer.TimeToString(timer.time, 0);
    }

    public void StartTimer(float time)
    {
        timer.Start(time);
    }

    public void Reset()
    {
        digitalDisplay.text = ClockTimer.TimeToString(10 * 60, 0);
    }

    public void AddTimerEventListener(ClockTimer.OnTimerExpiredDelegate callback)
    {
        // The timer is created in Start, so a listener added before then is dropped.
        if (timer == null)
        {
            return;
        }

        // Removing the callback before adding it keeps it attached once when it is registered
        // repeatedly.
        timer.OnTimerExpired -= callback;
        timer.OnTimerExpired += callback;
    }
}
