/*
 * On enable, finds the clock, registers for its expiry and starts a ten-minute countdown three
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{

    public ClockAnimator clock;

    void OnEnable()
    {
        clock = FindObjectOfType<ClockAnimator>();
        clock.AddTimerEventListener(OnTimerExpired);
        Invoke("StartTimer", 3);
    }

    void StartTimer()
    {
        clock.StartTimer(10 * 60);
        clock.AddTimerEventListener(OnTimerExpired);
    }

    public void OnTimerExpired()
    {
    }
}
