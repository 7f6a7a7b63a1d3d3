/*
 * Runs one-shot countdowns in Update that call a stored delegate on reaching zero, one on scaled
 * time, which Time.timeScale slows or stops, and one on unscaled time.
 */
using UnityEngine;

public class TimerManager : GenericSingleton<TimerManager>
{
    /// <summary>
    /// Both timers share this one delegate, so starting either timer replaces the callback the
    /// other will call.
    /// </summary>
    public FncDelegate FncTimerDelegate;
    private float timerScaledDelay, timerUnScaledDelay;

    void Update()
    {
        CustomTimer();
    }

    void CustomTimer()
    {
        if(timerScaledDelay > 0f)
        {
            timerScaledDelay -= Time.deltaTime;
            if(timerScaledDelay <= 0f)
            {
                timerScaledDelay = 0f;
                FncTimerDelegate();
            }
        }
        if (timerUnScaledDelay > 0f)
        {
            timerUnScaledDelay -= Time.unscaledDeltaTime;
            if (timerUnScaledDelay <= 0f)
            {
                timerUnScaledDelay = 0f;
                FncTimerDelegate();
            }
        }
    }

    public void FncCustomScaledTimer(FncDelegate fncTimerDelegate, float timerDelay)
    {
        FncTimerDelegate = fncTimerDelegate;
        timerScaledDelay = timerDelay;
    }

    public void FncCustomUnScaledTimer(FncDelegate fncTimerDelegate, float timerDelay)
    {
        FncTimerDelegate = fncTimerDelegate;
        timerUnScaledDelay = timerDelay;
    }

    public delegate void FncDelegate();
}
