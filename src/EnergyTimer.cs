/*
 * Singleton that gives back one energy point every timeToRestoreEnergy minutes, counted from
 * startFromTime. That time is stored as a string in Progress.Time so the count carries across
 * sessions. ManualUpdate, run on Awake and on resume, adds points earned while the app was away.
 * Update counts down to the next point every frame and publishes the mm:ss text in timer for the
 * HUD. StartTimer restarts the count from now and StopTimer clears the stored time.
 */
using System;
using UnityEngine;

public class EnergyTimer : MonoBehaviour
{
    private TimeSpan totalTimer;
    private TimeSpan currentTimer;

    public static EnergyTimer instance;

    [HideInInspector]
    public bool visible;

    DateTime startFromTime;

    public string timer;
    public void StartTimer()
    {
        visible = true;
        startFromTime = DateTime.Now;
        Progress.Time = startFromTime.ToString();
    }

    public void StopTimer()
    {
        visible = false;
        Progress.Time = "";
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        // A saved start time is loaded only when one exists.
        if (Progress.Time != string.Empty)
        {
            startFromTime = Convert.ToDateTime(Progress.Time);
        }

        ManualUpdate();
    }

    void OnApplicationPause(bool isPause)
    {
        if(!isPause)
        {
            ManualUpdate();
        }
    }

    void ManualUpdate()
    {
        int missingEnergy = GameManager.instance.countOfEnergy - Progress.Energy;
        if(missingEnergy > 0)
        {
            // Checks from the largest number of intervals down, and each elapsed one adds a point
            // and moves the start forward one interval. Example with a 10-minute interval, 3
            // points missing and a start 25 minutes ago: 3 intervals end 5 minutes ahead (no
            // point), 2 end 5 minutes ago (point, start is now 15 minutes ago), 1 ends 5 minutes
            // ago (point). The result is 2 points, with 5 minutes carried toward the next.
            for(int i = missingEnergy; i >= 1; i--)
            {
                var currentTimerTemp = startFromTime.AddMinutes(i * GameManager.instance.timeToRestoreEnergy).Subtract(DateTime.Now);
                if (currentTimerTemp.TotalSeconds <= 0)
                {
                    Progress.Energy += 1;
                    startFromTime = startFromTime.AddMinutes(GameManager.instance.timeToRestoreEnergy);
                    Progress.Time = startFromTime.ToString();
                }
            }
        }
    }

    void Update()
    {
        // timer is copied before currentTimer is recomputed, so it shows the value from the
        // previous frame.
        timer = CurrentTimer;
        if (Progress.Energy < GameManager.instance.countOfEnergy)
        {
            visible = true;
            // Time left until the next point, counted from the current startFromTime.
            currentTimer = startFromTime.AddMinutes(GameManager.instance.timeToRestoreEnergy).Subtract(DateTime.Now);
            if (currentTimer.TotalSeconds <= 0)
            {
                AddOneEnergy();
            }
        }
        else
        {
            visible = false;
            currentTimer = TimeSpan.Zero;
        }
    }

    public double TotalSeconds()
    {
        return currentTimer.TotalSeconds;
    }
    public string CurrentTimer
    {
        get
        {
            // Only the Minutes and Seconds parts of the span are formatted, each as two digits.
            return string.Format("{0:D2}:{1:D2}", currentTimer.Minutes, currentTimer.Seconds);
        }
    }
    void AddOneEnergy()
    {
        Progress.Energy += 1;

        // Below the maximum, the next interval starts from now, not from the end of the previous
        // interval.
        if (Progress.Energy != GameManager.instance.countOfEnergy)
        {
            StopTimer();
            StartTimer();
        }
        else
        {
            StopTimer();
        }
    }
}
