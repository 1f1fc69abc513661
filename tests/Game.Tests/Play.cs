// Test helper: starts the game as the host does, on fresh state, and types the host's commands.
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A fresh player: empty PlayerPrefs (or the given file), then the start command.</summary>
    public static void Start(string prefsFile = null)
    {
        Engine.Reset();
        PlayerPrefs.UseFile(prefsFile);
        UnityPurchasing.pays = id => false;
        UnityPurchasing.owned = () => new string[0];
        NotificationManager.scheduled.Clear();
        Program.Start();
    }

    /// <summary>Started, consent given: the main menu is up.</summary>
    public static void Menu()
    {
        Start();
        Do("call GDPRMenu BT_Ok");
    }

    /// <summary>In level 1 of tale 1, through Play, the tale and the cartoon's Skip.</summary>
    public static void Level()
    {
        Menu();
        Do("call MainMenu BT_Play", "tap Stage1", "call CartoonMenu BT_Skip");
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    /// <summary>What a caller that no button is (a hidden button, a menu nothing opens) would do, then frames until idle.</summary>
    public static void Run(System.Action missingCaller)
    {
        missingCaller();
        Engine.RunUntilIdle(Scenes.Tweening);
    }

    public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    public static GameObject Obj(string name) { return GameObject.Find(name); }
    public static MenuManager Menus { get { return MenuManager.instance; } }
    public static GameMenu GameMenu { get { return (GameMenu)Menus.gameMenu; } }
    public static StageMenu StageMenu { get { return (StageMenu)Menus.stageMenu; } }
    public static AudioSource Music { get { return SoundManager.instance.transform.Find("Music").GetComponent<AudioSource>(); } }

    /// <summary>What the game logs (Debug.Log) while the action runs.</summary>
    public static string Log(System.Action action)
    {
        var before = System.Console.Out;
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        try { action(); } finally { System.Console.SetOut(before); }
        return log.ToString();
    }

    public static void NoErrors() { Assert.Equal(new List<string>(), Engine.Errors); }
}
