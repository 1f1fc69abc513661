/*
 * Exercises the in-game economy end to end through the Play and Engine test harness: energy,
 * candies, Alarmy boosters, tale unlocks, no-ads and the free-video timers. Most tests put a
 * player into a known state with Away, which saves progress to a temporary preferences file and
 * restarts the game from it, so startup code reads the stored energy, candies and close time as it
 * would after a real absence. Store purchases come back declined unless a test sets
 * UnityPurchasing.pays. Results are read from menu labels, button states, Progress values and the
 * log captured by Play.Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
    static EnergyMenu EnergyMenu { get { return (EnergyMenu)Play.Menus.energyMenu; } }
    static ShopMenu Shop { get { return (ShopMenu)Play.Menus.shopMenu; } }
    static bool Enabled(GameObject button) { return button.GetComponent<Button>().interactable; }
    /// <summary>
    /// Formats a moment the given number of minutes in the past as text, the form in which
    /// Progress.Time and Time0 to Time2 are stored; MinutesSince parses such a string back into
    /// elapsed minutes.
    /// </summary>
    static string Ago(double minutes) { return DateTime.Now.AddMinutes(-minutes).ToString(); }
    static double MinutesSince(string time) { return (DateTime.Now - Convert.ToDateTime(time)).TotalMinutes; }
    /// <summary>In a level, the energy-over menu comes up as the level's own coroutine shows it.</summary>
    static void Over() { Universe.instance.StartCoroutine("c_ShowEnergyMenu", 0f); Play.Do("wait 0.1"); }

    /// <summary>A player who closed the game `minutes` ago with this energy and these candies (at most 300), then starts it again.</summary>
    static void Away(double minutes, int energy, int coins = 0, Action more = null)
    {
        // Both starts use the same file, so the second start reads what the first one saved; the
        // file is deleted after the second start.
        string file = Path.GetTempFileName();
        Play.Start(file);
        Play.Do("call GDPRMenu BT_Ok");
        (Progress.Energy, Progress.Coins, Progress.Time) = (energy, coins, Ago(minutes));
        more?.Invoke();
        // Writes the values to the file before the restart reads it.
        PlayerPrefs.Save();
        Play.Start(file);
        File.Delete(file);
    }

    [Fact]
    public void EveryBuyButtonGoesToTheStoreAndAnUnpaidPurchaseChangesNothing()
    {
        Play.Menu();
        Progress.Ads = 0;
        Progress.SaveLevel(1, 9, true, new List<int> { 0, 0, 0 }, 0, 0);
        // One run goes through the stage menu's four tale unlocks and its shop button, then into
        // level 1 of stage 1, wins it by touching the monster and opens the win menu's shop.
        string log = Play.Log(() => Play.Do("call MainMenu BT_Play", "call StageMenu BT_UnlockTale 2", "call StageMenu BT_UnlockTale 3",
            "call StageMenu BT_UnlockTale 4", "call StageMenu BT_UnlockTale 5", "call StageMenu BT_Shop",
            "tap Stage1", "call Levels1Menu BT_Shop", "tap 1", "touch Monster", "call WinMenu BT_Shop"));

        // Each tale unlock sends its own store id, and the default store declines all four.
        foreach (var id in new[] { "World2", "World3", "World4", "World5" })
            Assert.Contains("Billing: purchase " + id + "\nPurchase of " + id + " failed: PaymentDeclined", log);
        // The three BT_Shop taps each lead to one declined no-ads purchase; splitting on the text
        // gives one more piece than there are matches.
        Assert.Equal(3, log.Split("Purchase of noads failed").Length - 1);
        // Declined payments leave every tale locked, Ads at 0 and candies at the 10 the run ends
        // with.
        Assert.False(Progress.GetTale(2) || Progress.GetTale(3) || Progress.GetTale(4) || Progress.GetTale(5));
        Assert.Equal(0, Progress.Ads);
        Assert.Equal(10, Progress.Coins);
        Play.NoErrors();
    }

    [Fact]
    public void APayingStoreGrantsCandyPacksNoAdsAndTales()
    {
        // Leaves no-ads unbought, so the stage menu's no-ads button starts out visible.
        Away(5, 4, 0, () => Progress.Ads = 0);
        Play.Do("call MainMenu BT_Play");
        // From here the store approves every id.
        UnityPurchasing.pays = id => true;
        // With 0 candies the energy refill opens the shop, where packs of 500 and 2000 give the
        // 2500 checked below.
        Play.Do("call StageMenu BT_UnlockTale 3", "call StageMenu BT_Shop", "call HUDMenu BT_AddEnergy", "call EnergyMenu BT_Buy energy_buy",
            "call ShopMenu BT_Buy pack_1", "call ShopMenu BT_Buy pack_2");

        Assert.True(Progress.GetTale(3));
        Assert.False(Progress.GetTale(2));
        // stages is zero-based: index 2 is tale 3, which is now enabled and has no lock.
        Assert.True(Enabled(Play.StageMenu.stages[2]));
        Assert.False(Play.StageMenu.stages[2].GetComponent<Stage>().locker.activeSelf);
        Assert.Equal(1, Progress.Ads);
        Assert.False(Play.StageMenu.buttoNoAds.activeSelf);
        Assert.Equal(2500, Progress.Coins);
        Play.NoErrors();
    }

    [Fact]
    public void ShopShowsItsPacksAndAdsStateSendsEachBuyToTheStoreWithItsEventAndTimesItsFreeCandies()
    {
        Away(5, 4, 0, () => Progress.Ads = 0);
        // With 0 candies the 100-candy refill sends the player to the shop, which is how the shop
        // gets opened here.
        Play.Do("call MainMenu BT_Play", "call HUDMenu BT_AddEnergy", "call EnergyMenu BT_Buy energy_buy");
        Assert.True(Shop.onScene);
        // Bt3 carries the no-ads price and Bt4 the free 50-candy offer.
        Assert.Equal(new[] { "The pack of 500 candies.", "$0.99", "500", "The pack of 2000 candies.", "$2.99", "2000", "$0.99", "Free", "50" },
            new[] { Shop.Value1_Description_text, Shop.Bt1_text, Shop.countValue_1_text, Shop.Value2_Description_text, Shop.Bt2_text,
                Shop.countValue_2_text, Shop.Bt3_text, Shop.Bt4_text, Shop.countValue_3_text }.Select(t => t.text));
        Assert.True(Enabled(Shop.buttonAds));
        Assert.True(Enabled(Shop.freeCoins));

        // Each paid buy logs the store call, then its decline, then its own analytics event with
        // the current stage and level, which are 0 and 0 outside a level.
        string log = Play.Log(() => Play.Do("call ShopMenu BT_Buy pack_1", "call ShopMenu BT_Buy pack_2", "call ShopMenu BT_Buy no_ads", "call ShopMenu BT_Buy pack_free"));
        Assert.Contains("Billing: purchase 500\nPurchase of 500 failed: PaymentDeclined\nAnalytics: shopMenu_buyPack1 {stage=0, level=0}", log);
        Assert.Contains("Billing: purchase 2000\nPurchase of 2000 failed: PaymentDeclined\nAnalytics: shopMenu_buyPack2", log);
        Assert.Contains("Billing: purchase noads\nPurchase of noads failed: PaymentDeclined\nAnalytics: shopMenu_buyAds", log);
        Assert.Contains("Analytics: coins_WatchVideo", log);
        // None of the four buys, the free video included, added candies.
        Assert.Equal(0, Progress.Coins);

        // Once the candies timer starts and a frame passes, the free button shows the countdown
        // and is disabled.
        TimerCoins.instance.SetTimer();
        Engine.Frame();
        Assert.Equal(TimerCoins.instance.CurrentTimer, Shop.Bt4_text.text);
        Assert.False(Enabled(Shop.freeCoins));

        // The no-ads purchase is checked after the shop is closed and opened again through the
        // energy menu; pays is set back to declining afterwards.
        UnityPurchasing.pays = id => true;
        Play.Do("call ShopMenu BT_Buy no_ads", "call ShopMenu BT_Close", "call EnergyMenu BT_Buy energy_buy");
        UnityPurchasing.pays = id => false;
        Assert.Equal("Accured", Shop.Bt3_text.text);
        Assert.False(Enabled(Shop.buttonAds));
        Play.NoErrors();
    }

    [Fact]
    public void EnergyMenuRefillsForCandiesOrSendsToTheShopAndIsDisabledAtFullEnergyAndTheHudShowsIt()
    {
        // Energy 3 of 5 and 50 candies, closed 5 minutes ago.
        Away(5, 3, 50);
        Play.Do("call MainMenu BT_Play");
        var hud = (HUDMenu)Play.Menus.HUDMenu;
        Assert.Equal("3/5", hud.countOfEnergy.text);
        Assert.True(hud.timerOfEnergy.gameObject.activeSelf);
        // With 20-minute intervals, 5 minutes gone leaves 15:00, or 14:59 a moment later, so the
        // pattern accepts 14 or 15.
        Assert.Matches(@"^1[45]:\d\d$", hud.timerOfEnergy.text);

        Play.Do("call HUDMenu BT_AddEnergy");
        Assert.Equal(new[] { "Energy", "Do you want to refill energy?", "100", "Every 20 minutes you'll refill +1 point of energy." },
            new[] { EnergyMenu.Header_text, EnergyMenu.Description_text, EnergyMenu.Bt1_text, EnergyMenu.Description2_text }.Select(t => t.text));
        Assert.True(Enabled(EnergyMenu.paidCoins) && Enabled(EnergyMenu.freeCoins));
        // The refill costs 100 and only 50 candies are held, so the price shows red and the buy
        // below opens the shop instead.
        Assert.Equal(Color.red, EnergyMenu.Bt1_text.color);
        Play.Do("call EnergyMenu BT_Buy energy_buy");
        Assert.True(Shop.onScene);
        Assert.Equal(3, Progress.Energy);

        Play.Do("call ShopMenu BT_Close");
        // After a frame with 150 candies the price turns white; the buy then takes 100, leaving
        // 50, and fills energy to 5.
        Progress.Coins = 150;
        Engine.Frame();
        Assert.Equal(Color.white, EnergyMenu.Bt1_text.color);
        Play.Do("call EnergyMenu BT_Buy energy_buy");
        Assert.Equal(5, Progress.Energy);
        Assert.Equal(50, Progress.Coins);
        // A successful refill closes the menu and shows the add-items pop-up for energy; the HUD
        // timer hides at full energy.
        Assert.False(EnergyMenu.gameObject.activeSelf);
        var added = (AddItemsMenu)Play.Menus.addItemsMenu;
        Assert.True(added.energyIcon.activeSelf && !added.candiesIcon.activeSelf);
        Assert.Equal("Full Energy", added.textIcon.GetComponent<Text>().text);
        Assert.Equal("5/5", hud.countOfEnergy.text);
        Assert.Equal("50", hud.countOfCoins.text);
        Assert.False(hud.timerOfEnergy.gameObject.activeSelf);

        Play.Do("call HUDMenu BT_AddEnergy");
        // At full energy both buttons are disabled and the paid button's image fades to alpha 0.3.
        Assert.Equal("Looks like you have enough energy!", EnergyMenu.Description_text.text);
        Assert.False(Enabled(EnergyMenu.paidCoins) || Enabled(EnergyMenu.freeCoins));
        Assert.Equal(0.3f, EnergyMenu.paidCoinsImage.color.a, 3);

        // Shown later as the energy-over menu, its candies button can be tapped again.
        Play.Do("call EnergyMenu BT_Close", "tap Stage1", "call CartoonMenu BT_Skip");
        Progress.Energy = 0;
        Over();
        Assert.True(Enabled(EnergyMenu.paidCoins));
        Assert.Equal(1f, EnergyMenu.paidCoinsImage.color.a, 3);
        Play.NoErrors();
    }

    [Fact]
    public void EnergyIsOverResumesTheLevelWithEnergyOrAfterARefillAndLeavesItWithout()
    {
        // One energy point and exactly the 100 candies a refill costs, with no time away.
        Away(0, 1, 100);
        Play.Do("call MainMenu BT_Play", "tap Stage1", "call CartoonMenu BT_Skip");
        Over();
        Assert.Equal("Energy is over", EnergyMenu.Header_text.text);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Play.Menus.gameMenu.onScene);
        // With energy left, closing the menu resumes the level.
        Play.Do("call EnergyMenu BT_Close");
        Assert.True(Play.Menus.gameMenu.onScene && Universe.instance.canTap);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(EnergyMenu.gameObject.activeSelf);

        Over();
        // The refill spends all 100 candies, sets energy to 5 and resumes the level as well.
        Play.Do("call EnergyMenu BT_Buy energy_buy");
        Assert.Equal(5, Progress.Energy);
        Assert.Equal(0, Progress.Coins);
        Assert.True(Play.Menus.gameMenu.onScene && Universe.instance.canTap);
        Assert.Equal(1f, Time.timeScale);

        Progress.Energy = 0;
        Over();
        // With 0 energy, closing unloads the level scene and returns to the stage 1 level list.
        Play.Do("call EnergyMenu BT_Close");
        Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Level_1_1").isLoaded);
        Assert.True(Play.Menus.levels1Menu.onScene);
        Assert.False(EnergyMenu.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void EnergyTimerCatchesUpTheIntervalsPassedAwayAndCountsTheRestFromTheLastOne()
    {
        // 45 minutes away covers two full 20-minute intervals, so energy goes from 2 to 4; the
        // stored time moves to the end of the second interval, 5 minutes ago, leaving 15 minutes
        // of the third.
        Away(45, 2);
        Assert.Equal(4, Progress.Energy);
        Assert.InRange(EnergyTimer.instance.TotalSeconds(), 14 * 60, 15 * 60);
        Assert.InRange(MinutesSince(Progress.Time), 5, 5.1);

        // 65 minutes covers three intervals, so 2 + 3 = 5, which is full, and the timer hides.
        Away(65, 2);
        Assert.Equal(5, Progress.Energy);
        Assert.False(EnergyTimer.instance.visible);
    }

    [Fact]
    public void EnergyTimerAddsOneWhenAnIntervalEndsAndStartsTheNextFromThen()
    {
        // The game was closed 5 seconds before the first interval ends.
        Away(20 - 5.0 / 60, 3);
        Assert.Equal(3, Progress.Energy);
        // Real time has to pass because the stored time is compared with the clock; the extra half
        // second and the wait let an update run.
        System.Threading.Thread.Sleep(5500);
        Play.Do("wait 0.1");
        // The new point restarts the interval at the current moment, so about 20 minutes remain.
        Assert.Equal(4, Progress.Energy);
        Assert.InRange(MinutesSince(Progress.Time), 0, 0.05);
        Assert.InRange(EnergyTimer.instance.TotalSeconds(), 20 * 60 - 3, 20 * 60);
    }

    [Fact]
    public void BoostersMenuSellsPacksForCandiesOrSendsToTheShopAndClosingResumesTheLevel()
    {
        Play.Level();
        Progress.Coins = 150;
        var menu = (BoostersMenu)Play.Menus.boostersMenu;
        menu.Show();
        Engine.Frame();
        // The prices of 100 and 250 are set against 150 candies: the first is affordable and shows
        // white, the second shows red, and the menu pauses time.
        Assert.Equal(new[] { "Get 3 Alarmy clocks", "100", "Get 10 Alarmy clocks", "250" },
            new[] { menu.Value1_Description_text, menu.Bt1_text, menu.Value2_Description_text, menu.Bt2_text }.Select(t => t.text));
        Assert.Equal(Color.white, menu.Bt1_text.color);
        Assert.Equal(Color.red, menu.Bt2_text.color);
        Assert.Equal(0f, Time.timeScale);

        // The 250-candy pack is unaffordable, so the buy opens the shop and Alarmy stays at 3.
        Play.Do("call BoostersMenu BT_Buy alarmy_buy_2");
        Assert.True(Shop.onScene);
        Assert.Equal(3, Progress.Alarmy);
        // The 100-candy pack adds 3 (from 3 to 6), leaves 50 candies, closes the menu and resumes
        // play.
        Play.Do("call ShopMenu BT_Close", "call BoostersMenu BT_Buy alarmy_buy_1");
        Assert.Equal(6, Progress.Alarmy);
        Assert.Equal(50, Progress.Coins);
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Menus.gameMenu.onScene && Universe.instance.canTap);

        // The level's own coroutine brings up the unlock notice within 0.6 s and blocks taps until
        // Ok, which marks Alarmy as available.
        Universe.instance.StartCoroutine("c_ShowAlarmy");
        Play.Do("wait 0.6");
        var unlocked = (NewBoosterMenu)Play.Menus.newBoostersMenu;
        Assert.True(unlocked.onScene);
        Assert.Equal("Booster is unlocked!", unlocked.Header_text.text);
        Assert.False(Universe.instance.canTap);
        Play.Do("call NewBoosterMenu BT_Ok");
        Assert.True(Progress.IsAlarmyAvailable);
        Assert.True(Universe.instance.canTap);
        Assert.False(unlocked.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void UnlockTaleMenuNamesEachTaleAndOpensItForCandiesOrSendsToTheShop()
    {
        Play.Menu();
        Play.Do("call MainMenu BT_Play");
        var menu = (UnlockTaleMenu)Play.Menus.unblockTaleMenu;
        var names = new[] { "Junior Revenge", "Junior Returns", "One more Junior", "Challenge" };
        for (int tale = 2; tale <= 5; tale++)
        {
            // Tale t maps to enum value t - 1, and its star requirement is (t - 1) * 30: 30 for
            // tale 2, up to 120 for tale 5.
            menu.typeOfMenu = (UnlockTaleMenu.Type)(tale - 1);
            menu.Show();
            Assert.Equal("Unlock the tale \"" + names[tale - 2] + "\"", menu.Value1_Description_text.text);
            Assert.StartsWith("You should collect " + (tale - 1) * 30 + " stars", menu.Description_text.text);
        }
        // The loop ends on tale 5, so the buys below act on tale 5 at 300 candies.
        Assert.Equal("300", menu.Bt1_text.text);

        // One candy short of 300, the buy sends the player to the shop and takes nothing.
        Progress.Coins = 299;
        Play.Do("call UnlockTaleMenu BT_Buy tale_buy");
        Assert.True(Shop.onScene);
        Assert.False(Progress.GetTale(5));
        Assert.Equal(299, Progress.Coins);

        Play.Do("call ShopMenu BT_Close");
        Progress.Coins = 300;
        Play.Do("call UnlockTaleMenu BT_Buy tale_buy");
        Assert.True(Progress.GetTale(5));
        Assert.Equal(0, Progress.Coins);
        Assert.False(menu.gameObject.activeSelf);
        // stages[4] is tale 5.
        Assert.True(Enabled(Play.StageMenu.stages[4]));
        Assert.False(Play.StageMenu.stages[4].GetComponent<Stage>().locker.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void RemoveAdsMenuOffersTheBuyAndATimedVideoWithTheirEvents()
    {
        Play.Menu();
        Progress.Ads = 0;
        // Opens tale 2 so that its first level can be won and the win menu used.
        Progress.SetTale(2);
        Play.Do("call MainMenu BT_Play", "tap Stage2", "call CartoonMenu BT_Skip", "touch Monster");
        var menu = (RemoveAdsMenu)Play.Menus.removeAdsMenu;
        string log = Play.Log(() => Play.Do("call WinMenu BT_RemoveAds"));
        // Events carry the stage and level being played, here 2 and 1.
        Assert.Contains("Analytics: buttonAds_Clicked {stage=2, level=1}", log);
        Assert.Equal("Watch Video to keep ads for 30 minutes", menu.Value2_Description_text.text);
        Assert.Equal("$0.99", menu.Bt1_text.text);
        Assert.Equal("Free", menu.Bt2_text.text);
        Assert.True(Enabled(menu.freeCoins));

        // The paid buy logs its decline before its event; the free video logs only its event.
        log = Play.Log(() => Play.Do("call RemoveAdsMenu BT_Buy no_ads", "call RemoveAdsMenu BT_Buy pack_free"));
        Assert.Contains("Billing: purchase noads\nPurchase of noads failed: PaymentDeclined\nAnalytics: buttonAds_Buy {stage=2, level=1}", log);
        Assert.Contains("Analytics: buttonAds_WatchVideo {stage=2, level=1}", log);

        // The video-trick timer's text appears on the free button after a frame, and the button
        // stays disabled while the timer runs.
        TimerVideoTrick.instance.SetTimer();
        Engine.Frame();
        Assert.Equal(TimerVideoTrick.instance.CurrentTimer, menu.Bt2_text.text);
        // The leading 00: is the hour field, so the wait is under an hour.
        Assert.StartsWith("00:", menu.Bt2_text.text);
        Assert.False(Enabled(menu.freeCoins));
        Play.NoErrors();
    }

    [Fact]
    public void FreeVideoTimersResumeFromTheirStoredTimesCountDownAndStopAtZero()
    {
        // Time0, Time1 and Time2 are stored 59.5, 10 and 30.1 minutes back before the restart.
        Away(0, 5, 0, () => (Progress.Time0, Progress.Time1, Progress.Time2) = (Ago(59.5), Ago(10), Ago(30.1)));
        Engine.Frame();
        Assert.True(TimerCoins.instance.isEnable);
        // The pattern fits a one-hour wait: with 59.5 minutes gone, about 30 seconds remain, which
        // reads as 00:00:29 or 00:00:30.
        Assert.Matches("^00:00:[23][0-9]$", TimerCoins.instance.CurrentTimer);
        Assert.True(TimerVideoTrick.instance.isEnable);
        // Ten minutes into Time1's wait leaves about 20 minutes: 00:20:00 or just under.
        Assert.Matches("^00:(19:5[0-9]|20:00)$", TimerVideoTrick.instance.CurrentTimer);
        // Time2's wait has run out, so the timer is off, its stored time is cleared and its text
        // reads zero.
        Assert.False(TimerVideo.instance.isEnable);
        Assert.Equal("", Progress.Time2);
        Assert.Equal("00:00:00", TimerVideo.instance.CurrentTimer);

        Play.Do("call MainMenu BT_Play", "call HUDMenu BT_AddEnergy");
        // The energy menu's free button reads Free while Time0 is still set.
        Assert.Equal("Free", EnergyMenu.Bt2_text.text);
        Assert.NotEqual("", Progress.Time0);
    }
}
