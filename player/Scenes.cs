// What each scene holds: the objects and field values its scripts read, built in code in place of
// the engine's scene files. Art and sound are blank placeholders (a named clip, an empty sprite).
using System.Collections.Generic;
using Common.Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs when its scene loads and sets the fields a scene file would set in the editor.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Splash", Splash);
        EngineHost.RegisterScene("Loading", Loading);
        EngineHost.RegisterScene("Menu", Menu);
        EngineHost.RegisterScene("Upgrade", Upgrade);
        // The three play scenes share one builder; the name picks tutorial mode, the timer's
        // direction, the tracks and the mode's handler.
        EngineHost.RegisterScene("Tutorial", () => Play("Tutorial"));
        EngineHost.RegisterScene("GamePlay", () => Play("GamePlay"));
        EngineHost.RegisterScene("Endless", () => Play("Endless"));
    }

    // ---- helpers ----
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the child keeps its own local position under the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A panel that opens and closes with PageAnimHandler; hidden until it is called in.</summary>
    static GameObject Page(string name, GameObject parent = null)
    {
        // Built inactive, so scripts added to a page don't wake until it is first shown.
        GameObject page = Obj(name, parent, false);
        page.AddComponent<PageAnimHandler>();
        return page;
    }

    static AudioSource Sound(GameObject on, string clip)
    {
        AudioSource source = on.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    static Image Picture(string name, GameObject parent) { return Obj(name, parent).AddComponent<Image>(); }
    static Sprite Art(string name) { return new Sprite { name = name }; }

    // ---- scenes ----
    static void Splash()
    {
        // Only Splash builds these managers; other scenes reach Sound_Manager through
        // Sound_Manager._instance, so a session starts here.
        GameObject sound = Obj("Sound_Manager");
        Sound_Manager sm = sound.AddComponent<Sound_Manager>();
        sm.Sound_MenuBG = Sound(sound, "MenuBG");
        sm.Sound_Button = Sound(sound, "Button");
        sm.Sound_EndLess = Sound(sound, "EndLess");
        sm.Sound_UpgradeBG = Sound(sound, "UpgradeBG");
        sm.Sound_LC = Sound(sound, "LC");
        sm.Sound_LF = Sound(sound, "LF");
        sm.Sound_PlayBG = Sound(sound, "PlayBG");
        sm.Sound_PlayBG2 = Sound(sound, "PlayBG2");

        GameObject ads = Obj("AdsManager");
        ads.AddComponent<AdsManager>();
        ads.AddComponent<MyAdsManager>();
        ads.AddComponent<Purchaser>();

        GameObject services = Obj("Btn_GPlus");
        services.AddComponent<PlayGameServicesHandler>();
        services.AddComponent<GPlusButtonHandler>();
        services.AddComponent<AchievementUnlockHandler>();

        GameObject menuAd = Obj("MenuAdHandler");
        menuAd.AddComponent<MenuAdHandler>().menuAdBg = menuAd.AddComponent<Image>();
    }

    static void Loading()
    {
        GameObject loading = Obj("LoadingManager");
        loading.AddComponent<LoadingManager>().Text_Loading = Label("Text_Loading", loading);
    }

    static void Menu()
    {
        // Pages are built active so that their scripts wake with the scene; UI_Handler then shows
        // one of them at Start.
        var pages = new GameObject[9];
        // This order is UI_Handler's page numbering: Upgrade_Manager's Back returns to 7 or 8 by
        // index.
        string[] names = { "Page_Bonus", "Page_Home", "Page_Settings", "Page_Store", "Page_Credits", "Page_Shop", "Page_FreeCoins", "Page_ModeSelect", "Page_LevelSelection" };
        for (int i = 0; i < pages.Length; i++) pages[i] = Obj(names[i]);
        Label("Text_Bonus", pages[0], "Welcome Bonus: 1000 coins");
        Label("Text_Credits", pages[4], "Credits");
        Label("Text_FreeCoins", pages[6], "Watch a video to earn 500 coins");
        Label("Text_Mode", pages[7], "Levels or Endless");

        Menu_Handler menu = Obj("Menu_Handler").AddComponent<Menu_Handler>();
        // One coin label each on the home, shop and level selection pages.
        menu.Text_Coins = new[] { Label("Text_Coins_Home", pages[1]), Label("Text_Coins_Shop", pages[5]), Label("Text_Coins_Levels", pages[8]) };
        menu.Text_InappCost = new Text[9];
        for (int i = 0; i < menu.Text_InappCost.Length; i++) menu.Text_InappCost[i] = Label("Text_Price_" + i, pages[3]);
        menu.Btn_SignIn = Picture("Btn_SignIn", pages[1]).gameObject;
        menu.sp_SignIn = Art("SignIn");
        menu.sp_SignOut = Art("SignOut");
        menu.Btn_LevelUnlock = new[] { Obj("Btn_LevelUnlock", pages[3]) };
        menu.Btn_TrainUnlock = new[] { Obj("Btn_TrainUnlock", pages[3]) };
        menu.Btn_AllUnlock = Obj("Btn_AllUnlock", pages[3]);

        Obj("UI_Handler").AddComponent<UI_Handler>().mg_Pages = pages;

        Sound_Pref sound = pages[2].AddComponent<Sound_Pref>();
        sound.Sound_Btn = Picture("Btn_Sound", pages[2]);
        sound.Sound_On = Art("Sound_On");
        sound.Sound_Off = Art("Sound_Off");
        sound.Text_Status = Label("Text_SoundStatus", pages[2]);

        // Scripts on the level selection page sit on the page itself, so they wake and stop with
        // it.
        pages[8].AddComponent<LevelSelection_Handler>().Btn_UnlockAllLevels = new[] { Obj("Btn_UnlockAllLevels", pages[8]) };
        pages[8].AddComponent<SwipeControl>();
        // Twenty-five images, matching SwipeControl's default mi_TotalLevels of 25.
        var levels = new Image[25];
        // Names are 1-based: Img_Levels[0] is "Level_1".
        for (int i = 0; i < levels.Length; i++) levels[i] = Picture("Level_" + (i + 1), pages[8]);
        pages[8].AddComponent<Example3DObjectCharacter>().Img_Levels = levels;
    }

    static void Upgrade()
    {
        Upgrade_Manager upgrade = Obj("Upgrade_Manager").AddComponent<Upgrade_Manager>();
        upgrade.Text_Coins = Label("Text_Coins", upgrade.gameObject);
        upgrade.Text_TrainName = Label("Text_TrainName", upgrade.gameObject);
        upgrade.Text_Lock = Label("Text_Lock", upgrade.gameObject);
        upgrade.Btn_TrainUnlock = new[] { Obj("Btn_TrainUnlock", upgrade.gameObject) };

        // Hidden until Btn_Powerup tweens it in; its Powerup_Handler wakes only then.
        upgrade.mg_PowerupPage = Page("Page_Powerup");
        Powerup_Handler powerup = upgrade.mg_PowerupPage.AddComponent<Powerup_Handler>();
        // The costs agree with the start text of their labels, "500" and "700".
        powerup.mi_L_Cost = 500;
        powerup.mi_T_Cost = 700;
        powerup.mi_powerupCount_L = 3;
        powerup.mi_PowerupCount_T = 3;
        powerup.Text_L_Cost = Label("Text_L_Cost", upgrade.mg_PowerupPage, "500");
        powerup.Text_T_Cost = Label("Text_T_Cost", upgrade.mg_PowerupPage, "700");
        powerup.Text_L_Count = Label("Text_L_Count", upgrade.mg_PowerupPage);
        powerup.Text_T_Count = Label("Text_T_Count", upgrade.mg_PowerupPage);

        upgrade.mg_PacksPage = Page("Page_Packs");
        Label("Text_Packs", upgrade.mg_PacksPage, "Not enough coins: buy a coin pack");
    }

    /// <summary>Tutorial, GamePlay and Endless: the play field, its tracks and panels.</summary>
    static void Play(string scene)
    {
        // The camera sits above the centre of the 800 x 480 track field, x 400, z 240; the tracks
        // lie at y 0.
        Obj("Main Camera").AddComponent<Camera>().transform.position = new Vector3(400, 100, 240);

        GameManager gm = Obj("GameManager").AddComponent<GameManager>();
        gm.TutorialMode = scene == "Tutorial";
        gm.mg_PlayArea = Page("PlayArea");
        gm.Text_Score = Label("Text_Score", gm.mg_PlayArea, "0");
        gm.Text_LighteningCount = Label("Text_LighteningCount", gm.mg_PlayArea);
        gm.Text_ThunderCount = Label("Text_ThunderCount", gm.mg_PlayArea);
        // The timer panel shows only in Endless.
        gm.mg_TimerPanel = Obj("TimerPanel", gm.mg_PlayArea, scene == "Endless");
        gm.mg_PanelObjective = Page("Panel_Objective");
        gm.Text_Objective = Label("Text_Objective", gm.mg_PanelObjective);
        gm.mg_LC = Page("Panel_LC");
        gm.mg_LF = Page("Panel_LF");
        gm.Text_LFCoins = Label("Text_LFCoins", gm.mg_LF);
        gm.mg_LFEndless = Page("Panel_LFEndless");
        gm.Text_LFEndlessCoins = Label("Text_LFEndlessCoins", gm.mg_LFEndless);
        gm.mg_Life = Page("Panel_Life");
        Label("Text_Life", gm.mg_Life, "Watch a video to go on?");
        // The pause panel has no PageAnimHandler, unlike the other panels.
        gm.mg_Pause = Obj("Panel_Pause", null, false);
        Label("Text_Pause", gm.mg_Pause, "Paused");

        TimerScript timer = Obj("TimerScript").AddComponent<TimerScript>();
        // Only GamePlay uses Decrement; Endless reports TimeInSec as the time played.
        timer.TimeType = scene == "GamePlay" ? TimerScript.TimeTypes.Decrement : TimerScript.TimeTypes.Increment;
        timer.TimeFormat = TimerScript.TimeFormats.MM_SS;
        timer.Text_Timer = Label("Text_Timer", gm.mg_TimerPanel);

        Spawner spawner = Obj("Spawner").AddComponent<Spawner>();
        spawner.SpawnPoints = new List<GameObject>();
        spawner.Trains_in_Scene = new List<GameObject>();
        spawner.Hitted_Trains = new List<GameObject>();
        spawner.ExplosionParticle = EngineHost.Prefab(new GameObject("Explosion"));
        // Four tracks across an 800 x 480 screen that cross each other four times.
        spawner.SpawnPoints.Add(SpawnPoint(0, new Vector3(0, 0, 240), new Vector3(800, 0, 240)));
        if (scene != "Tutorial")
        {
            spawner.SpawnPoints.Add(SpawnPoint(1, new Vector3(400, 0, 0), new Vector3(400, 0, 480)));
            spawner.SpawnPoints.Add(SpawnPoint(2, new Vector3(800, 0, 120), new Vector3(0, 0, 120)));
            spawner.SpawnPoints.Add(SpawnPoint(3, new Vector3(200, 0, 480), new Vector3(200, 0, 0)));
        }

        TrainManager trains = Obj("TrainManager").AddComponent<TrainManager>();
        trains.TrainBrake_Snd = Sound(trains.gameObject, "TrainBrake");
        trains.TrainNormal_Snd = Sound(trains.gameObject, "TrainNormal");
        trains.LighteningPowerup_Snd = Sound(trains.gameObject, "LighteningPowerup");
        trains.ThunderPowerup_Snd = Sound(trains.gameObject, "ThunderPowerup");
        trains.AllTrains = new List<TrainManager.Trains>();
        for (int i = 1; i <= 8; i++)
        {
            // Train i runs at 40 + 5i: Train 1 at 45, Train 8 at 80.
            GameObject prefab = EngineHost.Prefab(Train("Train " + i, 40 + 5 * i));
            // One variation per train; the names match Upgrade_Manager's "Train " + number.
            trains.AllTrains.Add(new TrainManager.Trains { TrainName = "Train " + i, Train_Variation = new List<GameObject> { prefab } });
        }

        Obj("TouchControls").AddComponent<TouchControls>();

        if (scene == "GamePlay")
        {
            Level_Manager levels = Obj("Level_Manager").AddComponent<Level_Manager>();
            // Score-based levels give a target and no time, time-based ones a time and no target.
            levels.mg_Levels = new[]
            {
                Level(1, Level_Info.e_LevelType.ScoreBased, 3, 0), Level(2, Level_Info.e_LevelType.TimeBased, 0, 30),
                Level(3, Level_Info.e_LevelType.ScoreBased, 5, 0), Level(4, Level_Info.e_LevelType.TimeBased, 0, 45),
                Level(5, Level_Info.e_LevelType.ScoreBased, 8, 0),
            };
            LC_Handler lc = Obj("LC_Handler").AddComponent<LC_Handler>();
            lc.Text_YourScore = Label("Text_YourScore", gm.mg_LC);
            lc.Text_BestScore = Label("Text_BestScore", gm.mg_LC);
            lc.Text_TotalCoins = Label("Text_TotalCoins", gm.mg_LC);
            lc.Text_T_Coins = Label("Text_T_Coins", gm.mg_LC);
            lc.Text_Appriciation = Label("Text_Appriciation", gm.mg_LC);
            lc.mg_BtnDoubleReward = Obj("Btn_DoubleReward", gm.mg_LC);
        }
        else if (scene == "Endless")
        {
            EndlessMode endless = Obj("EndlessMode").AddComponent<EndlessMode>();
            endless.Text_Score = Label("Text_EndlessScore", gm.mg_LFEndless);
            endless.Text_Time = Label("Text_EndlessTime", gm.mg_LFEndless);
        }
        else
        {
            TutorialHandler tutorial = Obj("TutorialHandler").AddComponent<TutorialHandler>();
            tutorial.TutorialTxt = Label("Text_Tutorial", tutorial.gameObject);
            tutorial.ContinueBtn = Obj("Btn_OK", tutorial.gameObject, false);
            tutorial.Hand_Img = Picture("Hand_Img", tutorial.gameObject).gameObject;
            tutorial.Hand_Img.SetActive(false);
            tutorial.ClickGaurd = Obj("ClickGaurd", tutorial.gameObject, false);
            // Step 7: a train standing on the first track, and before it the box that stops the
            // player's train.
            tutorial.TriggerBox = Obj("TriggerBox", null, false);
            tutorial.TriggerBox.tag = "Tutorial";
            // The box stands at x 540 on track 0, 60 units before the standing train's start at x
            // 600.
            tutorial.TriggerBox.transform.position = new Vector3(540, 0, 240);
            tutorial.TriggerBox.AddComponent<SphereCollider>().radius = 5;
            // Speed 0, so the train stands still.
            GameObject standing = Train("TraintobeDestroyed", 0);
            standing.GetComponent<TrainControls>().TrainPath = Path("Path_Standing", new Vector3(600, 0, 240), new Vector3(800, 0, 240));
            standing.GetComponent<TrainControls>().SpawnOrigin = Obj("SpawnPoint_Standing");
            standing.GetComponent<TrainControls>().SpawnOrigin.AddComponent<PathAssigner>();
            standing.SetActive(false);
            tutorial.TraintobeDestroyed = standing;
        }
    }

    static GameObject Path(string name, Vector3 from, Vector3 to)
    {
        GameObject path = Obj(name);
        Transform start = Obj(name + "_Start", path).transform, end = Obj(name + "_End", path).transform;
        start.position = from;
        end.position = to;
        path.AddComponent<PathManager>().waypoints = new[] { start, end };
        return path;
    }

    static GameObject SpawnPoint(int index, Vector3 from, Vector3 to)
    {
        GameObject point = Obj("SpawnPoint_" + index);
        point.transform.position = from;
        // The spawn point faces along its track, so a train placed there points at the track's
        // end.
        point.transform.rotation = Quaternion.LookRotation(to - from);
        point.AddComponent<PathAssigner>().TrainPath = Path("Path_" + index, from, to);
        return point;
    }

    static GameObject Level(int number, Level_Info.e_LevelType type, int targetScore, float time)
    {
        GameObject level = Obj("Level_" + number, null, false);
        Level_Info info = level.AddComponent<Level_Info>();
        info.m_LevelType = type;
        info.mi_TargetScore = targetScore;
        info.mf_LevelTime = time;
        return level;
    }

    /// <summary>A train: the root with TrainControls and its sound, two cars that run the track.</summary>
    static GameObject Train(string name, float speed)
    {
        GameObject train = Obj(name);
        // Show finds trains by this tag.
        train.tag = "TrainBody";
        Sound(train, "Train");
        TrainControls controls = train.AddComponent<TrainControls>();
        controls.TrainSpeed_Min = speed;
        // The top speed is twice the lowest: 45 gives 90.
        controls.TrainSpeed_Max = speed * 2;
        controls.NextTrainTime = 40;
        controls.Train = new GameObject[2];
        for (int i = 0; i < controls.Train.Length; i++)
        {
            GameObject car = Obj(name + "_Car" + i, train);
            // Two cars' colliders touch once their centres are within 20 units.
            car.AddComponent<SphereCollider>().radius = 10;
            car.AddComponent<hoMove>().speed = speed;
            controls.Train[i] = car;
        }
        // Only the front car gets a Raycaster; Show also reports the train by that car.
        controls.Train[0].AddComponent<Raycaster>();
        return train;
    }
}
