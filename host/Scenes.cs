// The host's scenes: what the Unity editor's scenes and inspector would hold for the game's scripts.
// Preloader, Game (every manager and menu), Cartoon_<stage> and one level layout for every
// Level_<stage>_<level>. Fill gives a component's unset GameObject, Text, Image... fields blank
// child objects named after the field; lists, links and settings are set by hand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SimpleTween;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code when the engine loads a scene registered here, and records
/// every button it wires in Handlers so that Commands.Call can find the button for a handler by
/// menu, method and argument.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each builder lambda ignores its argument, so every Cartoon_ and Level_ scene gets the
        // same objects whatever its stage or level number. Program.Start calls Register before it
        // loads Preloader.
        Engine.AddScene("Preloader", _ => Preloader());
        Engine.AddScene("Game", _ => Game());
        Engine.AddScene("Cartoon_*", _ => Cartoon());
        Engine.AddScene("Level_*_*", _ => Level());
    }

    /// <summary>Busy while a SimpleTween or an iTween runs, besides what the engine knows.</summary>
    public static bool Tweening()
    {
        // The SimpleTweener runner is only created by the first AddTween, so a null here means
        // nothing has been tweened yet rather than an error.
        var tweener = UnityEngine.Object.FindObjectOfType<SimpleTweener>();
        // Any live iTween component counts as busy. SimpleTweener removes a tween in its Update
        // once it reports finished, so a non-zero count means some tween is still running or still
        // waiting out its delay.
        return UnityEngine.Object.FindObjectsOfType<iTween>().Length > 0 || (tweener != null && tweener.tweens.Count > 0);
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        // Because SetParent keeps local values, x and y are relative to the parent, and z is
        // always 0.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Walks from the component's own type up to, but not including, MonoBehaviour. DeclaredOnly
    /// makes each level report only its own fields, so no field is visited twice.
    /// </summary>
    static T Fill<T>(T c, params string[] skip) where T : Component
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // Fields hidden from the inspector, fields that already hold a Unity object and
                // names in skip are left alone, so hand-set values survive and a second Fill
                // changes nothing.
                if (f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) as UnityEngine.Object != null || skip.Contains(f.Name)) continue;
                // An Animator field named ani or animator reuses, or adds, the Animator on the
                // component's own object; any other Animator field gets its own child object.
                if (f.FieldType == typeof(Animator))
                    f.SetValue(c, f.Name == "ani" || f.Name == "animator" ? c.GetComponent<Animator>() ?? c.gameObject.AddComponent<Animator>() : Add<Animator>(f.Name, c.transform));
                else if (f.FieldType == typeof(GameObject))
                    f.SetValue(c, Obj(f.Name, c.transform));
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Namespace != null && f.FieldType.Namespace.StartsWith("UnityEngine"))
                    f.SetValue(c, Obj(f.Name, c.transform).AddComponent(f.FieldType));
            }
        // Returns the component so that calls nest, as in Fill(Add<T>(...)).
        return c;
    }

    /// <summary>Each button the host built, with the handler and argument that the inspector wires to it.</summary>
    public static readonly List<(Button button, Component target, string method, string arg)> Handlers = new List<(Button, Component, string, string)>();

    /// <summary>
    /// Reuses a Button already on the object, so wiring the same object twice adds a second
    /// listener to one button. The click runs Engine.Call with the captured target, method and
    /// argument.
    /// </summary>
    static void Wire(GameObject g, Component target, string method, object arg = null)
    {
        var b = g.GetComponent<Button>() ?? g.AddComponent<Button>();
        b.onClick.AddListener(() => Engine.Call(target, method, arg));
        // The argument is stored as text so that Commands.Call can compare it with the command's
        // word. For example, Toggle(menu, 2) wires the int 1, stored as "1", which "call StageMenu
        // BT_Toggle 1" matches.
        Handlers.Add((b, target, method, arg?.ToString()));
    }

    static void Buy(Component menu, params (GameObject button, string value)[] buttons)
    {
        // Every button of one menu calls the same BT_Buy, so only the value tells them apart;
        // "call ShopMenu BT_Buy pack_2" presses the object of Bt2_text.
        foreach (var (button, value) in buttons) Wire(button, menu, "BT_Buy", value);
    }

    static GameObject Toggle(Menu menu, int number)
    {
        var toggle = Add<BToggle>("Toggle" + number, menu.transform);
        toggle.toggle = Obj("On", toggle.transform);
        // The object is named from 1 but BT_Toggle gets a zero-based index: Toggle1 passes 0 and
        // Toggle6 passes 5.
        Wire(toggle.gameObject, menu, "BT_Toggle", number - 1);
        return toggle.gameObject;
    }

    static void PageButtons(Menu menu, GameObject left, GameObject right, GameObject noAds)
    {
        Wire(left, menu, "BT_Left");
        Wire(right, menu, "BT_Right");
        // The no-ads button of a page menu calls BT_Shop on that menu, not a buy handler.
        Wire(noAds, menu, "BT_Shop");
    }

    static UnityEvent Event(UnityAction action)
    {
        // Wraps one action in a UnityEvent for fields that the inspector would otherwise fill with
        // a persistent listener.
        var e = new UnityEvent();
        e.AddListener(action);
        return e;
    }

    static GameObject Prefab(string name)
    {
        // Engine.Prefab gets a factory that builds a blank object with the given name, not a ready
        // object.
        return Engine.Prefab(() => new GameObject(name));
    }

    static Sprite Art(string name)
    {
        // A blank 4×4 texture with a centred pivot; only the name set by Named tells these sprites
        // apart.
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)).Named(name);
    }

    static Sprite Named(this Sprite s, string name) { s.name = name; return s; }

    /// <summary>
    /// Builds five new sprites, cookie_1 to cookie_5, on every call, so the game menu and each
    /// level's cookie hold separate lists.
    /// </summary>
    static List<Sprite> Cookies() { return Enumerable.Range(1, 5).Select(i => Art("cookie_" + i)).ToList(); }

    static T MenuOf<T>(Transform canvas, string name = null) where T : Menu
    {
        // The object takes the type's name unless one is given, as with Levels3Menu. Fill runs
        // first, so an ani or animator field has already put an Animator on the menu object.
        var menu = Fill(Add<T>(name ?? typeof(T).Name, canvas));
        var ani = menu.GetComponent<Animator>() ?? menu.gameObject.AddComponent<Animator>();
        // Only menus that declare a public A_Hide get this event. State 1 is the same number that
        // AwardGUI sets to hide itself.
        if (typeof(T).GetMethod("A_Hide") != null) ani.AddEvent(1, "A_Hide");
        return menu;
    }

    static SoundButton SoundButtonOf(Transform parent)
    {
        // The main, game settings and pause menus each get an object named SoundButton.
        // GameObject.Find returns only active objects, so which one a command reaches depends on
        // which menu is active.
        var button = Fill(Add<SoundButton>("SoundButton", parent));
        // Wired to its own BT_Click rather than to the menu, so commands name the SoundButton
        // object itself.
        Wire(button.gameObject, button, "BT_Click");
        return button;
    }

    // ---- Preloader ----

    static void Preloader()
    {
        var preloader = Fill(Add<Preloader>("Preloader"));
        preloader.gameObject.AddComponent<Animator>();
        // Names the next scene, which is the Game builder registered above.
        preloader.sceneToLoad = "Game";
        Add<Text>("Text", Obj("Image", preloader.transform).transform);
        var script = Fill(Add<PreloaderScript>("PreloaderScript"));
        // loading is a GameObject field that Fill filled with a blank child, so its Text is added
        // by hand. Both objects then start hidden.
        script.loading.AddComponent<Text>();
        script.dots.SetActive(false);
        script.loading.SetActive(false);
    }

    // ---- Game ----

    static void Game()
    {
        // SoundManager first: it loads the sound choice in Start, before the main menu shows its button.
        var sound = Add<SoundManager>("SoundManager");
        // The five groups share one mixer.
        var mixer = new AudioMixer { name = "Mixer" };
        sound.MusicAudioMixerGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer };
        sound.SoundsAudioMixerGroup = new AudioMixerGroup { name = "Sounds", audioMixer = mixer };
        sound.SoundFX1AudioMixerGroup = new AudioMixerGroup { name = "FX1", audioMixer = mixer };
        sound.SoundFX2AudioMixerGroup = new AudioMixerGroup { name = "FX2", audioMixer = mixer };
        sound.SoundFXUIAudioMixerGroup = new AudioMixerGroup { name = "UI", audioMixer = mixer };
        // Mono clips at 44100 Hz. Music clips hold 44100 × 60 = 2,646,000 samples, which is one
        // minute; every other clip holds 44100 samples, one second.
        sound.sounds = new[] { "musicMenu", "musicGame", "button_1", "button_2", "cookie", "elevator", "portal", "tapByOther",
            "jennyDead", "candy_1", "candy_2", "candy_3", "MoveOut", "elevator_loop", "elevator_loop_2", "portal_loop" }
            .Select(n => AudioClip.Create(n, n.StartsWith("music") ? 44100 * 60 : 44100, 1, 44100, false)).ToArray();

        var gm = Add<GameManager>("GameManager");
        gm.enableAnalytics = true;
        gm.countOfStartBoosters = 3;
        gm.countOfBoosters_Pack1 = 3;
        gm.countOfBoosters_Pack2 = 10;
        gm.price_countOfBoosters_Pack1 = 100;
        gm.price_countOfBoosters_Pack2 = 250;
        gm.countOfEnergy = 5;
        gm.timeToRestoreEnergy = 20;
        gm.incraseTimerOfAds = 30;
        gm.timeAdsVideo = 30;
        gm.timeAdsVideo2 = 30;
        gm.timeAdsCoins = 60;
        gm.packOfCoins1 = 500;
        gm.packOfCoins2 = 2000;
        gm.packOfFreeCoins = 50;
        gm.priceOfEnergy = 100;
        gm.priceOfSkipLevel = 50;
        gm.priceOfUnlockStage = 300;
        // Five thresholds, rising by 30 from 0.
        gm.starsForOpenStage = new List<int> { 0, 30, 60, 90, 120 };
        gm.version = "1.0";

        // Only Game wires buttons, so if Game is built again, clearing here drops entries whose
        // buttons belonged to the earlier build before the menus add new ones.
        Handlers.Clear();
        var mm = Add<MenuManager>("MenuManager");
        var canvas = Obj("Canvas").transform;
        gm.mainCanvas = canvas.gameObject.AddComponent<CanvasScaler>();
        // A portrait reference size of 900×1600, kept on the game manager as mainCanvas.
        gm.mainCanvas.referenceResolution = new Vector2(900, 1600);
        mm.canvas = canvas.gameObject;

        var loc = Add<LocalisationManager>("LocalisationManager");
        loc.defaultFont = new Font("Default");

        var ads = Add<AdsManager>("AdsManager");
        (ads.next, ads.restart, ads.exit) = (Event(gm.ads_Next), Event(gm.ads_Restart), Event(gm.ads_Exit));
        (ads.noVideoAds, ads.showHalfShutter, ads.hideHalfShutter) = (Event(gm.NoVideo), Event(gm.ShowHalfShutter), Event(gm.HideHalfShutter));
        // The single rewarded item, skip, calls GameManager.SkipLevel on success. Its failure
        // event has no listener.
        ads.rewardedItem = new[] { new AdsGiftMap.AdsGiftEntry { Name = "skip", giftEvent = Event(gm.SkipLevel), badGiftEvent = new UnityEvent() } };

        Add<AnalyticsManager>("AnalyticsManager");
        var social = Add<SocialManager>("SocialManager");
        // Each tuple is id, shown name and step count. The image is a blank sprite named after the
        // id.
        social.achievements = new[]
        {
            ("pop1", "First Pop", 1), ("pop2", "Popper", 50), ("pop3", "Pop Master", 500), ("world1", "Tale 1 Hero", 1),
            ("world2", "Tale 2 Hero", 1), ("world3", "Tale 3 Hero", 1), ("world4", "Tale 4 Hero", 1), ("world5", "Tale 5 Hero", 1),
            ("Pupil", "Pupil", 1), ("Yoggi", "Yoggi", 1), ("Dogged", "Dogged", 1), ("WakeUp", "Wake Up!", 1),
            ("MadHat", "Mad Hat", 1), ("Follower", "Follower", 1),
        }.Select(a => new AchievementMap.AchievementEntry { Name = a.Item1, localName = a.Item2, countOfSteps = a.Item3, localImage = Art(a.Item1) }).ToArray();

        var links = Add<LinksManager>("LinksManager");
        links.idGame_android = "com.samplestudio.junior";
        links.id_game_2_android = "com.samplestudio.junior2";
        Add<CountSystem>("CountSystem");
        Add<EnergyTimer>("EnergyTimer");
        Add<TimerCoins>("TimerCoins");
        Add<TimerVideo>("TimerVideo");
        Add<TimerVideoTrick>("TimerVideoTrick");
        var notifications = Add<LocalNotification>("LocalNotification");
        notifications.notifications = new[]
        {
            new TimerMap.TimerEntry { unit = TimerMap.TimerEntry.Unit.Hour, time = 8, title = "Energy is full", descriptions = "Junior is ready to play again!" },
            new TimerMap.TimerEntry { unit = TimerMap.TimerEntry.Unit.Day, time = 2, title = "Senior is sleeping", descriptions = "Come back and wake him up!" },
        };
        Add<FirebaseManager>("FirebaseManager");
        var promo = Fill(Add<CrossPromoManager>("CrossPromoManager", canvas));
        // The promo's Animator is added by hand here, with a lowercase a_Hide event on state 2.
        promo.gameObject.AddComponent<Animator>().AddEvent(2, "a_Hide");
        promo.urlPromo = Environment.GetEnvironmentVariable("PROMO_URL") ?? new Uri(Path.Combine(AppContext.BaseDirectory, "Resources", "CROSS_PROMO.json")).AbsoluteUri;
        var background = Add<Background>("Background");
        // Six blank children, Background0 to Background5.
        background.backgrounds = Enumerable.Range(0, 6).Select(i => Obj("Background" + i, background.transform)).ToList();
        Add<StoreManager>("StoreManager");
        Add<Screenshoter>("Screenshoter");
        Add<ReadJson>("ReadJson");

        // The menus come before the shutter and award pop-up, so those two follow every menu among
        // the canvas children.
        Menus(mm, canvas);

        mm.shutter = Fill(Add<Shutter>("Shutter", canvas));
        mm.shutter.gameObject.AddComponent<CanvasGroup>();
        mm.awardGUI = Fill(Add<AwardGUI>("AwardGUI", canvas));
        // ani was filled by Fill on the pop-up's own object. AwardGUI's coroutine sets state 1,
        // whose A_Hide event deactivates it.
        mm.awardGUI.ani.AddEvent(1, "A_Hide");
        // Starts inactive; ShowAward activates it when shown.
        mm.awardGUI.gameObject.SetActive(false);
    }

    static void Menus(MenuManager mm, Transform canvas)
    {
        var main = MenuOf<MainMenu>(canvas);
        main.soundButton = SoundButtonOf(main.transform);
        Wire(Obj("ButtonFacebook", main.transform), main, "BT_FacebookLogin");
        Wire(Obj("ButtonRate", main.transform), main, "BT_RateMe");
        Wire(main.trickButton, main, "BT_Ads");
        // Wired first, then hidden, so the button only works once something shows it.
        main.trickButton.SetActive(false);
        Add<Text>("ButtonPlay", main.transform).gameObject.AddComponent<LocalisedText>().ID = "play";
        mm.mainMenu = main;

        mm.gdprMenu = MenuOf<GDPRMenu>(canvas);

        // A Slider's range starts at 0..1, so each range is set before any listener is added.
        var settings = MenuOf<SettingsMenu>(canvas);
        (settings.SL_quiality.minValue, settings.SL_quiality.maxValue) = (0, 5);
        (settings.SL_currentFPS.minValue, settings.SL_currentFPS.maxValue) = (30, 60);
        (settings.SL_sizeOfScreen.minValue, settings.SL_sizeOfScreen.maxValue) = (50, 100);
        // Listeners drop the new value and pass the slider itself to the menu's handler.
        settings.SL_quiality.onValueChanged.AddListener(v => settings.SL_Quality(settings.SL_quiality));
        settings.SL_currentFPS.onValueChanged.AddListener(v => settings.SL_FPS(settings.SL_currentFPS));
        settings.SL_sizeOfScreen.onValueChanged.AddListener(v => settings.SL_SizeOfScreen(settings.SL_sizeOfScreen));
        mm.settingsMenu = settings;

        var gameSettings = MenuOf<GameSettingsMenu>(canvas);
        gameSettings.soundButton = SoundButtonOf(gameSettings.transform);
        // Builds the nested path Plate/Plate/Language under the menu, holding Value, Prev and
        // Next.
        var plate = Obj("Plate", Obj("Plate", gameSettings.transform).transform).transform;
        var language = Obj("Language", plate).transform;
        Add<LocalisationButton>("Value", language).gameObject.AddComponent<Text>();
        Wire(Obj("Prev", language), gameSettings, "BT_PrevLanguage");
        Wire(Obj("Next", language), gameSettings, "BT_NextLanguage");
        Wire(Obj("ButtonCredits", plate), gameSettings, "BT_Credits");
        Wire(gameSettings._RestorePurchases, gameSettings, "BT_RestorePurchases");
        Wire(gameSettings._Eula, gameSettings, "BT_EULA");
        mm.gameSettingsMenu = gameSettings;

        mm.creditsMenu = MenuOf<CreditsMenu>(canvas);
        mm.quitMenu = MenuOf<QuitMenu>(canvas);
        mm.resetMenu = MenuOf<ResetMenu>(canvas);
        mm.stageMenu = StageMenu(canvas);
        // Builds Levels1Menu to Levels5Menu, one for each stage 1 to 5, in that order.
        var levels = Enumerable.Range(1, 5).Select(stage => LevelsMenu(canvas, stage)).ToList();
        (mm.levels1Menu, mm.levels2Menu, mm.levels3Menu, mm.levels4Menu, mm.levels5Menu) = (levels[0], levels[1], levels[2], levels[3], levels[4]);

        var shop = MenuOf<ShopMenu>(canvas);
        // Bt1_text and Bt2_text are Text fields filled by Fill, so their objects become the pack
        // buttons.
        Buy(shop, (shop.Bt1_text.gameObject, "pack_1"), (shop.Bt2_text.gameObject, "pack_2"), (shop.buttonAds, "no_ads"), (shop.freeCoins, "pack_free"));
        mm.shopMenu = shop;

        var inform = MenuOf<InformMenu>(canvas);
        inform.info.text = "No video is available now. Please try again later.";
        inform.buttonOk.text = "OK";
        mm.informMenu = inform;

        var hud = MenuOf<HUDMenu>(canvas);
        hud.countOfCoins.text = "0";
        mm.HUDMenu = hud;

        var energy = MenuOf<EnergyMenu>(canvas);
        Buy(energy, (energy.paidCoins, "energy_buy"), (energy.freeCoins, "energy_free"));
        mm.energyMenu = energy;

        var boosters = MenuOf<BoostersMenu>(canvas);
        Buy(boosters, (boosters.paidCoins_1, "alarmy_buy_1"), (boosters.paidCoins_2, "alarmy_buy_2"), (boosters.freeCoins, "pack_free"));
        mm.boostersMenu = boosters;

        var removeAds = MenuOf<RemoveAdsMenu>(canvas);
        Buy(removeAds, (removeAds.buttonAds, "no_ads"), (removeAds.freeCoins, "pack_free"));
        mm.removeAdsMenu = removeAds;

        mm.newBoostersMenu = MenuOf<NewBoosterMenu>(canvas);

        var game = MenuOf<GameMenu>(canvas);
        game.cookies = Cookies();
        // These GameObject fields were filled with blank children, so each gets its Image by hand.
        game.iconCookieUp.AddComponent<Image>();
        game.iconCookieDown.AddComponent<Image>();
        Wire(game.skipButton, game, "BT_SkipLevel");
        mm.gameMenu = game;

        var cartoon = MenuOf<CartoonMenu>(canvas);
        cartoon.ani.AddEvent(0, "ShowText");
        mm.cartoonMenu = cartoon;

        var pause = MenuOf<PauseMenu>(canvas);
        pause.soundButton = SoundButtonOf(pause.transform);
        mm.pauseMenu = pause;

        mm.rateMenu = MenuOf<RateMenu>(canvas);
        var feedback = MenuOf<FeedbackMenu>(canvas);
        feedback.minutesBeforeAutoShow = 3;
        mm.feedbackMenu = feedback;
        mm.awardsMenu = MenuOf<AwardsMenu>(canvas);
        mm.notificationMenu = MenuOf<NotificationMenu>(canvas);
        mm.debugMenu = MenuOf<DebugMenu>(canvas);
        mm.deductEnergyMenu = MenuOf<DeductEnergyMenu>(canvas);
        // This menu, and the add-items menu below, also run A_Hide on state 0.
        mm.deductEnergyMenu.GetComponent<Animator>().AddEvent(0, "A_Hide");
        var addItems = MenuOf<AddItemsMenu>(canvas);
        addItems.ani.AddEvent(0, "A_Hide");
        addItems.textIcon.AddComponent<Text>();
        mm.addItemsMenu = addItems;
        var unlock = MenuOf<UnlockTaleMenu>(canvas);
        Buy(unlock, (unlock.paidCoins, "tale_buy"), (unlock.freeCoins, "pack_free"));
        mm.unblockTaleMenu = unlock;
        mm.processingMenu = MenuOf<ProcessingMenu>(canvas);
        mm.skipLevelMenu = MenuOf<SkipLevelMenu>(canvas);
        // The win menu gets the HUD so that its coins fly to the HUD's coin counter.
        mm.winMenu = WinMenu(canvas, hud);
    }

    static StageMenu StageMenu(Transform canvas)
    {
        var menu = MenuOf<StageMenu>(canvas);
        menu.stageMenu.name = "Pages";
        // Six pages: tales 1 to 5, then a sixth page.
        for (int i = 0; i < 6; i++)
        {
            int stage = i + 1;
            menu.toggles.Add(Toggle(menu, stage));

            var page = Fill(Add<Stage>("Stage" + stage, menu.stageMenu.transform));
            // Pages sit side by side one WW apart; the third page, i = 2, starts at 2 × WW.
            page.transform.localPosition = new Vector3(menu.WW * i, 0, 0);
            page.gameObject.AddComponent<Image>();
            // Moves the star counter under the plate that Fill made for it.
            page.countOfStars.transform.SetParent(page.plateStars.transform, false);
            menu.stages.Add(page.gameObject);
            // A tap anywhere on the page calls BT_Stage with the one-based stage, 1 to 6.
            Wire(page.gameObject, menu, "BT_Stage", stage);
            page.locker.AddComponent<Animator>();
            // Only tales 2 to 5 get an unlock button; tale 1 and the sixth page have none.
            if (stage >= 2 && stage <= 5) Wire(page.buttonShop, menu, "BT_UnlockTale", stage);
            page.Header.text = stage <= 5 ? "Tale " + stage : "Junior 2";
        }
        PageButtons(menu, menu.leftButton, menu.rightButton, menu.buttoNoAds);
        // The swipe component reaches the menu only through these events: DoTween, BT_Right and
        // BT_Left.
        var swipe = menu.gameObject.AddComponent<SwipeStageMenu>();
        (swipe.scriptMenu, swipe.menus) = (menu, menu.stageMenu);
        (swipe.doTween, swipe.BT_Right, swipe.BT_Left) = (Event(menu.DoTween), Event(menu.BT_Right), Event(menu.BT_Left));
        return menu;
    }

    static LevelsMenu LevelsMenu(Transform canvas, int stage)
    {
        var menu = MenuOf<LevelsMenu>(canvas, "Levels" + stage + "Menu");
        menu.stage = stage;
        menu.levelsMenu.name = "Pages";
        // Stage 1 has one page and every other stage has two, with 15 levels each, giving 15 or 30
        // buttons.
        int pages = stage == 1 ? 1 : 2;
        for (int p = 0; p < pages; p++)
        {
            menu.toggles.Add(Toggle(menu, p + 1));
            // Page p starts at WW × p, the same spacing as the stage pages.
            var plate = Obj("Page" + (p + 1), menu.levelsMenu.transform, menu.WW * p);
            menu.levelPlates.Add(plate);
            for (int level = 1; level <= 15; level++)
            {
                // Names restart at Level1 on each page and in each menu, so Find by name reaches
                // whichever matching object is active.
                var button = Fill(Add<LevelButton>("Level" + level, plate.transform));
                button.levelText.AddComponent<Text>();
                foreach (var star in new[] { button.star1, button.star2, button.star3 })
                {
                    // The three stars move under plateStars and show "*" as their text.
                    star.transform.SetParent(button.plateStars.transform, false);
                    star.AddComponent<Text>().text = "*";
                }
                // Each level button calls its own BT_StartLevel, not a handler of the menu.
                Wire(button.gameObject, button, "BT_StartLevel");
            }
        }
        PageButtons(menu, menu.leftButton, menu.rightButton, menu.buttoNoAds);
        var swipe = menu.gameObject.AddComponent<SwipeLevelsMenu>();
        (swipe.scriptMenu, swipe.menus) = (menu, menu.levelsMenu);
        (swipe.doTween, swipe.BT_Right, swipe.BT_Left) = (Event(menu.DoTween), Event(menu.BT_Right), Event(menu.BT_Left));
        return menu;
    }

    static WinMenu WinMenu(Transform canvas, HUDMenu hud)
    {
        // burst_fx and coinAnimation are skipped so that Fill makes no blank children for them;
        // both are set below.
        var menu = Fill(Add<WinMenu>("WinMenu", canvas), "burst_fx", "coinAnimation");
        // All four events go on state 0, in order: ShowStars 1, 2 and 3, then DoCoinAnimation.
        menu.ani.AddEvent(0, "ShowStars", 1).AddEvent(0, "ShowStars", 2).AddEvent(0, "ShowStars", 3).AddEvent(0, "DoCoinAnimation");
        menu.burst_fx = Prefab("StarBurst");
        Obj("PlateMoreGames", menu.transform);
        Wire(menu.buttoNoAds, menu, "BT_RemoveAds");
        Wire(menu.oneMoreStar, menu, "BT_OneMoreStar");
        var coins = Add<CoinsAnimation>("CoinsAnimation", menu.transform);
        coins.moveToObject = hud.countOfCoins.gameObject;
        // Ten coins, Coin1 to Coin10, each with an Image.
        for (int i = 0; i < 10; i++)
        {
            var coin = Add<Coin>("Coin" + (i + 1), coins.transform);
            coin.gameObject.AddComponent<Image>();
            coins.coins.Add(coin.gameObject);
        }
        menu.coinAnimation = coins;
        return menu;
    }

    // ---- Cartoon_<stage> ----

    static void Cartoon()
    {
        var cartoon = Add<Cartoon>("Cartoon");
        Add<CartoonJunior>("CartoonJunior", cartoon.transform);
    }

    // ---- Level_<stage>_<level> ----

    public static void Level()
    {
        var camera = Obj("Main Camera", null, 0, 0);
        // The tag lets Camera.main find this camera.
        camera.tag = "MainCamera";
        var universe = Add<Universe>("Universe");
        universe.mainCamera = camera.AddComponent<Camera>();
        camera.AddComponent<LevelCamera>();
        Add<CountOfPops>("CountOfPops").countOfPop = 1;

        // The vertical layout is Junior at 3, Monster at 2, Cookie at 0, Senior at -3 and DeadLine
        // at -8.
        var senior = Fill(Add<Senior>("Senior", null));
        senior.transform.localPosition = new Vector3(0, -3, 0);
        senior.gameObject.AddComponent<CheckStates>();
        senior.animator.AddEvent(3, "DoWin");
        // senior.senior is a child that Fill made; it gets a 2×1 box.
        senior.senior.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);

        // burst_fx and tutorial stay unfilled; burst_fx is set to a Cloud prefab below.
        var monster = Fill(Add<Monster>("Monster"), "burst_fx", "tutorial");
        monster.transform.localPosition = new Vector3(0, 2, 0);
        monster.animator.AddEvent(3, "DoCloud");
        monster.burst_fx = Prefab("Cloud");
        monster.iceMaterial = new PhysicsMaterial2D { name = "Ice", friction = 0 };
        monster.dynamicMaterial = new PhysicsMaterial2D { name = "Dynamic" };
        // Kinematic, so the body moves only when code moves it.
        monster.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        monster.gameObject.AddComponent<BoxCollider2D>();

        var junior = Fill(Add<Junior>("Junior"), "burstWings_fx", "tutorial");
        junior.transform.localPosition = new Vector3(0, 3, 0);
        junior.gameObject.AddComponent<CheckStates>();
        junior.animator.AddEvent(-1, "DoLose");
        junior.burstWings_fx = Prefab("Wings");
        // The only body left dynamic, so it falls under gravity.
        junior.gameObject.AddComponent<Rigidbody2D>();
        junior.gameObject.AddComponent<BoxCollider2D>();

        var cookie = Fill(Add<Cookie>("Cookie"));
        cookie.transform.localPosition = new Vector3(0, 0, 0);
        cookie.cookies = Cookies();
        cookie.gameObject.AddComponent<SpriteRenderer>();
        cookie.gameObject.AddComponent<MoveObjectByPoints>();
        cookie.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        // A small trigger with radius 0.3 reports overlaps without pushing bodies apart.
        var trigger = cookie.gameObject.AddComponent<CircleCollider2D>();
        (trigger.radius, trigger.isTrigger) = (0.3f, true);

        var deadLine = Add<DeadLine>("DeadLine");
        deadLine.transform.localPosition = new Vector3(0, -8, 0);
        deadLine.gameObject.AddComponent<SpriteRenderer>();
        var line = deadLine.gameObject.AddComponent<BoxCollider2D>();
        (line.size, line.isTrigger) = (new Vector2(40, 2), true);

        var spike = Add<Spike>("Spike");
        // Placed at (5, -3), level with Senior.
        spike.transform.localPosition = new Vector3(5, -3, 0);
        spike.gameObject.AddComponent<BoxCollider2D>();
    }
}
