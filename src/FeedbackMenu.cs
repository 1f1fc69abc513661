/*
 * Prompt asking the player to rate the game. ShowAuto runs only while Progress.Rated is false. Its
 * first call sets a deadline of minutesBeforeAutoShow × countOfShows minutes, and a later call
 * that finds the deadline passed shows the prompt and sets a longer one. Show blocks taps and
 * restores time scale. Each button animates out and re-enables taps. Rated becomes true on
 * BT_Never, or after BT_Ok when the app comes back from the background more than 10 seconds after
 * leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FeedbackMenu : Menu {
    public Animator ani;
    public Text question;

    public double minutesBeforeAutoShow;

    private DateTime startTime;

    private bool timerWorks;

    private bool goToRateIt;
    

    /// <summary>
    /// Rises with each deadline that is set. With minutesBeforeAutoShow at 5, the waits are 5, then
    /// 10, then 15 minutes.
    /// </summary>
    private int countOfShows = 1;
    public override void Show()
    {
        ani.SetInteger("state", 0);
        base.Show();
        ManualUpdate();
        if(Universe.instance != null)
        {
            Universe.instance.canTap = false;
        }
        Time.timeScale = 1;
    }

    public void ShowAuto()
    {
        if (Progress.Rated == false)
        {
            // The first call sets the deadline, and CheckTimer then runs at once. It shows the
            // prompt at once only if minutesBeforeAutoShow is zero or negative.
            if (!timerWorks)
            {
                ResetTimer();
            }
            CheckTimer();
        }
    }

    void ResetTimer()
    {
        timerWorks = true;
        startTime = DateTime.Now.AddMinutes(minutesBeforeAutoShow * countOfShows);
        countOfShows++;
    }

    void CheckTimer()
    {
        // Once the deadline has passed, the prompt is shown and the next, longer deadline is set.
        if ((startTime - DateTime.Now).TotalSeconds <= 0)
        {
            Show();
            ResetTimer();
        }
        else
        {
            timerWorks = true;
        }
    }

    private void ManualUpdate()
    {
        question.text = "Do you like Monsterland?\nCould you please rate it in Store? It will help us to make more quality games!";
    }

    public void BT_Never()
    {
        AnalyticsManager.Send("rateMenu_Never", new System.Collections.Generic.Dictionary<string, object>() { { "stage", GameManager.instance.currentStage } });
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
        if(Universe.instance != null)
        {
            Universe.instance.canTap = true;
        }
        Time.timeScale = 1;
        // Marks the game as rated, so ShowAuto does nothing from now on.
        Progress.Rated = true;
    }

    public void BT_Ok()
    {
        AnalyticsManager.Send("rateMenu_Ok", new System.Collections.Generic.Dictionary<string, object>() { { "stage", GameManager.instance.currentStage }, { "level", GameManager.instance.currentLevel} });
        // Opens an external URL. The flag set next lets OnApplicationPause judge whether the
        // player spent time away.
        Application.OpenURL("market://details?id=com.dalvetix.monsterlandfairytails");
        goToRateIt = true;
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
        if (Universe.instance != null)
        {
            Universe.instance.canTap = true;
        }
        Time.timeScale = 1;
    }

    void OnApplicationPause(bool isPause)
    {
        // On pause the leave time is recorded only after Ok. Otherwise it is cleared, so a later
        // resume cannot count.
        if(isPause)
        {
            if(goToRateIt)
            {
                PlayerPrefs.SetString("rateTime", DateTime.Now.ToString());
            }
            else
            {
                PlayerPrefs.SetString("rateTime", "");
            }
        }
        else
        {
            if(goToRateIt)
            {
                if (PlayerPrefs.GetString("rateTime") != "")
                {
                    // The string was written by DateTime.Now.ToString on pause. For example, an
                    // absence of 4 seconds does not count, and one of 30 seconds sets Rated.
                    if ((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("rateTime"))).TotalSeconds > 10)
                    {
                        Progress.Rated = true;
                    }
                }
                // Cleared after any resume, so only the first return after Ok is judged.
                goToRateIt = false;
            }
        }
    }

    public void BT_Close()
    {
        // Clears the Ok flag so that a pause after cancelling never marks the game as rated.
        goToRateIt = false;
        AnalyticsManager.Send("rateMenu_Cancel", new System.Collections.Generic.Dictionary<string, object>() { { "stage", GameManager.instance.currentStage }, { "level", GameManager.instance.currentLevel } });
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
        if (Universe.instance != null)
        {
            Universe.instance.canTap = true;
        }
        Time.timeScale = 1;
    }

    public void A_Hide()
    {
        base.Hide();
    }
}
