/*
 * Covers the features around play: rate and feedback prompts, the follower award, local
 * achievements, the awards menu, outbound links, analytics logging, counters, screenshots,
 * cross-promotion, the BetterOutline mesh effect, level data, and the inform, processing and
 * add-items pop-ups. Tests drive the game through the Play and Engine harness and check menus,
 * time scale, tap blocking, Progress and PlayerPrefs values, and the lines the game writes to the
 * log captured by Play.Log. ToTheStore simulates store visits, and cross-promotion reads a
 * description and banner that Promo writes to a temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExtrasTests
{
    static RateMenu Rate { get { return (RateMenu)Play.Menus.rateMenu; } }
    static FeedbackMenu Feedback { get { return (FeedbackMenu)Play.Menus.feedbackMenu; } }
    static AwardGUI Award { get { return Play.Menus.awardGUI; } }

    /// <summary>
    /// A tap that opens the store: the phone leaves the game within that frame (the menu is still
    /// hiding) and comes back secondsAway later, as the menu's "rateTime" says.
    /// </summary>
    static string ToTheStore(Menu menu, string button, int secondsAway)
    {
        // The pause is broadcast in the same call, so the tap and the leaving fall in one frame;
        // rateTime is then set secondsAway back, and resuming makes the menu measure the absence
        // from it.
        return Play.Log(() =>
        {
            Engine.Call(menu, button);
            Engine.Broadcast("OnApplicationPause", true);
            PlayerPrefs.SetString("rateTime", DateTime.Now.AddSeconds(-secondsAway).ToString());
            Play.Do("resume");
        });
    }

    /// <summary>A promo description on this machine pointing at a 320x100 PNG banner beside it.</summary>
    static string Promo(bool active, int skipDays)
    {
        // Each call makes its own temporary folder, so several descriptions can exist within one
        // test.
        string dir = Directory.CreateTempSubdirectory().FullName, png = Path.Combine(dir, "banner.png");
        File.WriteAllBytes(png, new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 1, 64, 0, 0, 0, 100 });
        // The JSON holds one promo entry, snoring, whose active flag and skip days come from the
        // arguments and whose image is the banner's file address.
        File.WriteAllText(Path.Combine(dir, "promo.json"), "{\"CrossPromo\":{\"snoring\":{\"active_android\":" + (active ? "true" : "false")
            + ",\"skip_days_android\":" + skipDays + ",\"link_android\":\"market://details?id=com.samplestudio.snoring\",\"image_android\":\""
            + new Uri(png).AbsoluteUri + "\"}}}");
        // Returns the description's file address, ready for urlPromo.
        return new Uri(Path.Combine(dir, "promo.json")).AbsoluteUri;
    }

    [Fact]
    public void RateMenuStopsTimeAndOkOpensTheStorePageAndCloses()
    {
        Play.Menu();
        var main = (MainMenu)Play.Menus.mainMenu;
        // Opening the rate menu from the main menu pauses time.
        Play.Run(main.BT_RateMe);
        Assert.True(Rate.onScene);
        Assert.Equal(0f, Time.timeScale);

        // OK opens the store page and logs its event, then closes the menu and restores time.
        string log = Play.Log(() => Play.Do("call RateMenu BT_OK"));
        Assert.Contains("OpenURL: market://details?id=com.samplestudio.junior", log);
        Assert.Contains("Analytics: Rate Menu OK {", log);
        Assert.False(Rate.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Play.Run(main.BT_RateMe);
        // Close logs only the cancel event, opens nothing and leaves Rated false.
        log = Play.Log(() => Play.Do("call RateMenu BT_Close"));
        Assert.DoesNotContain("OpenURL", log);
        Assert.Contains("Analytics: Rate Menu CANCEL {", log);
        Assert.DoesNotContain("Rate Menu OK", log);
        Assert.False(Rate.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Progress.Rated);
        Play.NoErrors();
    }

    [Fact]
    public void RateMenuShowsByItselfOnceItsWaitHasPassedUnlessRatedAndAStoreVisitOverTenSecondsRates()
    {
        Play.Level();
        // With no wait, ShowAuto depends only on Rated.
        FirebaseManager.instance.rateWaitTime = 0;
        Progress.Rated = true;
        Rate.ShowAuto();
        Assert.False(Rate.onScene);

        Progress.Rated = false;
        Rate.ShowAuto();
        Assert.True(Rate.onScene);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Universe.instance.canTap);
        Play.Do("call RateMenu BT_Close");
        Assert.True(Universe.instance.canTap);

        // The wait of 0 minutes has passed; the next is 1 minute times the third show away.
        FirebaseManager.instance.rateWaitTime = 1;
        Rate.ShowAuto();
        Assert.True(Rate.onScene);
        Play.Do("call RateMenu BT_Close");
        // A minute has not passed since the last show, so nothing appears.
        Rate.ShowAuto();
        Assert.False(Rate.onScene);

        Rate.Show();
        // A 3-second visit does not count as rating; an 11-second one sets Rated and logs the
        // rated event with the level.
        ToTheStore(Rate, "BT_OK", 3);
        Assert.False(Progress.Rated);
        Rate.Show();
        string log = ToTheStore(Rate, "BT_OK", 11);
        Assert.True(Progress.Rated);
        Assert.Contains("Analytics: Rate Menu OK Rated {Level=1}", log);
        Play.NoErrors();
    }

    [Fact]
    public void FeedbackMenuAsksItsQuestionAndOkNeverAndCloseSendTheirAnalytics()
    {
        Play.Level();
        // No wait, so the first ShowAuto shows the menu at once.
        Feedback.minutesBeforeAutoShow = 0;
        Feedback.ShowAuto();
        Assert.True(Feedback.onScene);
        Assert.StartsWith("Do you like Monsterland?\nCould you please rate it in Store?", Feedback.question.text);
        Assert.False(Universe.instance.canTap);

        // Close's cancel event is checked in its Flurry line.
        string log = Play.Log(() => Play.Do("call FeedbackMenu BT_Close"));
        Assert.Contains("Flurry: rateMenu_Cancel {stage=1, level=1}", log);
        Assert.False(Feedback.gameObject.activeSelf);
        Assert.True(Universe.instance.canTap);

        Feedback.ShowAuto();
        // OK logs its event and opens the store, but without the leave-and-return of a store visit
        // Rated stays false.
        log = Play.Log(() => Play.Do("call FeedbackMenu BT_Ok"));
        Assert.Contains("Analytics: rateMenu_Ok {stage=1, level=1}", log);
        Assert.Contains("OpenURL: market://details?id=com.dalvetix.monsterlandfairytails", log);
        Assert.False(Feedback.gameObject.activeSelf);
        Assert.False(Progress.Rated);

        Feedback.ShowAuto();
        // Never logs its event with the stage only and sets Rated, after which ShowAuto shows
        // nothing.
        log = Play.Log(() => Play.Do("call FeedbackMenu BT_Never"));
        Assert.Contains("Analytics: rateMenu_Never {stage=1}", log);
        Assert.True(Progress.Rated);
        Feedback.ShowAuto();
        Assert.False(Feedback.onScene);
        Play.NoErrors();
    }

    [Fact]
    public void FeedbackMenuWaitsLongerEachTimeAndAStoreVisitOverTenSecondsRates()
    {
        Play.Level();
        Feedback.minutesBeforeAutoShow = 0.015; // 0.9 s, then 1.8 s
        // Called at once the wait has not passed; 1 s later it has, since 1 s exceeds 0.9 s.
        Feedback.ShowAuto();
        Assert.False(Feedback.onScene);
        Thread.Sleep(1000);
        Feedback.ShowAuto();
        Assert.True(Feedback.onScene);
        Play.Do("call FeedbackMenu BT_Close");
        // After the close the wait doubles to 1.8 s: 1 s is too early, and 1.9 s in total is
        // enough.
        Thread.Sleep(1000);
        Feedback.ShowAuto();
        Assert.False(Feedback.onScene);
        Thread.Sleep(900);
        Feedback.ShowAuto();
        Assert.True(Feedback.onScene);

        // Store visits count as rating only when they last over ten seconds.
        ToTheStore(Feedback, "BT_Ok", 3);
        Assert.False(Progress.Rated);
        Feedback.Show();
        ToTheStore(Feedback, "BT_Ok", 11);
        Assert.True(Progress.Rated);
        Play.NoErrors();
    }

    [Fact]
    public void TheFacebookButtonOpensItsPageAndTwoSecondsLaterShowsTheFollowerAward()
    {
        Play.Menu();
        string log = Play.Log(() => Engine.Call(Play.Menus.mainMenu, "BT_FacebookLogin"));
        Assert.Contains("OpenURL: https://facebook.com/samplestudio", log);
        // The award appears two seconds after the tap: it is not there at 1.9 s but is there by
        // 2.1 s.
        Engine.RunFor(1.9f);
        Assert.False(Award.gameObject.activeSelf);
        Engine.RunFor(0.2f);

        // The Follower achievement opens, and the award shows the localised header along with the
        // achievement's name and sprite.
        Assert.True(SocialManager.instance.getAchievementByName("Follower").isOpen);
        Assert.True(Award.gameObject.activeSelf);
        Assert.Equal(LocalisationManager.GetValue("got_award"), Award.header.text);
        Assert.Equal("Follower", Award.awardName.text);
        Assert.Equal("Follower", Award.awardImage.sprite.name);
        // The award hides again within 3 seconds.
        Play.Do("wait 3");
        Assert.False(Award.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void LocalAchievementsCountStepsOpenOnceShowLocalisedNamesAndStayOpenOnTheNextStart()
    {
        // One preferences file serves both starts, so the second start reads the saved
        // achievements.
        string file = Path.GetTempFileName();
        Play.Start(file);
        var social = SocialManager.instance;
        // pop2 counts each report in PlayerPrefs and stays closed after two.
        social.ReportAchievemnt("pop2");
        social.ReportAchievemnt("pop2");
        Assert.Equal(2, PlayerPrefs.GetInt("pop2"));
        Assert.False(social.getAchievementByName("pop2").isOpen);
        Assert.False(Award.gameObject.activeSelf);

        // With localisation on, the award's name is the localised value of the achievement's
        // localised_Name key.
        social.isLocalised = true;
        social.getAchievementByName("MadHat").localised_Name = "play";
        social.ReportAchievemnt("MadHat");
        Assert.Equal(LocalisationManager.GetValue("play"), Award.awardName.text);
        Assert.Equal("MadHat", Award.awardImage.sprite.name);
        // An open achievement is not counted again, so MadHat stays at 1.
        social.ReportAchievemnt("MadHat");
        Assert.Equal(1, PlayerPrefs.GetInt("MadHat"));
        PlayerPrefs.Save();

        Play.Start(file);
        Assert.True(SocialManager.instance.getAchievementByName("MadHat").isOpen);
        Assert.False(SocialManager.instance.getAchievementByName("pop2").isOpen);
        Play.NoErrors();
    }

    [Fact]
    public void AwardsMenuOpensAndClosesAndLeaderboardAndSignInGoToTheSocialService()
    {
        Play.Menu();
        // Opening the awards menu clears the newItem flag.
        PlayerPrefs.SetInt("newItem", 1);
        Play.Do("call MainMenu BT_Awards");
        Assert.True(Play.Menus.awardsMenu.onScene);
        Assert.Equal(0, PlayerPrefs.GetInt("newItem"));
        Play.Do("call AwardsMenu BT_Close");
        Assert.False(Play.Menus.awardsMenu.gameObject.activeSelf);

        string log = Play.Log(() => Play.Do("call MainMenu BT_Liderboard"));
        Assert.Contains("Social: ShowLeaderboardUI", log);
        // Showing achievements and signing in each fail sign-in once, which gives two failures,
        // and the achievements UI never appears.
        log = Play.Log(() => { SocialManager.BT_ShowAchievements(); Play.Run(SocialManager.instance.BT_Authenticate); });
        Assert.Equal(2, log.Split("Social: sign-in failed").Length - 1);
        Assert.Contains("OnProcessAuthentication: False", log);
        Assert.DoesNotContain("ShowAchievementsUI", log);
        Play.NoErrors();
    }

    [Fact]
    public void LinksOpenTheirAddressesAndMoreGamesSendsTheTaleAndItsStars()
    {
        Play.Menu();
        // The moreGames event below reports stage 1 and 3 under level, matching the three 1s saved
        // here.
        Progress.SaveLevel(1, 1, true, new List<int> { 1, 1, 1 }, 0, 0);
        string log = Play.Log(() =>
        {
            Play.Do("call MainMenu BT_MoreGames", "call MainMenu BT_Credits", "call CreditsMenu BT_Terms", "call CreditsMenu BT_Privacy",
                "call CreditsMenu BT_Close", "call MainMenu BT_Play", "call StageMenu BT_Facebook", "call StageMenu BT_Twitter");
            LinksManager.Site();
        });

        Assert.Contains("Flurry: moreGames {stage=1, level=3}", log);
        // The links open in this order: more games, terms, privacy, the two social pages from the
        // stage menu, then the site.
        Assert.Equal(new[] { "market://search?q=pub:SOLROZO%20Games", "http://www.samplepublisher.example/public/user_agreement.html",
            "http://www.samplepublisher.example/public/fq/privacy_policy_fq_zsxcl_20211022.html", "https://facebook.com/samplestudio",
            "https://twitter.com/sample_studio", "http://samplestudio.example" },
            log.Split('\n').Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9).Trim()));
        Play.NoErrors();
    }

    [Fact]
    public void AnalyticsGoToUnityAndToFlurryAsTextAndFlurryStartsWithTheGamesVersion()
    {
        // Starting a level starts the Flurry session with the game's version and sends a Level
        // event to both services.
        string log = Play.Log(() => Play.Level());
        Assert.Contains("Flurry: session started, version 1.0", log);
        Assert.Contains("Analytics: Level_1_1 {stars=0}", log);
        Assert.Contains("Flurry: Level_1_1 {stars=0}", log);

        // A null parameter value is written as empty text in both lines.
        log = Play.Log(() => AnalyticsManager.Send("try", new Dictionary<string, object> { { "n", 7 }, { "none", null } }));
        Assert.Contains("Analytics: try {n=7, none=}", log);
        Assert.Contains("Flurry: try {n=7, none=}", log);
        Play.NoErrors();
    }

    [Fact]
    public void CountObjectsAreCountedByNameAndNameParamOnTheNextFrameOnce()
    {
        Play.Menu();
        // Objects are counted on the next frame: the two win objects make win 2, and each
        // parameter gets its own name_param counter at 1.
        new CountObject("win", 3, "a");
        new CountObject("win");
        Assert.Equal(0, Progress.GetCounter("win"));
        Engine.Frame();
        Assert.Equal(new[] { 2, 1, 1 }, new[] { "win", "win_3", "win_a" }.Select(Progress.GetCounter));
        // A second frame adds nothing, so each object counts only once.
        Engine.Frame();
        Assert.Equal(2, Progress.GetCounter("win"));
    }

    [Fact]
    public void AScreenshotHidesTheGameMenuStopsTimeAndBringsThemBackAfterOneRealSecond()
    {
        Play.Level();
        // The capture is logged with the x3 the test expects, and the game menu hides while time
        // stops.
        string log = Play.Log(() => Engine.Call(Play.Find<Screenshoter>(), "MakeScreenshot"));
        Assert.Contains("CaptureScreenshot: Screenshot_0.png x3", log);
        Assert.False(Play.Menus.gameMenu.onScene);
        Assert.Equal(0f, Time.timeScale);
        // The menu returns after one second even with time scale at 0, so the wait runs on real
        // time.
        Engine.RunFor(0.9f);
        Assert.False(Play.Menus.gameMenu.onScene);
        Engine.RunFor(0.2f);
        Assert.True(Play.Menus.gameMenu.onScene);
        Assert.Equal(1f, Time.timeScale);

        // Each screenshot takes the next index in its file name.
        Play.Run(() => Engine.Call(Play.Find<Screenshoter>(), "MakeScreenshot"));
        Assert.Equal("Screenshot_1.png", ScreenCapture.lastScreenshot);
        Play.NoErrors();
    }

    [Fact]
    public void CrossPromotionLoadsItsBannerComesInAfterASecondOpensItsLinkAndCloses()
    {
        Play.Menu();
        var promo = CrossPromoManager.instance;
        // An active promo with no skip days loads its banner on Init.
        promo.urlPromo = Promo(true, 0);
        Play.Run(promo.Init);
        Assert.Equal((320, 100), (promo.plate.sprite.texture.width, promo.plate.sprite.texture.height));

        // The banner animator switches from state 0 to 1 about a second after Show.
        Engine.Call(promo, "Show");
        Engine.RunFor(0.9f);
        Assert.Equal(0, promo.ani.GetInteger("state"));
        Engine.RunFor(0.2f);
        Assert.Equal(1, promo.ani.GetInteger("state"));

        // Click opens the promo link, and Close hides the promo object.
        string log = Play.Log(() => Play.Run(() => { promo.BT_Click(); promo.BT_Close(); }));
        Assert.Contains("OpenURL: market://details?id=com.samplestudio.snoring", log);
        Assert.False(promo.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void CrossPromotionWaitsItsSkipDaysFromTheFirstStartAndStaysOffWhenInactive()
    {
        Play.Menu();
        var promo = CrossPromoManager.instance;
        // With 3 skip days counted from the first start, a fresh start loads no banner.
        promo.urlPromo = Promo(true, 3);
        Play.Run(promo.Init);
        Assert.Null(promo.plate.sprite);
        Assert.Equal(3, promo.loaded);

        // Moving startDate 3 days back lets the banner load.
        PlayerPrefs.SetString("startDate", DateTime.Now.AddDays(-3).ToString());
        Play.Run(promo.Init);
        Assert.Equal(320, promo.plate.sprite.texture.width);

        // An inactive promo loads nothing, even with no skip days.
        promo.plate.sprite = null;
        promo.urlPromo = Promo(false, 0);
        Play.Run(promo.Init);
        Assert.Null(promo.plate.sprite);
        Play.NoErrors();
    }

    [Fact]
    public void BetterOutlineDrawsEightTintedOffsetCopiesUnderTheTextAndClearsTheirUv1ForFancyText()
    {
        Engine.Reset();
        var outline = new GameObject("Label").AddComponent<BetterOutline>();
        (outline.effectColor, outline.effectDistance) = (Color.red, new Vector2(2, 3));
        // Builds one white triangle with uv1 of one at x 0, 1 and 2, and returns the mesh after
        // the outline has modified it.
        List<UIVertex> Outline()
        {
            var vh = new VertexHelper();
            vh.AddUIVertexTriangleStream(Enumerable.Range(0, 3).Select(i => new UIVertex
            { position = new Vector3(i, 0, 0), color = new Color32(255, 255, 255, 255), uv1 = Vector2.one }).ToList());
            outline.ModifyMesh(vh);
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            return verts;
        }

        var mesh = Outline();
        // Diagonal copies use the distance scaled by 0.707 on each axis; copy 1 moves vertex 0 to
        // (-1.414, 2.121).
        float d = 0.707f;
        var offsets = new[] { (-2 * d, -3 * d), (-2 * d, 3 * d), (2 * d, -3 * d), (2 * d, 3 * d), (-2f, 0f), (2f, 0f), (0f, -3f), (0f, 3f), (0f, 0f) };
        // Eight copies plus the original make 9 triangles, or 27 vertices; the copies come first,
        // so the original is drawn over them.
        Assert.Equal(27, mesh.Count);
        for (int i = 0; i < 27; i++)
        {
            Assert.Equal(i % 3 + offsets[i / 3].Item1, mesh[i].position.x, 3);
            Assert.Equal(offsets[i / 3].Item2, mesh[i].position.y, 3);
            // Copies take the red effect color, so green is 0 for the first 24 vertices and 255
            // for the original; red is 255 in both.
            Assert.Equal(i < 24 ? 0 : 255, mesh[i].color.g);
            Assert.Equal(255, mesh[i].color.r);
            Assert.Equal(Vector2.one, mesh[i].uv1);
        }

        // With the Fancy Text shader, the copies' uv1 is cleared to zero while the original keeps
        // its own.
        outline.GetComponent<Text>().material = new Material(Shader.Find("Text Effects/Fancy Text"));
        Assert.Equal(Enumerable.Repeat(Vector2.zero, 24).Concat(Enumerable.Repeat(Vector2.one, 3)), Outline().Select(v => v.uv1));
    }

    [Fact]
    public void ReadJsonGivesALevelsValueByNameFromTheLevelsFile()
    {
        Play.Menu();
        Assert.Equal("1", Play.Find<ReadJson>().GetValue(1, "countOfPops").ToString());
    }

    [Fact]
    public void InfoProcessingAndAddItemsPopUpsShowAndHide()
    {
        Play.Menu();
        (Progress.Energy, Progress.Coins) = (1, 100);
        Play.Do("call MainMenu BT_Play", "call HUDMenu BT_AddEnergy");
        // The add-items pop-up is shown on the buy and is already hidden once the run ends.
        string shown = Play.Log(() => Play.Do("call EnergyMenu BT_Buy energy_buy"));
        Assert.Contains("show:AddItemsMenu", shown);
        Assert.False(Play.Menus.addItemsMenu.gameObject.activeSelf);

        Play.Do("tap Stage1", "call CartoonMenu BT_Skip");
        // Confirming a level skip brings up the inform menu, which pauses time and blocks taps
        // until it is closed.
        Play.Run(Play.GameMenu.BT_SkipLevel);
        Play.Do("call SkipLevelMenu BT_Ok");
        var inform = Play.Menus.informMenu;
        Assert.True(inform.onScene);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Universe.instance.canTap);
        Play.Do("call InformMenu BT_Close");
        Assert.False(inform.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Universe.instance.canTap);

        Play.Do("touch Monster");
        // Going to the next level shows the processing menu, which is also hidden once the run
        // ends.
        string log = Play.Log(() => Play.Do("call WinMenu BT_Next"));
        Assert.Contains("show:ProcessingMenu", log);
        Assert.False(Play.Menus.processingMenu.gameObject.activeSelf);
        Play.NoErrors();
    }
}
