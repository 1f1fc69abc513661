/*
 * Drives the game through the Play harness to check the settings side: the sound button's
 * three-state cycle and how long it lasts, SoundManager channels and cleanup, SoundPlay, language
 * cycling, progress reset, restoring purchases, the credits, debug and developer menus, the quit
 * menu and reminder notifications. Each test sets up a scene with Play.Start, Play.Menu or
 * Play.Level. It then drives the scene with typed lines passed to Play.Do, or with direct calls.
 * It reads state back from singletons, PlayerPrefs, mixer parameters and captured logs. Every test
 * ends with Play.NoErrors, so an error logged along the way fails it even when every assert
 * passed.
 */
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    static SoundManager Sound { get { return SoundManager.instance; } }
    /// <summary>
    /// Sound objects are found by the name "sound_" plus the clip name, so null means no such
    /// object is in the scene.
    /// </summary>
    static AudioSource Fx(string clip) { var g = Play.Obj("sound_" + clip); return g == null ? null : g.GetComponent<AudioSource>(); }
    /// <summary>
    /// Counts every AudioSource named after the clip, so two overlapping plays of one clip count as
    /// two.
    /// </summary>
    static int Count(string clip) { return Object.FindObjectsOfType<AudioSource>().Count(s => s.name == "sound_" + clip); }
    /// <summary>
    /// Button clicks use two clips, and the sum is how the tests tell whether a click was heard at
    /// all.
    /// </summary>
    static int Clicks() { return Count("button_1") + Count("button_2"); }
    /// <summary>
    /// Reads an exposed parameter of the music group's mixer; the tests expect -80 for a muted
    /// channel and 0 for a full one.
    /// </summary>
    static float Mixer(string name) { Sound.MusicAudioMixerGroup.audioMixer.GetFloat(name, out float v); return v; }
    /// <summary>
    /// Icons are checked in the order music, sound, mute, so only the first active one is reported,
    /// and "none" means none is active.
    /// </summary>
    static string Icon(SoundButton b) { return b.iconMusic.activeSelf ? "music" : b.iconSound.activeSelf ? "sound" : b.iconMute.activeSelf ? "mute" : "none"; }
    /// <summary>
    /// Several menus carry their own child named SoundButton, which is why the tests check the copy
    /// on each menu separately.
    /// </summary>
    static SoundButton Button(Menu menu) { return menu.transform.Find("SoundButton").GetComponent<SoundButton>(); }

    [Fact]
    public void SoundButtonCyclesMusicOffAllOffAllOnAndTheChoiceLastsToTheNextStart()
    {
        // A temp file backs PlayerPrefs, so the second Play.Start on the same file sees what the
        // first run saved.
        string file = Path.GetTempFileName();
        Play.Start(file);
        // After consent and a two-second wait, the first click moves from all on to music off with
        // sound effects still on.
        Play.Do("call GDPRMenu BT_Ok", "wait 2", "call MainMenu BT_Settings", "call SoundButton BT_Click");
        var main = Button(Play.Menus.mainMenu);
        Assert.True(Sound.musicMute);
        Assert.False(Sound.sfxMute);
        Assert.Equal("sound", Icon(main));
        Assert.Equal(-80f, Mixer("VolumeMusic"));
        // Muted music shows as -80 on VolumeMusic and as 1 under the "music" key, so the key
        // stores muted as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("music"));

        // The click count is taken before the second click, so the equal count below proves that
        // muting effects also silences that very click.
        int clicks = Clicks();
        Play.Do("call SoundButton BT_Click");
        Assert.True(Sound.sfxMute);
        Assert.Equal("mute", Icon(main));
        Assert.Equal(-80f, Mixer("VolumeSFX"));
        Assert.Equal(clicks, Clicks());
        // Reopening settings shows that the settings menu's own button already mirrors the mute
        // state set from the main menu.
        Play.Do("call GameSettingsMenu BT_Close", "call MainMenu BT_Settings");
        Assert.Equal("mute", Icon(Button(Play.Menus.gameSettingsMenu)));
        PlayerPrefs.Save();

        // Second start on the same file: both mutes come back and the main menu icon reads mute
        // without any click.
        Play.Start(file);
        Play.Do("wait 2");
        Assert.True(Sound.musicMute);
        Assert.True(Sound.sfxMute);
        Assert.Equal("mute", Icon(Button(Play.Menus.mainMenu)));

        // In a level with the game paused, no click sound exists yet because effects are still
        // muted.
        Play.Do("call MainMenu BT_Play", "tap Stage1", "call CartoonMenu BT_Skip", "call GameMenu BT_Pause", "wait 1");
        Assert.Equal(0, Clicks());
        // The third click wraps from mute back to all on: music icon, mixer at 0, both keys 0, and
        // exactly one click heard.
        Play.Do("call SoundButton BT_Click");
        var pause = Button(Play.Menus.pauseMenu);
        Assert.Equal("music", Icon(pause));
        Assert.False(Sound.musicMute || Sound.sfxMute);
        Assert.Equal(0f, Mixer("VolumeMusic"));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("music"), PlayerPrefs.GetInt("sfx")));
        Assert.Equal(1, Clicks());
        Play.NoErrors();
        File.Delete(file);
    }

    [Fact]
    public void SoundManagerPausesMusicAndGameChannelsStopsByIdDropsFinishedSoundsAndClearsOnLevelChange()
    {
        // A sound made while the preloader's scene is active is dropped when that scene unloads.
        Play.Menu();
        // Made while only the preloader's scene objects exist, so its removal is tied to that
        // scene unloading.
        Sound.PlayFX("cookie");
        Play.Run(Play.Find<Preloader>().Desrtoy);
        Play.NoErrors();

        Play.Do("call MainMenu BT_Play", "tap Stage1", "call CartoonMenu BT_Skip");
        // Channels First, Second and Third land on the mixer groups FX1, FX2 and UI as checked
        // below, and the fourth argument is the id StopSfx uses.
        Sound.PlayFX("elevator_loop", SoundManager.SoundFXChannel.First, true, "loop");
        Sound.PlayFX("portal_loop", SoundManager.SoundFXChannel.Second, true);
        Sound.PlayFX("tapByOther", SoundManager.SoundFXChannel.Third, true);
        Sound.PlayFX("cookie");
        // A name with no clip makes no sound object, and NoErrors at the end shows it logs no
        // error either.
        Sound.PlayFX("no such clip");
        // One frame lets the new sources be set up before their mixer groups are read.
        Engine.Frame();
        Assert.Equal(new[] { "FX1", "FX2", "UI" }, new[] { "elevator_loop", "portal_loop", "tapByOther" }.Select(c => Fx(c).outputAudioMixerGroup.name));
        Assert.Same(Sound.transform, Fx("portal_loop").transform.parent);
        Assert.Null(Play.Obj("sound_no such clip"));

        // Pausing stops the music, the FX channels and default sounds, while the Third channel on
        // the UI group keeps playing.
        Play.Do("call GameMenu BT_Pause", "wait 2");
        Assert.False(Play.Music.isPlaying);
        Assert.False(Fx("elevator_loop").isPlaying || Fx("portal_loop").isPlaying || Fx("cookie").isPlaying);
        Assert.True(Fx("tapByOther").isPlaying);

        // Resuming restarts all of them, including the one-shot cookie, which is gone a second
        // later once it has finished.
        Play.Do("call PauseMenu BT_Play");
        Assert.True(Play.Music.isPlaying && Fx("elevator_loop").isPlaying && Fx("portal_loop").isPlaying && Fx("cookie").isPlaying);
        Play.Do("wait 1");
        Assert.Null(Fx("cookie"));

        // Stopping by id removes only the sound given "loop"; portal_loop was played with no id
        // and stays.
        SoundManager.StopSfx("loop");
        Engine.Frame();
        Assert.Null(Fx("elevator_loop"));
        Assert.NotNull(Fx("portal_loop"));

        // Restarting the level clears every remaining sound, the UI channel included.
        Play.Do("call GameMenu BT_Pause", "call PauseMenu BT_Restart");
        Assert.Null(Fx("portal_loop"));
        Assert.Null(Fx("tapByOther"));
        Play.NoErrors();
    }

    [Fact]
    public void SoundPlayPlaysOnStartByNameOrARandomNumberedVariant()
    {
        Play.Level();
        Play.Do("wait 1");
        // Fields are set after AddComponent but before the next frame, and the start-up play reads
        // them then.
        var play = new GameObject("Speaker").AddComponent<SoundPlay>();
        (play.playOnAwake, play.soundName, play.loop) = (true, "cookie", true);
        Engine.Frame();
        Assert.True(Fx("cookie").loop && Fx("cookie").isPlaying);

        // With no argument the clip is soundName again, so cookie counts two (the looping one plus
        // this), and portal one.
        play.PlaySound();
        play.PlaySound("portal");
        Assert.Equal((2, 1), (Count("cookie"), Count("portal")));
        // Thirty random picks with the prefix candy_ must all land on variants 1 to 3, and each
        // variant must come up at least once.
        for (int i = 0; i < 30; i++) play.PlaySoundRnd("candy_");
        Assert.Equal(30, Count("candy_1") + Count("candy_2") + Count("candy_3"));
        Assert.All(new[] { "candy_1", "candy_2", "candy_3" }, c => Assert.NotEqual(0, Count(c)));
        Play.NoErrors();
    }

    [Fact]
    public void TheSettingsMenuWalksTheLanguagesAndTextsFollowAtOnce()
    {
        Play.Menu();
        var play = Play.Obj("ButtonPlay").GetComponent<Text>();
        Assert.Equal(LocalisationManager.Language.ZH_CN, LocalisationManager.CurLang);
        Assert.Equal("开始", play.text);

        Play.Do("call MainMenu BT_Settings");
        var language = Play.Menus.gameSettingsMenu.transform.Find("Plate/Plate/Language").gameObject;
        // The Language row is switched on by hand, since Play.Do refuses buttons that are hidden.
        language.SetActive(true);
        // Next from ZH_CN is JA; the label, the stored "lang" key and the play button's text
        // change at once, with no frame.
        Play.Do("call GameSettingsMenu BT_NextLanguage");
        Assert.Equal("プレイ", play.text);
        Assert.Equal("JA", language.GetComponentInChildren<Text>().text);
        Assert.Equal("JA", PlayerPrefs.GetString("lang"));
        // Two steps back from JA pass ZH_CN and land on PT.
        Play.Do("call GameSettingsMenu BT_PrevLanguage", "call GameSettingsMenu BT_PrevLanguage");
        Assert.Equal("Jogar", play.text);
        Assert.Equal("PT", PlayerPrefs.GetString("lang"));

        // Applies the step ten times and records the language after each step, space-separated.
        string Walk(System.Action step) { return string.Join(" ", Enumerable.Range(0, 10).Select(i => { step(); return LocalisationManager.CurLang.ToString(); })); }
        LocalisationManager.SetLanguage("EN");
        // From EN, ten Next steps visit ten languages and return to EN, and Prev visits them in
        // the reverse order.
        Assert.Equal("DE ES FR RU IT PT ZH_CN JA KO EN", Walk(LocalisationManager.NextLangugage));
        Assert.Equal("KO JA ZH_CN PT IT RU FR ES DE EN", Walk(LocalisationManager.PrevLangugage));

        // VI is not in that ten-language cycle but can be set directly; setting CurLang needs a
        // frame before texts and fonts follow.
        LocalisationManager.CurLang = LocalisationManager.Language.VI;
        Engine.Frame();
        Assert.Equal(("Chơi", "Arial"), (play.text, play.font.name));
        LocalisationManager.CurLang = LocalisationManager.Language.EN;
        Engine.Frame();
        Assert.Equal(("Play", "Default"), (play.text, play.font.name));
        Play.NoErrors();
    }

    [Fact]
    public void ResetClearsProgressButKeepsTalesAdsAndSoundAndCancelKeepsAll()
    {
        Play.Menu();
        // Level 1-1 saved open with three stars gives TotalStars of 3 below; the other arguments
        // are not asserted.
        Progress.SaveLevel(1, 1, true, new System.Collections.Generic.List<int> { 1, 1, 1 }, 100, 10);
        (Progress.Coins, Progress.Energy, Progress.Alarmy, Progress.Ads) = (50, 2, 1, 0);
        Progress.SetTale(3);
        // The sound click happens before the reset, so its stored state can show the reset keeps
        // it; closing the reset menu keeps stars and coins.
        Play.Do("call MainMenu BT_Settings", "call SoundButton BT_Click", "call GameSettingsMenu BT_ClearProgress", "call ResetMenu BT_Close");
        Assert.False(Play.Menus.resetMenu.gameObject.activeSelf);
        Assert.Equal((3, 50), (Progress.TotalStars(), Progress.Coins));

        Play.Do("call GameSettingsMenu BT_ClearProgress");
        Assert.True(Play.Menus.resetMenu.onScene);
        Play.Do("call ResetMenu BT_Ok");
        Assert.False(Play.Menus.resetMenu.gameObject.activeSelf);
        // After Ok, only level 1-1's stars and level 1-2's opening are cleared, and coins, energy
        // and alarms return to 0, 5 and 3.
        Assert.Equal((0, 0, 0), (Progress.TotalStars(), Progress.LoadLevel(1, 1, "star1"), Progress.LoadLevel(1, 2, "open")));
        Assert.Equal((0, 5, 3), (Progress.Coins, Progress.Energy, Progress.Alarmy));
        Assert.True(Progress.GetTale(3));
        Assert.False(Progress.GetTale(2));
        Assert.Equal(0, Progress.Ads);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("music"), PlayerPrefs.GetInt("sfx")));
        Play.NoErrors();
    }

    [Fact]
    public void RestorePurchasesGrantsOwnedTalesAndEulaOpensItsAddress()
    {
        Play.Menu();
        // Of the two owned products, restoring grants tale 4, and the coins stay 0, so "500" adds
        // nothing here.
        UnityPurchasing.owned = () => new[] { "World4", "500" };
        Play.Do("call MainMenu BT_Settings");
        var settings = (GameSettingsMenu)Play.Menus.gameSettingsMenu;
        // Opening an address shows up as an OpenURL line in the captured log.
        string log = Play.Log(() => Play.Run(() => { settings.BT_RestorePurchases(); settings.BT_EULA(); }));
        Assert.True(Progress.GetTale(4));
        Assert.Equal(0, Progress.Coins);
        Assert.Contains("OpenURL: http://dalvetix.com/PrivacyPolicy.html", log);
        Play.NoErrors();
    }

    [Fact]
    public void CreditsOpenTheirAddressesAndElevenLogoTapsOpenTheDebugMenuOnClose()
    {
        Play.Menu();
        Play.Do("call MainMenu BT_Credits");
        string log = Play.Log(() => Play.Do("call CreditsMenu BT_Terms", "call CreditsMenu BT_Privacy"));
        Assert.Contains("OpenURL: http://www.samplepublisher.example/public/user_agreement.html", log);
        Assert.Contains("OpenURL: http://www.samplepublisher.example/public/fq/privacy_policy_fq_zsxcl_20211022.html", log);

        // Ten logo taps are one too few: closing credits leaves the debug menu off.
        for (int i = 0; i < 10; i++) Play.Do("call CreditsMenu BT_Logo");
        Play.Do("call CreditsMenu BT_Close");
        Assert.False(Play.Menus.creditsMenu.gameObject.activeSelf);
        Assert.False(Play.Menus.debugMenu.onScene);

        Play.Do("call MainMenu BT_Credits");
        // Eleven taps within one visit open the debug menu when the credits close.
        for (int i = 0; i < 11; i++) Play.Do("call CreditsMenu BT_Logo");
        Play.Do("call CreditsMenu BT_Close");
        Assert.True(Play.Menus.debugMenu.onScene);
        Play.NoErrors();
    }

    [Fact]
    public void DebugMenuOpensAllLevelsClearsProgressTogglesFpsAndHidesTheGameMenu()
    {
        Play.Menu();
        var debug = (DebugMenu)Play.Menus.debugMenu;
        Play.Run(((MainMenu)Play.Menus.mainMenu).BT_Ads);
        Play.Do("call DebugMenu BT_OpenLevels");
        // For stages 1, 2 and 5, the last level (15, 30, 30) must be open with all three stars.
        foreach (var (stage, last) in new[] { (1, 15), (2, 30), (5, 30) })
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "open", "star1", "star2", "star3" }.Select(v => Progress.LoadLevel(stage, last, v)));

        Play.Do("call DebugMenu BT_ClearProgress");
        // Clearing leaves only level 1-1 open, and with no stars.
        Assert.Equal((1, 0, 0), (Progress.LoadLevel(1, 1, "open"), Progress.LoadLevel(1, 2, "open"), Progress.LoadLevel(1, 1, "star1")));

        bool fps = debug.fps.activeSelf;
        Play.Do("call DebugMenu BT_FPS");
        Assert.Equal(!fps, debug.fps.activeSelf);
        // A second FPS toggle restores the starting state, and hiding the menu shows up as alpha 0
        // on the game menu's CanvasGroup.
        Play.Do("call DebugMenu BT_FPS", "call DebugMenu BT_DisableMenu", "call DebugMenu BT_Ads");
        Assert.Equal(fps, debug.fps.activeSelf);
        Assert.Equal(0f, Play.Menus.gameMenu.GetComponent<CanvasGroup>().alpha);
        Play.NoErrors();
    }

    [Fact]
    public void DeveloperSettingsSlidersShowTheirValuesApplyOnCloseAndItsButtonAddsCandies()
    {
        Play.Menu();
        var menu = (SettingsMenu)Play.Menus.settingsMenu;
        menu.Show();
        Engine.Frame();
        // The labels are read after one frame, once the menu has filled them from its sliders.
        Assert.Equal(("Quality: 2", "FPS: 60", "Scale 75% of screen"), (menu.qualityText.text, menu.fpsText.text, menu.scaleText.text));

        (menu.SL_quiality.value, menu.SL_currentFPS.value, menu.SL_sizeOfScreen.value) = (4, 30, 50);
        // Moving the sliders updates the labels at once, yet the frame rate stays 60 until the
        // menu closes.
        Assert.Equal(("Quality: 4", "FPS: 30", "Scale 50% of screen"), (menu.qualityText.text, menu.fpsText.text, menu.scaleText.text));
        Assert.Equal(60, Application.targetFrameRate);
        menu.BT_IDDQDID();
        Assert.Equal(1000, Progress.Coins);

        menu.BT_Close();
        Play.Do("wait 0.1");
        Assert.False(menu.gameObject.activeSelf);
        // On close the values apply: quality 4, 30 fps and a scale of 0.5, which from the 1080 by
        // 1920 screen gives 540 by 960.
        Assert.Equal((4, 30, 0.5f), (QualitySettings.GetQualityLevel(), Application.targetFrameRate, GameManager.instance.scaleOfScreen));
        Assert.Equal((540, 960), (Screen.width, Screen.height));
        // Put back to 2, the level the menu showed at the start.
        QualitySettings.SetQualityLevel(2);
        Play.NoErrors();
    }

    [Fact]
    public void EscapeShowsTheQuitMenuOnceCancelGivesTapsBackAndOkSchedulesRemindersAndQuits()
    {
        Play.Level();
        // Taps are blocked first, so closing the quit menu can be seen to give them back.
        Universe.instance.canTap = false;
        string log = Play.Log(() => Play.Do("key Escape", "key Escape"));
        // Two Escape presses log exactly one show of the quit menu.
        Assert.Single(log.Split('\n').Where(l => l.Trim() == "show:QuitMenu"));
        Assert.True(Play.Menus.quitMenu.onScene);
        Play.Do("call QuitMenu BT_Close");
        Assert.False(Play.Menus.quitMenu.gameObject.activeSelf);
        Assert.True(Universe.instance.canTap);

        // Ok requests quitting and schedules two reminders, at 28800 and 172800 seconds.
        Play.Do("key Escape", "call QuitMenu BT_Ok");
        Assert.True(Application.quitRequested);
        Assert.Equal(new[] { 28800.0, 172800.0 }, NotificationManager.scheduled.Select(n => n.delay.TotalSeconds));
        Play.NoErrors();
    }

    [Fact]
    public void BackgroundSchedulesEachReminderInSecondsWithItsTextsAndComingBackCancels()
    {
        Play.Menu();
        // Two pauses in a row still leave only two reminders, each with its fixed title and
        // message.
        Play.Do("pause", "pause");
        Assert.Equal(new[] { (28800.0, "Energy is full", "Junior is ready to play again!"), (172800.0, "Senior is sleeping", "Come back and wake him up!") },
            NotificationManager.scheduled.Select(n => (n.delay.TotalSeconds, n.title, n.message)));
        // Resuming cancels every scheduled reminder.
        Play.Do("resume");
        Assert.Empty(NotificationManager.scheduled);

        var local = LocalNotification.instance;
        local.useLocalisation = true;
        // With localisation on, the titles and messages come from their ids, so the plain title
        // "x" is replaced by the text for "play".
        local.notifications = new[]
        {
            new TimerMap.TimerEntry { unit = TimerMap.TimerEntry.Unit.Week, time = 1, title = "x", title_ID_localised = "play", descriptions_ID_localised = "win_3" },
            new TimerMap.TimerEntry { time = 30, title_ID_localised = "part_1", descriptions_ID_localised = "win_0" },
        };
        Play.Do("pause");
        // Week with time 1 gives 7 × 24 × 3600 = 604800 seconds, and the entry with no unit gives
        // 30, so by default the time counts in seconds.
        Assert.Equal(new[] { (604800.0, "开始", LocalisationManager.GetValue("win_3")), (30.0, LocalisationManager.GetValue("part_1"), LocalisationManager.GetValue("win_0")) },
            NotificationManager.scheduled.Select(n => (n.delay.TotalSeconds, n.title, n.message)));
        Play.NoErrors();
    }

    [Fact]
    public void TheNotificationMenuInALevelRegistersOnOkAndBothButtonsGiveTapsBack()
    {
        Play.Level();
        foreach (var button in new[] { "BT_Ok", "BT_Close" })
        {
            // The coroutine is started by name, and the one-second wait lets the menu appear and
            // block taps.
            Universe.instance.StartCoroutine("c_ShowNotificationMenu");
            Play.Do("wait 1");
            Assert.True(Play.Menus.notificationMenu.onScene);
            Assert.False(Universe.instance.canTap);
            string log = Play.Log(() => Play.Do("call NotificationMenu " + button));
            // Only Ok logs notification_Registered, while both buttons close the menu and give
            // taps back.
            Assert.Equal(button == "BT_Ok", log.Contains("notification_Registered"));
            Assert.False(Play.Menus.notificationMenu.gameObject.activeSelf);
            Assert.True(Universe.instance.canTap);
        }
        // After one pass with each button the counter stands at 2.
        Assert.Equal(2, Progress.Notification);
        Play.NoErrors();
    }
}
