// The start program: it does the host's part that the Unity player and the scene files did, and no
// more. It builds each scene's root objects with the game's components when the scene loads, runs
// frames at the target frame rate and applies typed commands between frames.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class SceneBuilder
{
    public static void Build(Scene scene, LoadSceneMode mode)
    {
        Build(scene.name);
    }

    public static void Build(string sceneName)
    {
        if (sceneName == "LoadScene")
        {
            Add<SceneControl>(new GameObject("SceneControl"));
            Add<Loading>(new GameObject("Canvas"));
        }
        else if (sceneName == "MainScene")
        {
            Add<Camera>(new GameObject("GameCamera"));
            Transform canvas = new GameObject("Canvas").transform;
            // Scene content that the scripts look up with GameObject.Find before anything made it.
            canvas.Find("GroupWeaponListNew/GroupOne1/Scroll View");
            SlotButtons(canvas);
            Hidden(canvas, "ShopPanel", "PanelUpgradeWeapon");
            Add<MenuPanel>(canvas, "MenuPanel");
            Add<SlotButtons>(canvas, "SlotButtons");
            Add<CoinAndDiamondGroup>(canvas, "CoinAndDiamondGroup");
            Add<GroupWeaponList>(canvas, "GroupWeaponListNew");
            Add<TeachingControl>(canvas, "Teaching");
            Add<ThrowSlot>(canvas, "MenuPanel/panelMianban/BtnThrowSlot");
            Add<FPS>(canvas, "FPS");
        }
        else if (sceneName.StartsWith("Level_"))
        {
            GameObject camera = new GameObject("GameCamera");
            Add<Camera>(camera);
            Transform canvas = camera.transform.Find("Canvas");
            SlotButtons(canvas);
            Hidden(canvas, "WinPanel/doubleReward", "WinPanel", "LosePanel", "HUD/BackPanel", "HUD/BossWarning",
                "HUD/BuffTimerGroup/InfinityAmmoGroup", "HUD/BuffTimerGroup/RapidReloadGroup", "HUD/BuffTimerGroup/FenceGroup");
            Add<FenceItemControl>(new GameObject("Prop_Fence_01"));
            Add<SlotButtons>(canvas, "SlotButtons");
            Add<HUD>(canvas, "HUD");
            Add<CoinAndDiamondGroup>(canvas, "CoinAndDiamondGroup");
            Add<TeachingControl>(canvas, "Teaching");
            Add<FPS>(canvas, "FPS");
            Add<GameControl>(new GameObject("GameControl"));
            // The zones the zombies cross; the trigger callbacks come from `send`, as the physics would.
            Add<InvincibleControl>(new GameObject("InvincibleZone"));
            Add<SpeedUpControl>(new GameObject("SpeedUpZone"));
        }
    }

    // The slot bar's three buttons, which SlotButtons walks by child index, and what both scenes
    // hold hidden until the code shows it.
    static void SlotButtons(Transform canvas)
    {
        for (int i = 0; i < 3; i++)
            Hidden(canvas.Find("SlotButtons/BtnSlot" + i), "ImgLock", "ImgUnlock", "ImgMaxLevelFreeTrial");
        for (int i = 1; i <= 10; i++)
            Hidden(canvas, "Teaching/Teaching" + i);
        Hidden(canvas, "PanelMessage/MessageBox");
    }

    // Objects the scene holds inactive (a child made on first use would be active).
    static void Hidden(Transform parent, params string[] paths)
    {
        foreach (string path in paths)
            parent.Find(path).gameObject.SetActive(false);
    }

    static void Add<T>(Transform parent, string path) where T : Component
    {
        Add<T>(parent.Find(path).gameObject);
    }

    static void Add<T>(GameObject go) where T : Component
    {
        go.AddComponent<T>();
    }
}

public static class Host
{
    public static TextWriter Out = Console.Out;
    // False in tests: frames then run as fast as they can instead of at the frame rate.
    public static bool RealTime = true;

    public static void Start(string dataPath)
    {
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        SceneManager.sceneLoaded -= SceneBuilder.Build;
        SceneManager.sceneLoaded += SceneBuilder.Build;
        SceneManager.LoadScene("LoadScene");
        Frame();
    }

    public static float FrameTime
    {
        get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); }
    }

    public static void Frame()
    {
        DateTime start = DateTime.Now;
        EngineLoop.Step();
        if (RealTime)
        {
            TimeSpan left = TimeSpan.FromSeconds(FrameTime) - (DateTime.Now - start);
            if (left > TimeSpan.Zero)
                Thread.Sleep(left);
        }
    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / FrameTime);
        for (int i = 0; i < frames && !Application.QuitRequested; i++)
            Frame();
    }

    /// <summary>Applies one typed command; false once the program should stop.</summary>
    public static bool Execute(string line)
    {
        // A path with spaces ("Scroll View") goes in double quotes.
        List<string> words = new List<string>();
        foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
            words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
        if (words.Count == 0)
            return true;
        string arg = words.Count > 1 ? words[1] : "";
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "key":
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                break;
            case "click":
                GameObject button = Find(arg);
                if (button != null)
                    button.GetComponent<Button>().onClick.Invoke();
                break;
            case "send":
                GameObject target = Find(arg);
                if (target != null && words.Count > 2)
                    Send(target, words[2], words.Count > 3 ? words[3] : null);
                break;
            case "show":
                GameObject shown = Find(arg);
                if (shown != null)
                    Show(shown.transform, "");
                break;
            default:
                Out.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !Application.QuitRequested;
    }

    // As GameObject.Find, where a segment "#n" stands for the n-th child (rows made from one
    // prefab share a name).
    static GameObject Find(string path)
    {
        string[] parts = path.Split('#');
        GameObject go = GameObject.Find(parts[0].TrimEnd('/'));
        for (int i = 1; i < parts.Length && go != null; i++)
        {
            int slash = parts[i].IndexOf('/');
            Transform t = go.transform.GetChild(int.Parse(slash < 0 ? parts[i] : parts[i].Substring(0, slash)));
            go = (slash < 0 ? t : t.Find(parts[i].Substring(slash + 1))).gameObject;
        }
        if (go == null)
            Out.WriteLine("no active object " + path);
        return go;
    }

    // What a button wired in the scene would call: the method on the object's components.
    static void Send(GameObject target, string method, string arg)
    {
        foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo info in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                ParameterInfo[] ps = info.GetParameters();
                if (info.Name != method || ps.Length != (arg == null ? 0 : 1))
                    continue;
                object[] args = arg == null ? new object[0] : new object[] { Argument(ps[0].ParameterType, arg) };
                info.Invoke(behaviour, args);
                return;
            }
        }
        Out.WriteLine("no method " + method + " on " + target.name);
    }

    // An int, a string, or for a component parameter (a trigger's Collider) the object at that path.
    static object Argument(Type type, string arg)
    {
        if (type == typeof(int))
            return int.Parse(arg);
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Find(arg);
            return go == null ? null : go.GetComponent(type);
        }
        return arg;
    }

    static void Show(Transform t, string indent)
    {
        string line = indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)");
        foreach (Text text in t.GetComponents<Text>())
            line += " text=\"" + text.text + "\"";
        foreach (Image image in t.GetComponents<Image>())
            line += " fill=" + image.fillAmount + (image.sprite != null ? " sprite=" + image.sprite.name : "");
        Out.WriteLine(line);
        foreach (Transform child in t)
            Show(child, indent + "  ");
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0]
            : Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "save");
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        Host.Start(dataPath);
        reader.Start();
        while (!Application.QuitRequested)
        {
            string line;
            while (lines.TryTake(out line))
            {
                if (!Host.Execute(line))
                    return;
            }
            if (lines.IsCompleted)
                return;
            Host.Frame();
        }
    }
}
