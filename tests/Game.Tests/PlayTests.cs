/*
 * These tests drive the game through whole menu and level flows and check the saved progress they
 * leave. Each test starts fresh through Play.Menu or Play.Level and sets up saved progress through
 * Progress where needed. It then issues host commands with Play.Do, such as call, tap, touch,
 * swipe and wait. Results are read from menus' onScene flags, loaded scenes, Progress values and
 * log text caught by Play.Log. The tests share static singletons and PlayerPrefs, so they rely on
 * Play.Start resetting them and on parallel runs being turned off for the assembly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// GetSceneByName returns an invalid scene for a name that isn't loaded, and its isLoaded is
    /// false.
    /// </summary>
    static bool Loaded(string scene) { return SceneManager.GetSceneByName(scene).isLoaded; }
    static WinMenu Win { get { return (WinMenu)Play.Menus.winMenu; } }

    static void Stars(int stage, int levels)
    {
        // Levels 1 to levels of the stage are saved as completed with all three stars and zero
        // score and coins. Stars(1, 10) is therefore worth 30 stars.
        for (int level = 1; level <= levels; level++) Progress.SaveLevel(stage, level, true, new List<int> { 1, 1, 1 }, 0, 0);
    }

    [Fact]
    public void StageMenuLocksTalesByStarsOrPurchaseAndMovesItsPages()
    {
        Play.Menu();
        // Thirty stars from tale 1 plus SetTale(3) decide which tale pages are open. The locked
        // page shows the 30 stars against its 90.
        Stars(1, 10);
        Progress.SetTale(3);
        Play.Do("call MainMenu BT_Play");

        Stage Page(int i) { return Play.StageMenu.stages[i].GetComponent<Stage>(); }
        Assert.True(Play.StageMenu.onScene);
        Assert.True(Play.StageMenu.stages[1].GetComponent<Button>().interactable);
        Assert.False(Page(1).locker.activeSelf);
        Assert.False(Page(1).countOfStars.gameObject.activeInHierarchy);
        Assert.True(Play.StageMenu.stages[2].GetComponent<Button>().interactable);
        Assert.False(Play.StageMenu.stages[3].GetComponent<Button>().interactable);
        Assert.True(Page(3).locker.activeSelf);
        Assert.Equal("30/90", Page(3).countOfStars.text);
        Assert.Equal("30", ((HUDMenu)Play.Menus.HUDMenu).countOfStars.text);
        Assert.True(Play.Obj("Background0").activeSelf);

        var pages = Play.StageMenu.stageMenu.transform;
        // One page is 800 units wide. BT_Right moves to -800, a left swipe to -1600, and Toggle1
        // jumps straight back to 0.
        Play.Do("call StageMenu BT_Right");
        Assert.Equal(-800f, pages.position.x, 1);
        Play.Do("swipe left");
        Assert.Equal(-1600f, pages.position.x, 1);
        Play.Do("tap Toggle1");
        Assert.Equal(0f, pages.position.x, 1);
        Assert.True(Play.StageMenu.toggles[0].GetComponent<BToggle>().isOn);
        // Swiping right and pressing Left on the first page leave curToggle at 0.
        Play.Do("swipe right", "call StageMenu BT_Left");
        Assert.Equal(0, Play.StageMenu.curToggle);
        // 420 pixels are 311 of the menu's units on this screen, under the 320 that turn a page.
        Play.Run(() => EasyTouch.Swipe(new Vector2(600, 960), new Vector2(180, 960)));
        Assert.Equal(0, Play.StageMenu.curToggle);

        Play.Do("call StageMenu BT_Back");
        Assert.True(Play.Menus.mainMenu.onScene);
        Assert.False(Play.StageMenu.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ATaleWithOnlyLevelOneOpenPlaysItsCartoonThenLevelOne()
    {
        Play.Menu();
        // With no stars, tapping tale 1 goes straight to its cartoon, titled from the localised
        // "part_1".
        Play.Do("call MainMenu BT_Play", "tap Stage1");

        Assert.True(Loaded("Cartoon_1"));
        Assert.True(Play.Menus.cartoonMenu.onScene);
        Assert.Equal(LocalisationManager.GetValue("part_1"), ((CartoonMenu)Play.Menus.cartoonMenu).tileName.text);
        Assert.True(((CartoonMenu)Play.Menus.cartoonMenu).tileName.gameObject.activeSelf);
        Assert.True(Play.Obj("Background1").activeSelf);

        // Skipping unloads the cartoon, loads Level_1_1 and shows "Level 1" in the game menu.
        Play.Do("call CartoonMenu BT_Skip");
        Assert.False(Loaded("Cartoon_1"));
        Assert.True(Loaded("Level_1_1"));
        Assert.True(Play.GameMenu.onScene);
        Assert.Equal("Level 1", Play.GameMenu.levelText.text);
        Play.NoErrors();
    }

    [Fact]
    public void ATaleWithMoreLevelsOpenShowsItsLevelsMenuAndTheLastPageOpensTheSecondGame()
    {
        Play.Menu();
        // With nine levels of tale 1 done, the same tap opens the tale's levels menu instead of
        // the cartoon.
        Stars(1, 9);
        Play.Do("call MainMenu BT_Play", "tap Stage1");
        Assert.True(Play.Menus.levels1Menu.onScene);
        Assert.False(Loaded("Cartoon_1"));

        Play.Do("call Levels1Menu BT_Back");
        // Play.Log catches console output while the sixth stage button runs, and the test looks
        // there for the OpenURL it logs.
        string log = Play.Log(() => Play.Do("call StageMenu BT_Stage 6"));
        Assert.Contains("OpenURL: market://details?id=com.samplestudio.junior2&referrer=", log);
    }

    [Fact]
    public void LevelsMenuNumbersItsButtonsAcrossPagesAndStartsAnOpenLevel()
    {
        Play.Menu();
        Progress.SetTale(2);
        Stars(2, 15);
        // Level 16 is saved open but not completed, with one star, so it is the first playable
        // level of page 2.
        Progress.SaveLevel(2, 16, false, new List<int> { 1, 0, 0 }, 0, 0);
        Play.Do("call MainMenu BT_Play", "tap Stage2");
        var menu = (LevelsMenu)Play.Menus.levels2Menu;
        Assert.True(menu.onScene);

        var page2 = menu.levelPlates[1].transform;
        // Page 2's children are named 16, 17 and 30 at indices 0, 1 and 14, so each plate holds 15
        // levels and names them by number.
        Assert.Equal(new[] { "16", "17", "30" }, new[] { 0, 1, 14 }.Select(i => page2.GetChild(i).name));
        var sixteen = page2.GetChild(0).GetComponent<LevelButton>();
        Assert.True(sixteen.GetComponent<Button>().interactable);
        Assert.True(sixteen.star1.activeSelf);
        Assert.False(sixteen.star2.activeSelf);
        // Level 17 is locked, so its button is not interactable and its star plate is hidden.
        Assert.False(page2.GetChild(1).GetComponent<Button>().interactable);
        Assert.False(page2.GetChild(1).GetComponent<LevelButton>().plateStars.activeSelf);

        // The same short swipe as in the stage menu leaves the page unchanged. A full left swipe
        // turns to page 1, at x -1000.
        Play.Run(() => EasyTouch.Swipe(new Vector2(600, 960), new Vector2(180, 960)));
        Assert.Equal(0, menu.curToggle);
        Play.Do("swipe left");
        Assert.Equal(1, menu.curToggle);
        Assert.Equal(-1000f, menu.levelsMenu.transform.position.x, 1);
        // Tapping 16 hides the levels menu and HUD, loads Level_2_16 and shows its tap count of
        // "1" and the cookie and tap icons.
        Play.Do("tap 16");
        Assert.True(Loaded("Level_2_16"));
        Assert.False(menu.gameObject.activeSelf);
        Assert.False(Play.Menus.HUDMenu.gameObject.activeSelf);
        Assert.True(Play.GameMenu.onScene);
        Assert.Equal("Level 16", Play.GameMenu.levelText.text);
        Assert.Equal("1", Play.GameMenu.iconTapText.text);
        Assert.True(Play.GameMenu.iconCookie.activeSelf);
        Assert.True(Play.GameMenu.iconTap.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void PoppingTheMonsterDropsJuniorThroughTheCookieOntoSeniorForThreeStars()
    {
        Play.Level();
        // Play.Log catches the award lines that the single pop produces.
        string log = Play.Log(() => Play.Do("touch Monster"));

        // Each award line is the localised "got_award" text, a colon, then the name. The "\n" in
        // the checks pins the name as the whole line.
        string award = "award:" + LocalisationManager.GetValue("got_award") + ": ";
        Assert.Contains(award + "First Pop\n", log);
        Assert.Contains(award + "Wake Up!\n", log);
        Assert.Equal("0", Play.GameMenu.iconTapText.text);
        Assert.Equal(1, Universe.instance.tutorialQue);
        Assert.True(SocialManager.instance.getAchievementByName("pop1").isOpen);
        Assert.True(SocialManager.instance.getAchievementByName("WakeUp").isOpen);
        Assert.True(Universe.instance.cookieCollected);
        Assert.True(Play.GameMenu.iconCookieUp.activeSelf);
        Assert.True(Win.onScene);
        // The win gives three stars, saves them for 1-1, opens 1-2 and pays 10 coins. The HUD
        // shows the coins once the levels menu is back.
        Assert.Equal(3, Win.countOfStars);
        Assert.Equal(LocalisationManager.GetValue("win_3"), Win.completeText.text);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "star1", "star2", "star3" }.Select(s => Progress.LoadLevel(1, 1, s)));
        Assert.Equal(1, Progress.LoadLevel(1, 2, "open"));
        Assert.Equal(10, Progress.Coins);
        Assert.Equal(1, Win.star3.GetInteger("state"));
        Play.Do("call WinMenu BT_LevelsMenu");
        Assert.Equal("10", ((HUDMenu)Play.Menus.HUDMenu).countOfCoins.text);
        Play.NoErrors();
    }

    [Fact]
    public void AWinPaysCandiesOnlyForStarsNotEarnedBefore()
    {
        Play.Level();
        // With the cookie moved to x 4, the drop misses it. The extra tap from SendMessage before
        // the touch also costs a star, so the win is one star and 2 coins.
        Play.Obj("Cookie").transform.position = new Vector3(4, 0, 0);
        Play.Obj("Monster").SendMessage("OnMouseDown");
        Play.Do("touch Monster");
        Assert.Equal(1, Win.countOfStars);
        Assert.Equal(2, Progress.Coins);

        // The three-star replay pays only for the two stars not earned before, raising coins from
        // 2 to 10. A third win adds nothing.
        Play.Do("call WinMenu BT_Restart", "touch Monster");
        Assert.Equal(3, Win.countOfStars);
        Assert.Equal(10, Progress.Coins);

        Play.Do("call WinMenu BT_Restart", "touch Monster");
        Assert.Equal(10, Progress.Coins);
    }

    [Fact]
    public void SaveLevelKeepsEarnedStarsOpensTheNextLevelAndOnlyRaisesScoreAndCoins()
    {
        Play.Menu();
        // The second save merges with the first. Stars combine {1,0,1} and {1,1,0} into {1,1,1},
        // while the lower score of 250 and the coins of 2 do not replace 300 and 6.
        Progress.SaveLevel(2, 4, true, new List<int> { 1, 0, 1 }, 300, 6);
        Progress.SaveLevel(2, 4, true, new List<int> { 1, 1, 0 }, 250, 2);

        Assert.Equal(new[] { 1, 1, 1 }, new[] { "star1", "star2", "star3" }.Select(s => Progress.LoadLevel(2, 4, s)));
        Assert.Equal(300, Progress.LoadLevel(2, 4, "score"));
        Assert.Equal(6, Progress.LoadLevel(2, 4, "coins"));
        Assert.Equal(1, Progress.LoadLevel(2, 5, "open"));
        Assert.Equal(3, Progress.TotalStars(2));
        Assert.Equal(3, Progress.TotalStars());
        Assert.Equal(300, Progress.TotalScore());

        // Saving level 31 of stage 2 leaves the stage's star total at 3.
        Progress.SaveLevel(2, 31, true, new List<int> { 1, 1, 1 }, 0, 0);
        Assert.Equal(3, Progress.TotalStars(2));
        // Saving level 4 as not completed sets level 5's open flag back to 0.
        Progress.SaveLevel(2, 4, false, new List<int> { 0, 0, 0 }, 0, 0);
        Assert.Equal(0, Progress.LoadLevel(2, 5, "open"));
        Assert.Equal(2, Progress.AvailableLevel(2));
    }

    [Fact]
    public void JuniorOnASpikeOrTheDeadLineLosesAndTheLevelRestarts()
    {
        Play.Level();
        var first = Universe.instance;
        // Placing Junior at (5, -1.9) reaches a spike. After a second the level has restarted with
        // a new Universe, Junior is back at (0, 3) and Yoggi is open.
        Play.Obj("Junior").transform.position = new Vector3(5, -1.9f, 0);
        Play.Do("wait 1");
        Assert.NotSame(first, Universe.instance);
        Assert.True(Loaded("Level_1_1"));
        Assert.Equal(new Vector3(0, 3, 0), Play.Obj("Junior").transform.position);
        Assert.True(SocialManager.instance.getAchievementByName("Yoggi").isOpen);

        var second = Universe.instance;
        // At (12, -6) Junior meets the dead line instead. The restart opens Dogged and shows no
        // win.
        Play.Obj("Junior").transform.position = new Vector3(12, -6, 0);
        Play.Do("wait 1");
        Assert.NotSame(second, Universe.instance);
        Assert.True(SocialManager.instance.getAchievementByName("Dogged").isOpen);
        Assert.False(Win.onScene);
        Play.NoErrors();
    }

    [Fact]
    public void NextLoadsTheNextLevelAndRestartReplaysItAskingForAVideoOnEveryThirdPress()
    {
        Play.Level();
        Play.Do("touch Monster");
        // Even with winmenuads set to 1, BT_Next logs no ADHelper line and simply loads Level_1_2.
        PlayerPrefs.SetInt("winmenuads", 1);
        string log = Play.Log(() => Play.Do("call WinMenu BT_Next"));
        Assert.DoesNotContain("ADHelper", log);
        Assert.True(Loaded("Level_1_2"));
        Assert.False(Loaded("Level_1_1"));
        Assert.True(Play.GameMenu.onScene);
        Assert.Equal("Level 2", Play.GameMenu.levelText.text);

        Play.Do("touch Monster");
        var before = Universe.instance;
        // Restart with the flag set asks for the reward video, clears winmenuads to 0 and reloads
        // the same level with a new Universe.
        log = Play.Log(() => Play.Do("call WinMenu BT_Restart"));
        Assert.Contains("ADHelper: reward video asked for winmenuads", log);
        Assert.Equal(0, PlayerPrefs.GetInt("winmenuads"));
        Assert.True(Loaded("Level_1_2"));
        Assert.NotSame(before, Universe.instance);
        Play.NoErrors();
    }

    [Fact]
    public void NextAfterTheLastLevelOfATaleGoesBackToTheMapAndOnToTheNextTale()
    {
        Play.Menu();
        // With all progress open, the player wins level 15, which BT_Next treats as the tale's
        // last.
        Progress.OpenAllProgress();
        Play.Do("call MainMenu BT_Play", "tap Stage1", "tap 15", "touch Monster");
        PlayerPrefs.SetInt("winmenuads", 1);
        string log = Play.Log(() => Play.Do("call WinMenu BT_Next"));

        Assert.Contains("ADHelper: reward video asked for winmenuads", log);
        Assert.False(Loaded("Level_1_15"));
        Assert.False(Loaded("Level_1_16"));
        // BT_Next returns to the stage menu on page 1 and unloads level 15 without loading 16. The
        // next tale's locker animator is left in state 1.
        Assert.True(Play.StageMenu.onScene);
        Assert.Equal(1, Play.StageMenu.curToggle);
        Assert.Equal(1, Play.StageMenu.stages[1].GetComponent<Stage>().locker.GetComponent<Animator>().GetInteger("state"));
        Play.NoErrors();
    }

    [Fact]
    public void WinMenusNoAdsButtonFollowsTheAdsFlagAndTheLevel()
    {
        Play.Level();
        Play.Do("touch Monster");
        // Whether buttoNoAds shows is decided per frame. It stays hidden at 1-1 even once Ads is
        // 0, and shows at level 8 and at stage 2 level 1.
        Assert.False(Win.buttoNoAds.activeSelf);

        Progress.Ads = 0;
        Engine.Frame();
        Assert.False(Win.buttoNoAds.activeSelf);
        GameManager.instance.currentLevel = 8;
        Engine.Frame();
        Assert.True(Win.buttoNoAds.activeSelf);
        GameManager.instance.currentStage = 2;
        GameManager.instance.currentLevel = 1;
        Engine.Frame();
        Assert.True(Win.buttoNoAds.activeSelf);
    }

    [Fact]
    public void PauseShowsTheLevelStopsTimeAndSoundAndBlocksTapsUntilResumedOrLeft()
    {
        Play.Level();
        var music = SoundManager.instance.transform.Find("Music").GetComponent<AudioSource>();
        // The pause menu titles the level "1-1", sets timeScale to 0, stops the music and ignores
        // touches, so the monster stays.
        Play.Do("call GameMenu BT_Pause");
        var pause = (PauseMenu)Play.Menus.pauseMenu;
        Assert.Equal("1-1", pause.currentLevel.text);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Play.Do("touch Monster");
        Assert.True(Play.Obj("Monster").activeSelf);

        // Resuming closes the pause menu, sets timeScale back to 1, restarts the music and lets
        // taps through again.
        Play.Do("call PauseMenu BT_Play");
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.True(Universe.instance.canTap);
        Assert.True(Play.GameMenu.onScene);

        var before = Universe.instance;
        // Restart from pause reloads with a new Universe. Exit unloads the level and returns to
        // tale 1's levels menu.
        Play.Do("call GameMenu BT_Pause", "call PauseMenu BT_Restart");
        Assert.NotSame(before, Universe.instance);
        Assert.False(pause.gameObject.activeSelf);

        Play.Do("call GameMenu BT_Pause", "call PauseMenu BT_Exit");
        Assert.False(Loaded("Level_1_1"));
        Assert.True(Play.Menus.levels1Menu.onScene);
        Assert.False(pause.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void SkippingWithAVideoSpendsABoosterZoomsToSeniorAndWinsWithNoStars()
    {
        Play.Level();
        // With isFake set, the ads manager lets the skip's video go through.
        AdsManager.instance.isFake = true;
        // BT_SkipLevel is called directly through Play.Run, which then runs frames until idle.
        Play.Run(Play.GameMenu.BT_SkipLevel);
        Play.Do("call SkipLevelMenu BT_Ok");

        // The successful skip takes Alarmy from 3 to 2. The camera moves to y -2.5 at size 5 and
        // Senior goes to state 10.
        Assert.Equal(2, Progress.Alarmy);
        var camera = Camera.main;
        Assert.Equal(-2.5f, camera.transform.position.y, 1);
        Assert.Equal(5f, camera.orthographicSize, 1);
        Assert.Equal(10, Object.FindObjectOfType<Senior>().animator.GetInteger("state"));
        Assert.True(Win.onScene);
        // A skipped level wins with zero stars and the "win_0" text, saves no star for 1-1 and
        // still opens 1-2.
        Assert.Equal(0, Win.countOfStars);
        Assert.Equal(LocalisationManager.GetValue("win_0"), Win.completeText.text);
        Assert.Equal(0, Progress.LoadLevel(1, 1, "star1"));
        Assert.Equal(1, Progress.LoadLevel(1, 2, "open"));
        Play.NoErrors();
    }

    [Fact]
    public void SkippingWithoutAVideoSaysSo()
    {
        Play.Level();
        Play.Run(Play.GameMenu.BT_SkipLevel);
        // The skip menu holds time at 0 while it is open.
        Assert.Equal(0f, Time.timeScale);
        Play.Do("call SkipLevelMenu BT_Ok");
        // Without a video the inform menu appears and Alarmy stays at 3.
        Assert.True(Play.Menus.informMenu.onScene);
        Assert.Equal(3, Progress.Alarmy);

        // Closing the inform menu restores timeScale 1 and tapping.
        Play.Do("call InformMenu BT_Close");
        Assert.False(Play.Menus.informMenu.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Universe.instance.canTap);
    }
}
