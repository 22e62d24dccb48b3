// The start: runs the game in the engine stand-in and does the engine's part for the person playing:
// it turns typed commands (one a line on standard input) into button clicks, touches, keys and time.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Program
{
    const string PrefsFile = "PlayerPrefs.txt";

    public static void Main(string[] args)
    {
        PlayerPrefs.Load(PrefsFile);
        // A seed makes a piped session play the same way each time.
        if (args.Length > 0) Random.InitState(int.Parse(args[0]));
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
            PlayerPrefs.Save();
        }
    }

    /// <summary>Registers the scenes and opens the first one.</summary>
    public static void Start()
    {
        Scenes.Register();
        EngineHost.LoadSceneNow("Splash");
    }

    public static void Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "click":
                    Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
                    EngineHost.Frame();
                    break;
                case "tap":
                    Touch(Number(w[1]), Number(w[2]), Number(w[1]), Number(w[2]));
                    break;
                case "swipe":
                    Touch(Number(w[1]), Number(w[2]), Number(w[3]), Number(w[4]));
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
                    EngineHost.Frame();
                    break;
                case "wait":
                    EngineHost.Run(Number(w[1]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + w[0] + " (click, tap, swipe, key, wait, show)");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("Bad command: " + line);
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>What a button's OnClick does: a public method on the active component of that type.</summary>
    static void Click(string target, string arg)
    {
        string[] parts = target.Split('.');
        Type type = typeof(Program).Assembly.GetType(parts[0]);
        Object component = type == null ? null : Object.FindObjectOfType(type);
        MethodInfo method = type?.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (!component || method == null)
        {
            Console.WriteLine("Nothing to click: " + target);
            return;
        }
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        try { method.Invoke(component, args); }
        catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
    }

    /// <summary>A touch that begins on one screen point and ends on another, a frame each.</summary>
    static void Touch(float x1, float y1, float x2, float y2)
    {
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(x1, y1) });
        EngineHost.Frame();
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(x2, y2) });
        EngineHost.Frame();
    }

    /// <summary>The scene's name, every active Text and every train with its front car's screen point and state.</summary>
    static void Show()
    {
        Console.WriteLine("[" + EngineHost.ActiveScene + "]");
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Console.WriteLine(text.name + ": " + text.text);
        foreach (GameObject train in GameObject.FindGameObjectsWithTag("TrainBody"))
        {
            var controls = train.GetComponent<TrainControls>();
            Vector3 p = Camera.main.WorldToScreenPoint(controls.Train[0].transform.position);
            Console.WriteLine("train " + train.name + ": " + p.x.ToString("F0", CultureInfo.InvariantCulture) + " "
                + p.y.ToString("F0", CultureInfo.InvariantCulture) + " " + controls.TrainState);
        }
    }
}
