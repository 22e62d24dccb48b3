/*
 * End-to-end play tests that open the Tutorial, GamePlay and Endless scenes through the GameTest
 * helpers, limit spawning to chosen tracks, then drive trains with taps, swipes, touches, button
 * clicks and keys. Each test checks the results through the GameManager and Spawner singletons,
 * the shown UI texts and the saved PlayerPrefs. Play and ToTutorialStep1 both start from the menu,
 * and tests that seed PlayerPrefs do so before opening the play scene. Crash and Playing wait on
 * live game state rather than fixed delays, so they follow the scene's own timing.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Scripts;
using UnityEngine;
using Xunit;
using State = GameManager.e_GameState;
using TS = TrainControls.trainState;

public class PlayTests : GameTest
{
    /// <summary>
    /// A property rather than a cached field, so every access reads the current scene's instance
    /// after a reload.
    /// </summary>
    static GameManager GM { get { return GameManager._instance; } }
    static Spawner Sp { get { return Spawner.Instance; } }

    // A play scene after the splash, on the given tracks only; returns all its spawn points.
    static List<GameObject> Play(string scene, int level, int mode, params int[] tracks)
    {
        ToMenu();
        Open(scene, level, mode);
        List<GameObject> all = Sp.SpawnPoints;
        // Sp.SpawnPoints is replaced with a new list of only the chosen points, in the order
        // given, while `all` still holds the full list so tests can move or add points later.
        // Passing no tracks keeps every point, and an index past the end throws.
        if (tracks.Length > 0) Sp.SpawnPoints = tracks.Select(i => all[i]).ToList();
        return all;
    }

    /// <summary>
    /// Trains are matched by the name of the spawn point they came from. The result is null when no
    /// train from that track exists yet.
    /// </summary>
    static TrainControls On(int track) { return Trains().FirstOrDefault(t => t.SpawnOrigin.name == "SpawnPoint_" + track); }

    static TrainControls Playing(int track)
    {
        // Play only counts as started once the play area is active as well as the train existing.
        Assert.True(WaitUntil(() => On(track) && GM.mg_PlayArea.activeSelf));
        return On(track);
    }

    /// <summary>
    /// The first car stands for the whole train.
    /// </summary>
    static Vector3 Pos(TrainControls t) { return t.Train[0].transform.position; }
    static float Speed(TrainControls t) { return t.Train[0].GetComponent<hoMove>().speed; }
    static string Step() { return Shown("Text_Tutorial"); }
    static void Btn(string name) { Do("click GameManager.Btn_Click " + name); }
    static PathAssigner.Status Status(GameObject point) { return point.GetComponent<PathAssigner>().PathStatus; }

    // Stops the track-0 train on the crossing with track 3 until a track-3 train runs into it.
    static void Crash()
    {
        // At x of 200 or more the track-0 train has reached the crossing, so stopping it there
        // leaves it in the way of track-3 trains. Either end state is accepted because a second
        // crash after a resume goes straight to LevelFail.
        Assert.True(WaitUntil(() => On(0) && Pos(On(0)).x >= 200));
        Tap(On(0));
        Assert.True(WaitUntil(() => GM.m_GameState == State.Life || GM.m_GameState == State.LevelFail));
    }

    static void ToTutorialStep1()
    {
        ToMenu();
        Open("Tutorial");
        Assert.True(WaitUntil(() => Step().StartsWith("TAP ANYWHERE ON TRAIN TO STOP"), 6));
    }

    [Fact]
    public void TutorialGoesThroughItsStepsAndSavesItsEnd()
    {
        ToMenu();
        Do("click Menu_Handler.OnButtonClick Btn_BonusClaim", "click Menu_Handler.OnButtonClick Btn_Play");
        Assert.True(WaitUntil(() => Scene == "Tutorial", 3));
        TutorialHandler h = TutorialHandler.Instance;
        // The first step's text can take up to 6 seconds to appear.
        Assert.True(WaitUntil(() => Step().StartsWith("TAP ANYWHERE ON TRAIN TO STOP"), 6));
        TrainControls t = On(0);
        Tap(t);
        Assert.Equal(TS.Pause, t.TrainState);
        Assert.Contains("AGAIN TO MOVE", Step());
        Tap(t);
        Assert.Equal(TS.None, t.TrainState);
        Assert.Contains("SWIPE THE TRAIN TO MOVE FASTER", Step());
        Swipe(t);
        // Each step only advances once its gesture has worked: a plain swipe sets the speed to
        // exactly TrainSpeed_Max.
        Assert.Equal(t.TrainSpeed_Max, Speed(t));
        Assert.Contains("LIGHTENING POWER", Step());
        Btn("Btn_L_Powerup");
        Assert.Equal("2", Shown("Text_LighteningCount"));
        Assert.Contains("LIGHTENING FASTER", Step());
        Swipe(t);
        // With lightning armed, the swipe gives twice the maximum, for example 20 when
        // TrainSpeed_Max is 10.
        Assert.Equal(2 * t.TrainSpeed_Max, Speed(t));
        Assert.Contains("THUNDER POWER", Step());
        Assert.False(h.TraintobeDestroyed.activeSelf);
        Btn("Btn_T_Powerup");
        Assert.Contains("DESTROY OTHER TRAINS", Step());
        Assert.True(h.TriggerBox.activeSelf && h.TraintobeDestroyed.activeSelf);
        // The train is paused again once the trigger box closes, and only a swipe then starts the
        // thunder run.
        Assert.True(WaitUntil(() => !h.TriggerBox.activeSelf));
        Assert.Equal(TS.Pause, t.TrainState);
        Swipe(t);
        Assert.Equal(TS.Thunder, t.TrainState);
        // `!h.TraintobeDestroyed` relies on Unity's object truth test, which turns false once the
        // object is destroyed.
        Assert.True(WaitUntil(() => !h.TraintobeDestroyed, 2));
        Assert.StartsWith("CONGRATULATIONS", Step());
        Assert.True(h.ContinueBtn.activeSelf);
        Do("click TutorialHandler.OKPressed");
        // Pressing OK stores 1 under mb_TutoDone before the menu reloads.
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.mb_TutoDone));
        Assert.True(WaitUntil(() => Scene == "Menu", 2));
    }

    [Fact]
    public void TimeLevelShowsItsObjectiveThenStartsPlay()
    {
        Play("GamePlay", 2, 1);
        Assert.Equal("Survive for 30 sec \nwithout Hit", Shown("Text_Objective"));
        Assert.Equal(GameManager.e_GameMode.Levels, GM.m_GameMode);
        Assert.True(GM.mg_TimerPanel.activeSelf);
        // Exactly one Level_Info object is loaded, and it matches the chosen level.
        Assert.Equal("Level_2", Assert.Single(Object.FindObjectsOfType<Level_Info>()).name);
        Assert.False(GM.mg_PlayArea.activeSelf);
        // Play starts about 4.1 s after opening, so 4.5 s leaves a margin.
        Wait(4.5f);
        Assert.True(GM.mg_PlayArea.activeSelf);
        Assert.Null(Shown("Text_Objective"));
    }

    [Fact]
    public void TapPausesAndResumesSwipeSpeedsUpKeysActOnEveryTrain()
    {
        Play("GamePlay", 2, 1, 0, 2); // parallel tracks: no crash
        TrainControls t = Playing(0);
        Tap(t);
        float x = Pos(t).x;
        Wait(0.5f);
        Assert.Equal(TS.Pause, t.TrainState);
        // The x position must stay exactly equal while paused, not merely nearly equal.
        Assert.Equal(x, Pos(t).x);
        Tap(t);
        Wait(0.5f);
        Assert.Equal(TS.None, t.TrainState);
        Assert.True(Pos(t).x > x);
        Vector3 p = ScreenPoint(t); // a tap that moves a little before it ends pauses once
        // One frame per phase: the touch begins at the train and then moves and ends 5 px higher.
        // The train was running, so ending in Pause shows a single toggle and shows the small
        // drift was not taken as a swipe.
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
        {
            Input.SetTouches(new Touch { phase = phase, position = new Vector2(p.x, p.y + (phase == TouchPhase.Began ? 0 : 5)) });
            EngineHost.Frame();
        }
        Assert.Equal(TS.Pause, t.TrainState);
        Swipe(t);
        Assert.Equal(t.TrainSpeed_Max, Speed(t));
        // The keys are only sent once the track-2 train exists, so they are checked on both
        // trains.
        Assert.True(WaitUntil(() => Trains().Length == 2));
        Do("key S");
        // S pauses every train, D restarts each at TrainSpeed_Min, F sets each to TrainSpeed_Max,
        // and G and H arm the lightning and thunder powerups.
        Assert.All(Trains(), c => Assert.Equal(TS.Pause, c.TrainState));
        Do("key D");
        Assert.All(Trains(), c => Assert.Equal(c.TrainSpeed_Min, Speed(c)));
        Assert.All(Trains(), c => Assert.Equal(TS.None, c.TrainState));
        Do("key F");
        Assert.All(Trains(), c => Assert.Equal(c.TrainSpeed_Max, Speed(c)));
        Do("key G", "key H");
        Assert.True(Sp.LightningPowerup && Sp.ThunderPowerup);
    }

    [Fact]
    public void PowerupButtonsSpendOneAndTheNextSwipeUsesIt()
    {
        // The counts are seeded before the scene opens so that the buttons start from 2 and 1.
        PlayerPrefs.SetInt(MyGamePrefs.LighteningCount, 2);
        PlayerPrefs.SetInt(MyGamePrefs.ThunderCount, 1);
        Play("GamePlay", 2, 1, 0);
        TrainControls t = Playing(0);
        Btn("Btn_L_Powerup");
        Assert.Equal("1", Shown("Text_LighteningCount"));
        Assert.True(Sp.LightningPowerup);
        Swipe(t);
        Assert.Equal(2 * t.TrainSpeed_Max, Speed(t));
        Wait(0.25f);
        // The lightning flag clears within 0.25 s of the swipe that used it.
        Assert.False(Sp.LightningPowerup);
        Btn("Btn_T_Powerup");
        Assert.Equal("0", Shown("Text_ThunderCount"));
        Swipe(t);
        Assert.Equal(TS.Thunder, t.TrainState);
        Wait(0.25f);
        // With the thunder count at 0, pressing again neither arms thunder nor takes the stored
        // count below 0.
        Btn("Btn_T_Powerup");
        Assert.False(Sp.ThunderPowerup);
        Assert.Equal(0, PlayerPrefs.GetInt(MyGamePrefs.ThunderCount));
    }

    [Fact]
    public void CrashOpensLifePopupAndVideoResumesWithoutTheCrashedTrains()
    {
        List<GameObject> all = Play("GamePlay", 2, 1, 0, 2);
        // Track 2 laid back along track 0: its trains meet track 0's head-on, each ray on the other.
        all[2].transform.position = new Vector3(800, 0, 240);
        // The path's waypoint transforms are moved in place: the first one to the moved spawn
        // point and the second to x = 0, so trains run the length of track 0 in reverse.
        Transform[] line = all[2].GetComponent<PathAssigner>().TrainPath.GetComponent<PathManager>().waypoints;
        line[0].position = all[2].transform.position;
        line[1].position = new Vector3(0, 0, 240);
        // After leaving GamePlay, the state is checked half a second later for Life, the
        // first-crash popup.
        Assert.True(WaitUntil(() => GM.m_GameState != State.GamePlay));
        Wait(0.5f);
        Assert.Equal(State.Life, GM.m_GameState);
        Assert.NotNull(Shown("Text_Life"));
        TrainControls[] hit = Trains();
        Assert.Equal(2, hit.Length);
        Assert.All(hit, c => Assert.Equal(TS.Pause, c.TrainState));
        // Both crashed trains are recorded in Hitted_Trains, paused, and marked by a single
        // explosion.
        Assert.Equal(2, Sp.Hitted_Trains.Count);
        Assert.All(hit, c => Assert.Contains(c.gameObject, Sp.Hitted_Trains));
        Assert.Single(Object.FindObjectsOfType<Transform>(), o => o.name == "Explosion(Clone)");
        // The video resume removes the crashed trains, frees every spawn point and restarts the
        // timer in the same call. New trains follow within 4 s.
        Btn("Btn_WatchVideo");
        Assert.Equal(State.GamePlay, GM.m_GameState);
        Assert.True(TimerScript._instance.TimerCanRun);
        Assert.Empty(Trains());
        Assert.All(Sp.SpawnPoints, p => Assert.Equal(PathAssigner.Status.Free, Status(p)));
        Wait(0.3f);
        Assert.Null(Shown("Text_Life"));
        Assert.True(WaitUntil(() => Trains().Length > 0, 4));
    }

    [Fact]
    public void CancelLifeInALevelShowsTheFailPanelWithTheCoins()
    {
        // The fail panel shows the stored 500 coins unchanged.
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, 500);
        Play("GamePlay", 1, 1, 0, 3);
        Crash();
        Btn("Btn_CancleLife");
        Assert.Equal(State.LevelFail, GM.m_GameState);
        Assert.Equal("500", Shown("Text_LFCoins"));
        Wait(0.3f);
        Assert.Null(Shown("Text_Life"));
    }

    [Fact]
    public void ScoreLevelCountsArrivalsAndCompletesAtItsTarget()
    {
        Play("GamePlay", 1, 1, 1);
        // Each arrival at the end of track 1 raises the score by one.
        Assert.True(WaitUntil(() => Shown("Text_Score") == "1"));
        Assert.True(WaitUntil(() => Shown("Text_Score") == "2"));
        Assert.True(WaitUntil(() => GM.m_GameState == State.LevelComplete));
        Assert.True(GM.mg_LC.activeSelf);
        Wait(1.1f);
        Assert.Empty(Trains()); // the last arrival completed the level: spawning stops
        // Adding score after completion leaves the saved total and the shown score at 3.
        GM.Add_Score(1);
        Assert.Equal(3, PlayerPrefs.GetInt(MyGamePrefs.TotalScore));
        Assert.Equal("3", Shown("Text_YourScore"));
        Assert.Equal("3", Shown("Text_BestScore"));
        Assert.Equal("New Best", Shown("Text_Appriciation"));
        // The coins earned are three per point: a score of 3 gives 9. The endless test gives 3
        // coins for a score of 1.
        Assert.Equal("9", Shown("Text_TotalCoins"));
        // Winning level 1 raises UnlockedLevels to 2.
        Assert.Equal(2, PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels));
        Assert.Equal(3, PlayerPrefs.GetInt(MyGamePrefs.BestScore));
        Assert.Equal(9, PlayerPrefs.GetInt(MyGamePrefs.TotalCoins));
    }

    [Fact]
    public void TimeLevelCountsDownAndCompletesAtZero()
    {
        Play("GamePlay", 2, 1, 1);
        // At 5.2 s about 1.1 s of play has passed, leaving 28.9 of 30 s, which shows as 00:29.
        Wait(5.2f); // play starts 4.1 s after opening
        Assert.Equal("00:29", Shown("Text_Timer"));
        GM.Add_Score(5);
        Wait(0.07f);
        GM.Add_Score(5); // within the first addition's 0.15 s tween
        Wait(0.2f);
        // Both additions count in full, even though the second arrives while the first is still
        // tweening.
        Assert.Equal(10, GM.mi_GamePlayScore);
        Assert.Equal("10", Shown("Text_Score"));
        // About 28.9 s of play have now passed, leaving 1.1 s, which shows as 00:02. The state has
        // to stay GamePlay until the count reaches 00:00.
        Wait(27.5f);
        Assert.Equal("00:02", Shown("Text_Timer"));
        Assert.Equal(State.GamePlay, GM.m_GameState);
        Assert.True(WaitUntil(() => GM.m_GameState == State.LevelComplete, 2));
        Assert.Equal("00:00", Shown("Text_Timer"));
        Assert.True(GM.mg_LC.activeSelf);
    }

    [Fact]
    public void DoubleRewardDoublesTheScoreAndAddsItsCoinsAgain()
    {
        Play("GamePlay", 1, 1, 1);
        Assert.True(WaitUntil(() => Shown("Text_YourScore") == "3", 40));
        // This calls the video-success callback directly instead of playing an ad.
        Do("click MyAdsManager.VideoSucces_DoubleReward");
        Assert.False(LC_Handler._instance.mg_BtnDoubleReward.activeSelf);
        Assert.Equal("6", Shown("Text_YourScore"));
        // 27 is the earlier 9 coins plus 18 for the doubled score of 6.
        Assert.Equal("27", Shown("Text_TotalCoins"));
        Assert.Equal(27, PlayerPrefs.GetInt(MyGamePrefs.TotalCoins));
    }

    [Fact]
    public void PauseMenuFreezesResumesRetriesAndGoesHome()
    {
        PlayerPrefs.SetInt(MyGamePrefs.WelcomeBonus, 1);
        Play("GamePlay", 1, 1, 1);
        TrainControls t = Playing(1);
        Btn("Btn_Pause");
        float z = Pos(t).z;
        Wait(1);
        Assert.Equal("Paused", Shown("Text_Pause"));
        // Pausing sets Time.timeScale to 0, so the train's z position holds still for the whole
        // second.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(z, Pos(t).z);
        Btn("Btn_Resume");
        Assert.Null(Shown("Text_Pause"));
        Assert.Equal(1, Time.timeScale);
        Btn("Btn_Pause");
        // Retry goes through the Loading scene to Upgrade and restores timeScale to 1.
        Btn("Btn_Retry");
        Assert.Equal("Loading", Scene);
        Assert.True(WaitUntil(() => Scene == "Upgrade", 2));
        Assert.Equal(1, Time.timeScale);
        Open("GamePlay");
        // With the page id set to 8 beforehand, Home returns to the menu with page 1 of its pages
        // active.
        MyGamePrefs.mi_UIPageEnableID = 8;
        Btn("Btn_Pause");
        Btn("Btn_Home");
        Assert.True(WaitUntil(() => Scene == "Menu", 2));
        Assert.Equal(1, Time.timeScale);
        Assert.True(UI_Handler._instance.mg_Pages[1].activeSelf);
        Open("Tutorial");
        // In the Tutorial scene, the Pause button leaves timeScale at 1.
        Btn("Btn_Pause");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EndlessRunCountsUpAndShowsScoreTimeAndCoins()
    {
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, 100);
        // Endless mode is mode 2. Only track 3 spawns at first, so no crash can happen until track
        // 0 is added back.
        List<GameObject> all = Play("Endless", 1, 2, 3);
        Assert.StartsWith("How Long", Shown("Text_Objective"));
        Wait(5.2f);
        Assert.Equal("00:02", Shown("Text_Timer"));
        Assert.True(WaitUntil(() => Shown("Text_Score") == "1"));
        // Track 0 is added back from the full list so that Crash has a track-0 train crossing
        // track 3.
        Sp.SpawnPoints.Add(all[0]);
        Crash();
        Btn("Btn_CancleLife");
        Assert.Equal("1", Shown("Text_EndlessScore"));
        Assert.Equal("17 sec", Shown("Text_EndlessTime")); // play from 4.1 s to the crash
        // 103 is the seeded 100 coins plus 3 for a score of 1.
        Assert.Equal("103", Shown("Text_LFEndlessCoins"));
    }

    [Fact]
    public void TutorialTouchPausesAndSpeedsUpAtAnyStep()
    {
        ToMenu();
        Open("Tutorial");
        TouchControls touch = Find<TouchControls>();
        // TouchControls is disabled and TutorialTouch takes over input on the same object.
        touch.enabled = false;
        touch.gameObject.AddComponent<TutorialTouch>();
        // Gestures work at this step even though it waits for a button, and the step number stays
        // at 4 afterwards.
        TutorialHandler.Instance.Step = 4; // a step that asks for a button, not a gesture
        TrainControls t = Playing(0);
        Tap(t);
        Assert.Equal(TS.Pause, t.TrainState);
        Tap(t);
        Assert.Equal(TS.None, t.TrainState);
        Swipe(t);
        Assert.Equal(t.TrainSpeed_Max, Speed(t));
        Assert.Equal(4, TutorialHandler.Instance.Step);
    }

    [Fact]
    public void WinningALowerLevelKeepsUnlocksAndATieIsANewBest()
    {
        PlayerPrefs.SetInt(MyGamePrefs.UnlockedLevels, 3);
        PlayerPrefs.SetInt(MyGamePrefs.BestScore, 3);
        Play("GamePlay", 1, 1, 1);
        Assert.True(WaitUntil(() => Shown("Text_YourScore") == "3", 40));
        // Winning level 1 does not lower UnlockedLevels from 3, and equalling the best score of 3
        // still counts as New Best.
        Assert.Equal(3, PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels));
        Assert.Equal("New Best", Shown("Text_Appriciation"));
    }

    [Fact]
    public void LevelsAboveFiveReuseTheFiveLevelObjects()
    {
        Play("GamePlay", 7, 1);
        // Level 7 loads the Level_2 object with SelectedLevel 1, and level 25 loads Level_5 with
        // SelectedLevel 4.
        Assert.Equal("Level_2", Assert.Single(Object.FindObjectsOfType<Level_Info>()).name);
        Assert.Equal(1, GM.SelectedLevel);
        Open("GamePlay", 25);
        Assert.Equal("Level_5", Assert.Single(Object.FindObjectsOfType<Level_Info>()).name);
        Assert.Equal(4, GM.SelectedLevel);
        Assert.Equal("Earn 8 Score", Shown("Text_Objective"));
        // This is a score objective, so the timer panel stays hidden.
        Assert.False(GM.mg_TimerPanel.activeSelf);
    }

    [Fact]
    public void TutorialIgnoresGesturesOutOfStep()
    {
        ToTutorialStep1();
        TrainControls t = On(0);
        Swipe(t);
        Assert.Equal(t.TrainSpeed_Min, Speed(t));
        // At step 1 the lightning button still arms the powerup, but the swipe that follows is
        // ignored and the speed stays at TrainSpeed_Min.
        Btn("Btn_L_Powerup");
        Assert.Equal("2", Shown("Text_LighteningCount"));
        Assert.True(Sp.LightningPowerup);
        Swipe(t);
        Assert.Equal(t.TrainSpeed_Min, Speed(t));
        Assert.Equal(1, TutorialHandler.Instance.Step);
        Assert.StartsWith("TAP ANYWHERE ON TRAIN TO STOP", Step());
    }

    [Fact]
    public void ThunderTrainDestroysTheTrainItHitsAndGoesOn()
    {
        Play("GamePlay", 1, 1, 0, 3);
        Assert.True(WaitUntil(() => On(0) && Pos(On(0)).x >= 200));
        TrainControls a = On(0), b = On(3);
        // Train a is stopped on the crossing, thunder is armed with H, and train b is swiped into
        // it.
        Tap(a);
        Do("key H");
        Swipe(b);
        Assert.Equal(TS.Thunder, b.TrainState);
        // Train a's track is freed within 3 s while a still exists. The train itself is gone 1.1 s
        // later.
        Assert.True(WaitUntil(() => Status(a.SpawnOrigin) == PathAssigner.Status.Free, 3));
        Assert.True(a);
        Wait(1.1f);
        Assert.False(a);
        // The thunder train survives and keeps its Thunder state, and no life popup opens.
        Assert.True(b);
        Assert.Equal(TS.Thunder, b.TrainState);
        Assert.Equal(State.GamePlay, GM.m_GameState);
        Assert.Null(Shown("Text_Life"));
    }

    [Fact]
    public void SecondCrashAfterVideoResumeFailsAtOnce()
    {
        Play("GamePlay", 1, 1, 0, 3);
        Crash();
        // After one video resume, the next crash fails the level without showing the life popup.
        Btn("Btn_WatchVideo");
        Wait(0.3f);
        Crash();
        Assert.Equal(State.LevelFail, GM.m_GameState);
        Assert.NotNull(Shown("Text_LFCoins"));
        Assert.Null(Shown("Text_Life"));
    }

    [Fact]
    public void PausedTrainFreesItsTrackWhenItsTimerRunsOutOutsideTheTutorial()
    {
        Play("GamePlay", 2, 1, 1);
        TrainControls t = Playing(1);
        Wait(2);
        // NextTrainTime stays at 40 while the train is running and only counts down once it is
        // paused.
        Assert.Equal(40, t.NextTrainTime);
        Tap(t);
        Wait(1.5f);
        Assert.True(t.NextTrainTime < 40);
        Assert.Equal(PathAssigner.Status.Occupied, Status(t.SpawnOrigin));
        Wait(6);
        Assert.Single(Trains()); // one countdown a train, not one a car
        // When the countdown ends the track is freed, and a new train spawns on it within 1 s.
        Assert.True(WaitUntil(() => Status(t.SpawnOrigin) == PathAssigner.Status.Free, 10));
        Assert.True(WaitUntil(() => Trains().Length == 2, 1));
        ToTutorialStep1();
        t = On(0);
        Tap(t);
        // In the tutorial, a paused train's countdown never starts, so its track stays occupied.
        Wait(10);
        Assert.Equal(40, t.NextTrainTime);
        Assert.Equal(PathAssigner.Status.Occupied, Status(t.SpawnOrigin));
    }
}
