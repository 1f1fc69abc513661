/*
 * Dialog offering to disable interstitial ads, either by purchase or by watching a video. Show
 * fills the fixed texts and logs an analytics event with the current stage and level. Each frame,
 * Update mirrors the video timer on the free button and disables that button while the timer runs.
 * The buy handler starts a store purchase for the paid option and only logs the video option.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsMenu : Menu
{
    public Animator ani;
    public Text Header_text;
    public Text Value1_Description_text;
    public Text Value2_Description_text;
    public Text Bt1_text;
    public Text Bt2_text;
    public GameObject buttonAds;
    public GameObject freeCoins;
    public Text countValue_1_text;
    public Text countValue_2_text;

    public override void Show()
    {
        base.Show();
        ManualUpdate();
        AnalyticsManager.Send("buttonAds_Clicked", new Dictionary<string, object>()
        {
            {"stage", GameManager.instance.currentStage },
            {"level", GameManager.instance.currentLevel }
        });
    }

    public void ManualUpdate()
    {
        Header_text.text = "Disable Ads";
        Value1_Description_text.text = "Disable interstitial Ads forever";
        Value2_Description_text.text = "Watch Video to keep ads for " + GameManager.instance.incraseTimerOfAds + " minutes";
        Bt1_text.text = "$0.99";
        Bt2_text.text = "Free";
    }

    /// <summary>
    /// Polled every frame while the menu is active, so the free button shows the countdown in place
    /// of "Free" and stays locked until TimerVideoTrick reports the timer off.
    /// </summary>
    void Update()
    {
        if (TimerVideoTrick.instance.isEnable)
        {
            Bt2_text.text = TimerVideoTrick.instance.CurrentTimer;
            freeCoins.GetComponent<Button>().interactable = false;
        }
        else
        {
            freeCoins.GetComponent<Button>().interactable = true;
            Bt2_text.text = "Free";
        }
    }

    public void BT_Sound()
    {
        GameManager.instance.SoundClick();
    }

    /// <summary>
    /// "pack_free" only sends an analytics event here, "no_ads" requests the "noads" product and
    /// logs it, and any other value does nothing.
    /// </summary>
    public void BT_Buy(string value)
    {
        if (value == "pack_free")
            AnalyticsManager.Send("buttonAds_WatchVideo", new Dictionary<string, object>()
            {
            {"stage", GameManager.instance.currentStage },
            {"level", GameManager.instance.currentLevel }
            });
        if (value == "no_ads")
        {
            StoreManager.instance.Buy("noads");
            AnalyticsManager.Send("buttonAds_Buy", new Dictionary<string, object>()
            {
            {"stage", GameManager.instance.currentStage },
            {"level", GameManager.instance.currentLevel }
            });
        }
    }

    /// <summary>
    /// Unlike the quit and reset dialogs, closing this one leaves time scale and tapping unchanged.
    /// </summary>
    public void BT_Close()
    {
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
    }

    public void A_Hide()
    {
        base.Hide();
    }
}
