/*
 * Runs one play session in level or endless mode and decides how it ends. Start reads the chosen
 * mode and level from PlayerPrefs, then starts music and an ad. Once Level_Manager has activated a
 * level, it calls Set_InitialProperties, which shows the objective for 4 s and tweens it out; 0.1
 * s later Start_Game lets the timer run. During play, Add_Score animates the score and can end a
 * score-based level, while Call_Life, Call_LC, Call_LF and Call_LFEndLess move m_GameState into
 * its end states. Btn_Click routes the in-game buttons, and the guards on m_GameState stop
 * repeated end calls from reopening a panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Awake sets this to the latest instance; other scripts and the button cases below reach this
    /// object through it.
    /// </summary>
    public static GameManager _instance;

    /// <summary>
    /// When true, Start refills both powerup counts to 3, the pause button is ignored, and powerup
    /// buttons can advance the tutorial steps.
    /// </summary>
    public bool TutorialMode;

    public enum e_GameMode { Endless, Levels };
    public e_GameMode m_GameMode;

    public enum e_GameState { None, GamePlay, Pause, LevelFail, LevelComplete, Life };
    /// <summary>
    /// LevelComplete and LevelFail stop all four end-of-session methods from opening a panel; Life
    /// also blocks Call_Life and Call_LF.
    /// </summary>
    public e_GameState m_GameState;

    [Header("Game Properties :")]
    public int mi_GamePlayScore;
    public Text Text_Score;
    public GameObject mg_TimerPanel;
    public GameObject mg_PanelObjective;
    public Text Text_Objective;
    /// <summary>
    /// An index into Level_Manager.mg_Levels, copied in Set_InitialProperties, not the 1-based
    /// level number; Add_Score and Show_Objective read that entry's Level_Info.
    /// </summary>
    public int SelectedLevel;


    [Header("UI Objects :")]
    public GameObject mg_PlayArea;
    public GameObject mg_LC;
    public GameObject mg_LF;
    public GameObject mg_LFEndless;
    public GameObject mg_Life;
    public GameObject mg_Pause;
    public Text Text_LFCoins;
    public Text Text_LFEndlessCoins;

    [Header("Powerup Info :")]
    public Text Text_LighteningCount;
    public Text Text_ThunderCount;

    public bool mb_ResumeDone;

    /// <summary>
    /// Zero-based level number taken from Selected_Level; ad calls receive it plus one, so level 7
    /// is stored as 6 and reported as 7.
    /// </summary>
    private int mi_CurrentLevel;
    /*---------------------------------------------------------------------------*/
    public static bool sb_StopRaycast;
    static Dictionary<string, int> rs;

    /*---------------------------------------------------------------------------*/

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        m_GameState = e_GameState.GamePlay;
        mi_CurrentLevel = (PlayerPrefs.GetInt(MyGamePrefs.Selected_Level) - 1);


        print("My Level:::: " + mi_CurrentLevel);


        // Only the value 2 selects Endless; any other stored value, including a missing key read
        // as 0, falls to Levels.
        if (PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 2)
        {
            m_GameMode = e_GameMode.Endless;
        }
        else
        {
            m_GameMode = e_GameMode.Levels;
        }

        if (TutorialMode)
        {
            // These writes replace whatever counts were saved before the labels are refreshed.
            PlayerPrefs.SetInt(MyGamePrefs.LighteningCount, 3);
            PlayerPrefs.SetInt(MyGamePrefs.ThunderCount, 3);
            Update_PowerupText();
        }


        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Stop_AllSounds();

            // Random.Range with int bounds excludes the upper bound, so _random is 0 or 1 and each
            // background track has an even chance.
            int _random = Random.Range(0, 2);
            if (_random == 0)
            {
                Sound_Manager._instance.Sound_PlayBG.Play();
            }
            else
            {
                Sound_Manager._instance.Sound_PlayBG2.Play();
            }

           
        }

        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.IngameAd(mi_CurrentLevel + 1);
        }
        
    }

    public void Set_InitialProperties()
    {
        // Reads the reduced index Level_Manager has just computed, so this must run after
        // Enable_Level maps the level number.
        SelectedLevel = Level_Manager._instance.mi_CurrentLevel;
        if (Level_Manager._instance.mg_Levels[SelectedLevel].GetComponent<Level_Info>().m_LevelType == Level_Info.e_LevelType.TimeBased)
        {
            mg_TimerPanel.SetActive(true);
            // Time-based levels keep the timer stopped while the objective is on screen;
            // Start_Game releases it.
            TimerScript._instance.TimerCanRun = false;
        }
        else
        {
            mg_TimerPanel.SetActive(false);
        }

        Update_PowerupText();
        Show_Objective();
    }

    public void Show_Objective()
    {
        mg_PanelObjective.GetComponent<PageAnimHandler>().Call_TweenIn();
        // Compares the raw mode preference, not m_GameMode: 1 shows the level target, 2 the
        // endless message, and any other value leaves the previous text.
        if (PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 1)
        {
            if (Level_Manager._instance.mg_Levels[SelectedLevel].GetComponent<Level_Info>().m_LevelType == Level_Info.e_LevelType.TimeBased)
            {
                // For example, mf_LevelTime 30 gives "Survive for 30 sec" with "without Hit" on
                // the next line.
                Text_Objective.text = "Survive for " + Level_Manager._instance.mg_Levels[SelectedLevel].GetComponent<Level_Info>().mf_LevelTime + " sec \nwithout Hit";
            }
            else
            {
                Text_Objective.text = "Earn " + Level_Manager._instance.mg_Levels[SelectedLevel].GetComponent<Level_Info>().mi_TargetScore + " Score";
            }
        }
        else if (PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 2)
        {
            Text_Objective.text = "How Long \nCan You Survive !!!";
            Update_PowerupText();
        }

        // Invoke calls by method name, so renaming Disable_Objective or Start_Game breaks the
        // chain; the objective stays 4 s and play begins 0.1 s after its tween-out starts.
        Invoke("Disable_Objective", 4);
    }


    private void Disable_Objective()
    {
        mg_PanelObjective.GetComponent<PageAnimHandler>().Call_TweenOut();
        Invoke("Start_Game", 0.1f);
    }

    public void Start_Game()
    {
        Debug.Log("---- Game Start Here");
        mg_PlayArea.GetComponent<PageAnimHandler>().Call_TweenIn();
        // Also set for score-based levels, whose timer was never stopped above.
        TimerScript._instance.TimerCanRun = true;
    }





    /*-------------------------------------------------------------------------*/


    public void Add_Score(int _score)
    {
        // The old score is the tween's start, so the text counts up from the shown value to the
        // new total.
        int _Old = mi_GamePlayScore;
        mi_GamePlayScore += _score;

        if (Level_Manager._instance)
        {
            if (Level_Manager._instance.mg_Levels[SelectedLevel].GetComponent<Level_Info>().m_LevelType == Level_Info.e_LevelType.ScoreBased)
            {
                // Below the target the counter animates; at or above it the level completes
                // without animating the text. Example: target 50, score 45, adding 10 gives 55 and
                // calls Call_LC.
                if (mi_GamePlayScore < Level_Manager._instance.mg_Levels[SelectedLevel].GetComponent<Level_Info>().mi_TargetScore)
                {
                    // ValueTo interpolates between the two ints over 0.15 s and calls IncScore on
                    // this object with each step.
                    iTween.ValueTo(Text_Score.gameObject, iTween.Hash(
                    "from", _Old, "to", mi_GamePlayScore, "onupdate",
                     "IncScore", "Time", 0.15, "easeType", iTween.EaseType.linear,
                     "delay", 0, "onupdatetarget", this.gameObject));
                }
                else
                {
                    Debug.Log("---- TargetScore Reached");
                    Call_LC();
                }

            }
            else if (Level_Manager._instance.mg_Levels[SelectedLevel].GetComponent<Level_Info>().m_LevelType == Level_Info.e_LevelType.TimeBased)
            {
                iTween.ValueTo(Text_Score.gameObject, iTween.Hash(
                    "from", _Old, "to", mi_GamePlayScore, "onupdate",
                     "IncScore", "Time", 0.15, "easeType", iTween.EaseType.linear,
                     "delay", 0, "onupdatetarget", this.gameObject));
            }
        }
        else
        {
            // Without a Level_Manager in the scene, every score change only animates.
            iTween.ValueTo(Text_Score.gameObject, iTween.Hash(
                "from", _Old, "to", mi_GamePlayScore, "onupdate",
                 "IncScore", "Time", 0.15, "easeType", iTween.EaseType.linear,
                 "delay", 0, "onupdatetarget", this.gameObject));
        }
    }

    /// <summary>
    /// iTween onupdate callback; it shows each in-between value, while mi_GamePlayScore keeps the
    /// final value set by Add_Score.
    /// </summary>
    void IncScore(int _val)
    {
        Text_Score.text = string.Empty + _val;
    }

    /*==========================================================================*/
    public void Call_Life()
    {
        // The popup opens only from None, GamePlay or Pause, so a finished session or an already
        // open popup cannot reopen it.
        if (m_GameState != e_GameState.LevelComplete && m_GameState != e_GameState.LevelFail && m_GameState != e_GameState.Life)
        {
            if (MyAdsManager.myScript)
            {
                MyAdsManager.HideGPlusBtn();
            }

            m_GameState = e_GameState.Life;
            mg_Life.GetComponent<PageAnimHandler>().Call_TweenIn();
            Debug.Log("---- Show Life Popup");
        }
    }

    public void Call_LC()
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Stop_AllSounds();
            Sound_Manager._instance.Sound_LC.Play();
        }


        // Only the first call adds the score to the total, shows the panel and schedules the 1 s
        // performance summary; the ad checks below still run on every call.
        if (m_GameState != e_GameState.LevelComplete && m_GameState != e_GameState.LevelFail)
        {
            // TotalScore grows by this session's score once, on the first completion call.
            PlayerPrefs.SetInt(MyGamePrefs.TotalScore, PlayerPrefs.GetInt(MyGamePrefs.TotalScore) + mi_GamePlayScore);
            m_GameState = e_GameState.LevelComplete;
            Debug.Log("---- LC");
            mg_LC.GetComponent<PageAnimHandler>().Call_TweenIn();
            // The summary runs on LC_Handler one second later by method name, so its unlock and
            // coin updates follow the panel's tween-in.
            LC_Handler._instance.Invoke("Show_PerformanceDetais", 1f);


            for (int i = 0; i < Spawner.Instance.Trains_in_Scene.Count; i++)
            {
                Spawner.Instance.Trains_in_Scene[i].gameObject.GetComponent<TrainControls>().PauseTrain();
            }
            // Spawning and the timer stop even when no train is left in the scene.
            Spawner.Instance.CancelInvoke("InstantiateTrains");
            TimerScript._instance.TimerCanRun = false;

        }

        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.LevelCompAd(mi_CurrentLevel + 1);
            MyAdsManager.myScript.CheckRate(mi_CurrentLevel + 1, 1.5f);
            MyAdsManager.myScript.CheckShare(mi_CurrentLevel + 1, 1.5f);
            MyAdsManager.myScript.CheckAch_Unlock();
        }
    }


    public void Call_LF()
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Stop_AllSounds();
            Sound_Manager._instance.Sound_LF.Play();
        }

        // Life is excluded here, so while the life popup is open only the sound and the fail ad
        // run; Btn_CancleLife sets GamePlay first so this guard then passes.
        if (m_GameState != e_GameState.LevelComplete && m_GameState != e_GameState.LevelFail && m_GameState != e_GameState.Life)
        {
            m_GameState = e_GameState.LevelFail;
            Debug.Log("---- LF");
            mg_LF.GetComponent<PageAnimHandler>().Call_TweenIn();
            Update_Coins();
        }

        if (MyAdsManager.myScript)
        {
            // Unlike the panel, the fail ad is requested on every call.
            MyAdsManager.myScript.LevelFailAd(mi_CurrentLevel + 1);
        }
    }

    public void Call_LFEndLess()
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Stop_AllSounds();
            Sound_Manager._instance.Sound_LF.Play();
        }

        // Life is not excluded, so an endless session can fail straight from the life popup; no ad
        // is requested on this path.
        if (m_GameState != e_GameState.LevelComplete && m_GameState != e_GameState.LevelFail)
        {
            m_GameState = e_GameState.LevelFail;
            Debug.Log("---- LF Endless");
            mg_LFEndless.GetComponent<PageAnimHandler>().Call_TweenIn();
            EndlessMode._instance.PerformanceResults();
            Text_LFEndlessCoins.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
        }
    }

    /// <summary>
    /// Writes the same TotalCoins value to both fail panels' labels.
    /// </summary>
    public void Update_Coins()
    {
        Text_LFCoins.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
        Text_LFEndlessCoins.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
    }




    /*---------------------------------------------------------------------------*/



    public void Btn_Click(string Btn_Name)
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Button.Play();
        }

        switch (Btn_Name)
        {

            case "Btn_Pause":
                // Time.timeScale 0 freezes time-scaled movement and Invoke delays until Btn_Resume
                // sets it back to 1.
                if (!_instance.TutorialMode)
                {
                    m_GameState = e_GameState.Pause;
                    mg_Pause.SetActive(true);
                    Time.timeScale = 0;
                }
                break;

            case "Btn_Resume":
                Time.timeScale = 1;
                m_GameState = e_GameState.GamePlay;
                mg_Pause.SetActive(false);
                break;

            case "Btn_Retry":
                // timeScale is global and persists across scene loads, so it is restored before
                // leaving a paused game.
                if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                }
                // LoadScene completes on the next frame, so the name assigned right after is
                // already set when the Loading scene starts.
                SceneManager.LoadScene("Loading");
                LoadingManager.SceneName = "Upgrade";
                _instance.m_GameState = e_GameState.GamePlay;
                break;

            case "Btn_Home":
                if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                }
                // The page ID is a static field, so it persists across the scene load.
                MyGamePrefs.mi_UIPageEnableID = 1;
                SceneManager.LoadScene("Loading");
                LoadingManager.SceneName = "Menu";
                _instance.m_GameState = e_GameState.GamePlay;
                break;


            case "Btn_CancleLife":
                // State returns to GamePlay before the fail call so Call_LF and Call_LFEndLess
                // pass their guards; mode 1 shows the level fail panel and mode 2 the endless one.
                m_GameState = e_GameState.GamePlay;
                mg_Life.GetComponent<PageAnimHandler>().Call_TweenOut();
                if (PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 1)
                {
                    Call_LF();
                }
                else if (PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 2)
                {
                    Call_LFEndLess();
                }
                break;

            case "Btn_WatchVideo":
                Call_VideoSuccessEvent();
                break;




            case "Btn_L_Powerup":

                // A charge is spent only when the saved count is above zero and the same powerup
                // is not already active on the Spawner.
                if (PlayerPrefs.GetInt(MyGamePrefs.LighteningCount) > 0)
                {
                    if (!Spawner.Instance.LightningPowerup)
                    {
                        if (TutorialMode)
                        {
                            // Using the powerup on tutorial step 4 advances the tutorial; at any
                            // other step it is used without advancing.
                            if (TutorialHandler.Instance.Step == 4)
                            {
                                TutorialHandler.Instance.Step += 1;
                                TutorialHandler.Instance.TutorialSteps();
                            }
                        }
                        Spawner.Instance.LightningPowerup = true;
                        PlayerPrefs.SetInt(MyGamePrefs.LighteningCount, (PlayerPrefs.GetInt(MyGamePrefs.LighteningCount) - 1));
                        Update_PowerupText();
                    }
                }

                break;
            case "Btn_T_Powerup":
                if (PlayerPrefs.GetInt(MyGamePrefs.ThunderCount) > 0)
                {
                    if (!Spawner.Instance.ThunderPowerup)
                    {
                        if (TutorialMode)
                        {
                            // Same rule as lightning, at tutorial step 6.
                            if (TutorialHandler.Instance.Step == 6)
                            {
                                TutorialHandler.Instance.Step += 1;
                                TutorialHandler.Instance.TutorialSteps();
                            }
                        }
                        Spawner.Instance.ThunderPowerup = true;
                        PlayerPrefs.SetInt(MyGamePrefs.ThunderCount, (PlayerPrefs.GetInt(MyGamePrefs.ThunderCount) - 1));
                        Update_PowerupText();
                    }
                }
                break;
            // No action here; the click only plays the button sound.
            case "Btn_EndlessRetry":
                break;
        }
    }

    /// <summary>
    /// Reads both counts from PlayerPrefs each time, so it must follow every change to them.
    /// </summary>
    void Update_PowerupText()
    {
        Text_LighteningCount.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.LighteningCount);
        Text_ThunderCount.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.ThunderCount);
    }

    public void Call_VideoSuccessEvent()
    {
        // Closes the life popup and returns to play; Spawner.After_VideoAdd_Resume handles the
        // rest of resuming.
        mg_Life.GetComponent<PageAnimHandler>().Call_TweenOut();


        _instance.m_GameState = e_GameState.GamePlay;
        Spawner.Instance.After_VideoAdd_Resume();
    }

}
