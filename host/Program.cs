// The start: does Unity's part and no more. It keeps PlayerPrefs in a file, loads the Preloader
// scene as a phone starts the game, then reads one command a line and runs frames until the game
// is idle. Commands: tap OBJECT, call OBJECT METHOD [ARG], touch OBJECT, swipe left|right,
// key Escape, wait SECONDS, pause, resume, screen, quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.UseFile(args.Length > 0 ? args[0] : "game.prefs");
        Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Commands.Run(line);
        }
        PlayerPrefs.Save();
    }

    /// <summary>Registers the scenes and starts the game from its first scene.</summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Preloader");
        Engine.RunUntilIdle(Scenes.Tweening);
    }
}

public static class Commands
{
    public static void Run(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        Console.WriteLine("> " + line.Trim());
        string target = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap": Tap(target); break;
            case "call": Call(target, words.ElementAtOrDefault(2), words.ElementAtOrDefault(3)); break;
            case "touch": Touch(target); break;
            case "swipe":
                float from = Screen.width * 0.8f, to = Screen.width * 0.1f;
                if (target == "right") (from, to) = (to, from);
                EasyTouch.Swipe(new Vector2(from, Screen.height / 2), new Vector2(to, Screen.height / 2));
                break;
            case "key":
                if (!Enum.TryParse(target, true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key)) { Console.WriteLine("unknown key: " + target); return; }
                Input.PressKey(key); break;
            case "wait":
                if (!float.TryParse(target, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds)) { Console.WriteLine("wait needs a number of seconds"); return; }
                Engine.RunFor(seconds); break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "screen": PrintScreen(); return;
            default: Console.WriteLine("unknown command: " + words[0]); return;
        }
        Engine.RunUntilIdle(Scenes.Tweening);
    }

    static GameObject Find(string name)
    {
        var found = GameObject.Find(name);
        if (found == null) Console.WriteLine("no active object " + name);
        return found;
    }

    static void Tap(string name)
    {
        var g = Find(name);
        if (g == null) return;
        var button = g.GetComponent<Button>();
        if (button == null) Console.WriteLine(name + " has no button");
        else Press(button);
    }

    static void Press(Button button)
    {
        if (!button.gameObject.activeInHierarchy) Console.WriteLine(button.name + " is hidden");
        else if (!button.interactable) Console.WriteLine(button.name + " is not interactable");
        else button.onClick.Invoke();
    }

    /// <summary>A tap on the button whose onClick calls METHOD of NAME, on a menu on screen: the button the
    /// host built for that handler if it has one, else any handler (BT_...) of the menu.</summary>
    static void Call(string name, string method, string arg)
    {
        var g = Find(name);
        if (g == null || method == null) return;
        if (!OnMenu(g.transform)) { Console.WriteLine(name + " is on no menu on screen"); return; }
        var wired = Scenes.Handlers.Where(h => h.button != null && h.target.gameObject == g && h.method == method).ToList();
        var buttons = wired.Where(h => h.arg == arg).Select(h => h.button).ToList();
        var target = g.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(method) != null);
        if (buttons.Count > 0) Press(buttons.FirstOrDefault(b => b.gameObject.activeInHierarchy && b.interactable) ?? buttons[0]);
        else if (wired.Count == 0 && method.StartsWith("BT_") && target != null) Engine.Call(target, method, arg);
        else Console.WriteLine("no button of " + name + " calls " + method + (arg == null ? "" : " " + arg));
    }

    static bool OnMenu(Transform t)
    {
        return t != null && (t.GetComponent<Menu>() != null || OnMenu(t.parent));
    }

    static void Touch(string name)
    {
        Find(name)?.SendMessage("OnMouseDown");
    }

    /// <summary>Prints the menus on scene and their active texts.</summary>
    static void PrintScreen()
    {
        var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
        Console.WriteLine("-- screen: timeScale " + Time.timeScale + ", scenes " + string.Join(", ", scenes));
        foreach (var menu in UnityEngine.Object.FindObjectsOfType<Menu>())
        {
            Console.WriteLine("[" + menu.name + "]");
            foreach (var text in menu.GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy && t.text != ""))
                Console.WriteLine("  " + Path(text.transform, menu.transform) + ": " + text.text);
            foreach (var ani in menu.GetComponentsInChildren<Animator>().Where(a => a.gameObject != menu.gameObject && a.GetInteger("state") != 0))
                Console.WriteLine("  " + Path(ani.transform, menu.transform) + ": state " + ani.GetInteger("state"));
        }
    }

    static string Path(Transform t, Transform root)
    {
        return t == root ? t.name : Path(t.parent, root) + "/" + t.name;
    }
}
