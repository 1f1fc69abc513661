/*
 * Shop dialog selling two candy packs and ad removal, plus a free candy pack for watching a video.
 * Show fills every text from the pack sizes on GameManager and sets the ad-removal button from
 * Progress.Ads. Each frame, Update shows the free-candy countdown and keeps that button locked
 * while TimerCoins runs. BT_Buy maps button values to store product ids and logs each choice with
 * the stage and level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopMenu : Menu
{
    public Animator ani;
    public Text Header_text;
    public Text Value1_Description_text;
    public Text Value2_Description_text;
    public Text Value3_Description_text;
    public Text Value4_Description_text;
    public Text Bt1_text;
    public Text Bt2_text;
    public Text Bt3_text;
    public Text Bt4_text;
    public GameObject buttonAds;
    public GameObject freeCoins;
    public Text countValue_1_text;
    public Text countValue_2_text;
    public Text countValue_3_text;


    public override void Show()
    {
        base.Show();
        ManualUpdate();
    }

    public void UpdateIAPButtons()
    {

    }

    public void ManualUpdate()
    {
        Header_text.text = "Shop";
        Value1_Description_text.text = "The pack of " + GameManager.instance.packOfCoins1 + " candies.";
        Value2_Description_text.text = "The pack of " + GameManager.instance.packOfCoins2 + " candies.";
        Value3_Description_text.text = "Remove intersitial Ads in the game.";
        Value4_Description_text.text = "Watch video Ad to get free candies";
        countValue_1_text.text = GameManager.instance.packOfCoins1.ToString();
        countValue_2_text.text = GameManager.instance.packOfCoins2.ToString();
        countValue_3_text.text = GameManager.instance.packOfFreeCoins.ToString();
        Bt1_text.text = "$0.99";
        Bt2_text.text = "$2.99";
        // When Progress.Ads equals 1, the ad-removal button is locked and shows the text below.
        // Any other value, including 0, re-enables it at the listed price.
        if (Progress.Ads == 1)
        {
            buttonAds.GetComponent<Button>().interactable = false;
            Bt3_text.text = "Accured";
        }
        else
        {
            buttonAds.GetComponent<Button>().interactable = true;
            Bt3_text.text = "$0.99";
        }
    }

    /// <summary>
    /// TimerCoins is polled every frame rather than through events, so the free button's label and
    /// state follow the countdown as soon as it starts or ends.
    /// </summary>
    void Update()
    {
        if (TimerCoins.instance.isEnable)
        {
            Bt4_text.text = TimerCoins.instance.CurrentTimer;
            freeCoins.GetComponent<Button>().interactable = false;
        }
        else
        {
            freeCoins.GetComponent<Button>().interactable = true;
            Bt4_text.text = "Free";
        }
    }

    public void BT_Sound()
    {
        GameManager.instance.SoundClick();
    }

    /// <summary>
    /// Each recognised value sends at most one purchase request and one analytics event. The
    /// strings "500" and "2000" are passed to the store as product ids, and "pack_free" is only
    /// logged here.
    /// </summary>
    public void BT_Buy(string value)
    {
        if (value == "pack_1")
        {
            StoreManager.instance.Buy("500");
            AnalyticsManager.Send("shopMenu_buyPack1", new Dictionary<string, object>()
            {
                {"stage", GameManager.instance.currentStage },
                {"level", GameManager.instance.currentLevel }
            });
        }
        if (value == "pack_2")
        {
            StoreManager.instance.Buy("2000");
            AnalyticsManager.Send("shopMenu_buyPack2", new Dictionary<string, object>()
            {
                {"stage", GameManager.instance.currentStage },
                {"level", GameManager.instance.currentLevel }
            });
        }
        if (value == "pack_free")
            AnalyticsManager.Send("coins_WatchVideo", new Dictionary<string, object>()
            {
                {"stage", GameManager.instance.currentStage },
                {"level", GameManager.instance.currentLevel }
            });
        if (value == "no_ads")
        {
            StoreManager.instance.Buy("noads");
            AnalyticsManager.Send("shopMenu_buyAds", new Dictionary<string, object>()
            {
                {"stage", GameManager.instance.currentStage },
                {"level", GameManager.instance.currentLevel }
            });
        }
    }

    /// <summary>
    /// Only starts the hide animation; time scale and tapping are left as they are.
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
