using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The game keeps static singletons and PlayerPrefs: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game anew through the player (its scenes, its commands) for each test, with a fixed
/// random seed and no saved progress; the log is kept for the test to read.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter m_Log = new StringWriter();
    readonly TextWriter m_Console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(m_Log);
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        MyGamePrefs.mi_UIPageEnableID = 1;
        Sound_Pref.Sound = true;
        AudioListener.volume = 1;
        UnityPurchasing.AnswersPaid = false;
        Program.Start();
    }

    public void Dispose() { Console.SetOut(m_Console); }

    protected string Log { get { return m_Log.ToString(); } }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Execute(command);
    }

    protected static void Wait(float seconds) { EngineHost.Run(seconds); }

    /// <summary>Runs frames until the condition holds; false if it never does within the time.</summary>
    protected static bool WaitUntil(Func<bool> condition, float seconds = 30)
    {
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
        {
            if (condition()) return true;
            EngineHost.Frame();
        }
        return condition();
    }

    protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>The text of an active Text of that name, or null when it is not on screen.</summary>
    protected static string Shown(string name)
    {
        return Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == name)?.text;
    }

    protected static string Scene { get { return EngineHost.ActiveScene; } }

    /// <summary>The splash, then Loading, then the Menu, as at a start of the game.</summary>
    protected static void ToMenu() { Wait(4); }

    /// <summary>Opens a play scene as Loading does, after the splash's services are up.</summary>
    protected static void Open(string scene, int level = 1, int mode = 1)
    {
        PlayerPrefs.SetInt(MyGamePrefs.Selected_Level, level);
        PlayerPrefs.SetInt(MyGamePrefs.SelectedGameMode, mode);
        PlayerPrefs.SetInt(MyGamePrefs.Selected_Train, 1);
        EngineHost.LoadSceneNow(scene);
        EngineHost.Frame();
    }

    protected static TrainControls[] Trains() { return Object.FindObjectsOfType<TrainControls>(); }

    protected static Vector3 ScreenPoint(TrainControls train)
    {
        return Camera.main.WorldToScreenPoint(train.Train[0].transform.position);
    }

    protected static void Tap(TrainControls train)
    {
        Vector3 p = ScreenPoint(train);
        Do(FormattableString.Invariant($"tap {p.x} {p.y}"));
    }

    protected static void Swipe(TrainControls train)
    {
        Vector3 p = ScreenPoint(train);
        Do(FormattableString.Invariant($"swipe {p.x} {p.y} {p.x + 60} {p.y}"));
    }
}
