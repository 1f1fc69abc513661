/*
 * Checks start-up from the Preloader scene: the first run, screen scaling, the consent dialog,
 * progress kept across runs, the shutter fade, and how Play.Do refuses lines a player could not
 * perform. The first tests prepare the engine by hand with Engine.Reset, PlayerPrefs.UseFile and
 * Scenes.Register before loading Preloader, and the later ones use Play.Start or Play.Menu.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleTween;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{

    [Fact]
    public void FirstStartRunsThePreloaderAndShowsTheMainMenuWithTheConsentDialog()
    {
        Engine.Reset();
        PlayerPrefs.UseFile(null);
        Scenes.Register();
        SceneManager.LoadScene("Preloader");
        var texts = new List<string>();
        // Runs 780 frames and records the loading text only when it changes, so the list holds
        // each distinct message in order, blanks included.
        for (int i = 0; i < 60 * 13; i++)
        {
            Engine.Frame();
            var loading = Play.Obj("loading");
            if (loading != null && texts.LastOrDefault() != loading.GetComponent<Text>().text) texts.Add(loading.GetComponent<Text>().text);
        }

        Assert.Equal(new[] { "Please Wait. Loading..", "", "Caching graphics..", "Generating landscapes..", "Searching monsters..", "Creating levels..",
            "Creating the game mood..", "Drinking a coffee..", "Almost loaded..", "A few moments, please..", "Almost done..", "" }, texts);
        Assert.True(SceneManager.GetSceneByName("Game").isLoaded);
        Assert.Equal(1, PlayerPrefs.GetInt("started"));
        Assert.Equal(5, Progress.Energy);
        Assert.True(Play.Menus.mainMenu.onScene);
        Assert.True(Play.Menus.gdprMenu.onScene);
        // While the consent dialog is up, time stands still and no music plays; the consent test
        // shows Ok restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Play.Music.isPlaying);
        Play.NoErrors();
    }

    [Fact]
    public void PreloaderScalesALargeScreenDownToFullHd()
    {
        Engine.Reset();
        PlayerPrefs.UseFile(null);
        Scenes.Register();
        // 1440 by 2560 shrinks by 0.75 on each side to 1080 by 1920.
        Screen.SetResolution(1440, 2560, true);
        (Display.main.systemWidth, Display.main.systemHeight) = (1440, 2560);
        SceneManager.LoadScene("Preloader");
        Engine.Frame();

        Assert.Equal(1080, Screen.width);
        Assert.Equal(1920, Screen.height);
    }

    [Fact]
    public void ConsentIsStoredAndRestoresTimeAndTheLinksOpen()
    {
        Play.Start();
        string log = Play.Log(() => Play.Do("call GDPRMenu BT_Terms", "call GDPRMenu BT_Privacy"));
        Play.Do("call GDPRMenu BT_Ok");

        Assert.Contains("OpenURL: http://www.samplepublisher.example/public/user_agreement.html", log);
        Assert.Contains("OpenURL: http://www.samplepublisher.example/public/fq/privacy_policy_fq_zsxcl_20211022.html", log);
        // Consent is stored as 1 under "edpr".
        Assert.Equal(1, PlayerPrefs.GetInt("edpr"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Menus.gdprMenu.gameObject.activeSelf);
        Assert.True(Play.Music.isPlaying);
        Assert.Equal("musicMenu", Play.Music.clip.name);
    }

    [Fact]
    public void ProgressAndConsentPersistToTheNextRunAndMusicStartsAfterTwoSeconds()
    {
        string file = Path.GetTempFileName();
        Play.Start(file);
        // Touching the monster finishes level 1-1 with three stars and opens level 1-2, which the
        // second run below reads back.
        Play.Do("call GDPRMenu BT_Ok", "call MainMenu BT_Play", "tap Stage1", "call CartoonMenu BT_Skip", "touch Monster");
        PlayerPrefs.Save();

        Engine.Reset();
        PlayerPrefs.UseFile(file);
        Scenes.Register();
        SceneManager.LoadScene("Preloader");
        while (MenuManager.instance == null || !MenuManager.instance.mainMenu.onScene) Engine.Frame();
        Engine.RunFor(1.5f);
        Assert.False(Play.Music.isPlaying);
        Engine.RunFor(1f);

        Assert.True(Play.Music.isPlaying);
        Assert.False(Play.Menus.gdprMenu.onScene);
        Assert.Equal(3, Progress.TotalStars());
        Assert.Equal(1, Progress.LoadLevel(1, 2, "open"));
        File.Delete(file);
    }

    [Fact]
    public void ShutterFadesOnUnscaledTimeAndCallsBackOnceAtTheEnd()
    {
        Play.Menu();
        var shutter = Play.Menus.shutter;
        var fade = shutter.GetComponent<CanvasGroup>();
        int calls = 0;
        // With timeScale at 0, the fade can only advance on unscaled time.
        Time.timeScale = 0f;
        shutter.Show(() => calls++, 0.1f);
        Engine.RunFor(0.35f);
        Assert.InRange(fade.alpha, 0.4f, 0.6f);
        Assert.Equal(0, calls);
        // After the full fade, alpha is 1 and the callback has run exactly once.
        Engine.RunFor(1f);
        Assert.Equal(1f, fade.alpha);
        Assert.Equal(1, calls);

        // Hiding fades back to 0 and deactivates the shutter.
        shutter.Hide();
        Engine.RunFor(0.6f);
        Assert.Equal(0f, fade.alpha);
        Assert.False(shutter.gameObject.activeSelf);
    }

    [Fact]
    public void TypedLinesTapOnlyTheButtonsOnScreenAndPassNoLockOrPurchase()
    {
        Play.Menu();
        // Each line is refused for a different reason, except the HUD energy button, which opens
        // the energy menu; Stage3 and paidCoins are each refused twice, once by call and once by
        // tap.
        string log = Play.Log(() => Play.Do("call GameManager BT_Buy_World5", "call MainMenu BT_RateMe", "call MainMenu Show", "call MainMenu BT_Play",
            "call StageMenu BT_Stage 3", "tap Stage3", "call StageMenu BT_Stage 9", "call HUDMenu BT_AddEnergy", "tap paidCoins",
            "call EnergyMenu BT_Buy energy_buy", "tap Header_text", "key Foo", "wait x", "wait"));

        Assert.Contains("GameManager is on no menu on screen\n", log);
        Assert.Contains("ButtonRate is hidden\n", log);
        Assert.Contains("no button of MainMenu calls Show\n", log);
        Assert.Equal(2, log.Split("Stage3 is not interactable\n").Length - 1);
        Assert.Contains("no button of StageMenu calls BT_Stage 9\n", log);
        Assert.Equal(2, log.Split("paidCoins is not interactable\n").Length - 1);
        Assert.Contains("Header_text has no button\n", log);
        Assert.Contains("unknown key: Foo\n", log);
        Assert.Equal(2, log.Split("wait needs a number of seconds\n").Length - 1);
        Assert.False(Progress.GetTale(5) || Play.Menus.rateMenu.onScene || Play.Menus.shopMenu.onScene);
        Assert.True(Play.Menus.energyMenu.onScene);
        // A current stage of 0 shows that no stage was entered.
        Assert.Equal(0, GameManager.instance.currentStage);
        Play.NoErrors();
    }
}
