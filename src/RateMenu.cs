/*
 * Rating prompt that appears on a lengthening delay and tracks whether the player really left to
 * rate. ShowAuto arms a deadline on its first call and checks it on every call. Once the deadline
 * has passed, it pauses time, blocks tapping, shows the prompt and sets a longer deadline. OK
 * opens the rating link and raises goToRateIt, which OnApplicationPause uses to judge the player's
 * return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RateMenu : Menu
{
    public Animator ani;

    private DateTime startTime;
    private bool timerWorks;
    public double minutesBeforeAutoShow = 3;
    private int countOfShows = 1;
    private bool goToRateIt = false;

    public override void Show()
    {
        base.Show();
        Time.timeScale = 0f;
    }

    public void ShowAuto()
    {
        if (!Progress.Rated)
        {
            if (!timerWorks)
                ResetTimer();
            CheckTimer();
        }
    }

    void ResetTimer()
    {
        timerWorks = true;
        // The wait grows with each show: with rateWaitTime of 2, the first deadline is 2 minutes
        // away, and the one set when the prompt appears is 4 minutes after that.
        startTime = DateTime.Now.AddMinutes(FirebaseManager.instance.rateWaitTime * countOfShows);
        countOfShows++;
    }

    void CheckTimer()
    {
        if ((startTime - DateTime.Now).TotalSeconds <= 0)
        {
            Universe.instance.canTap = false;
            Time.timeScale = 0f;
            Show();
            ResetTimer();
        }
        else
            timerWorks = true;
    }

    private void Update()
    {
    }

    public void BT_Close()
    {
        goToRateIt = false;
        AnalyticsManager.Send("Rate Menu CANCEL", new Dictionary<string, object>()
        {
            { "Level", GameManager.instance.currentLevel}
        });
        SoundManager.Click();
        ani.SetInteger("state", 1);
        Time.timeScale = 1f;
        if (Universe.instance != null)
            Universe.instance.canTap = true;
    }

    public void BT_OK()
    {
        LinksManager.RateIt();
        // BT_Close clears goToRateIt, so the flag has to be raised after this call, not before it.
        BT_Close();
        goToRateIt = true;
        AnalyticsManager.Send("Rate Menu OK", new Dictionary<string, object>()
        {
            { "Level", GameManager.instance.currentLevel}
        });
    }

    public void A_Hide()
    {
        base.Hide();
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            if (goToRateIt)
                PlayerPrefs.SetString("rateTime", DateTime.Now.ToString());
            else
                PlayerPrefs.SetString("rateTime", string.Empty);
        }
        else
        {
            if(goToRateIt)
            {
                if (PlayerPrefs.GetString("rateTime") != string.Empty)
                {
                    // Only a return more than ten seconds after leaving counts as rated. A quicker
                    // return clears the flag and leaves Rated unset.
                    if((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("rateTime"))).TotalSeconds > 10)
                    {
                        Progress.Rated = true;
                        AnalyticsManager.Send("Rate Menu OK Rated", new Dictionary<string, object>()
                        {
                            { "Level", GameManager.instance.currentLevel}
                        });
                    }
                }
                goToRateIt = false;
            }
        }
    }
}
