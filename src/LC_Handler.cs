/*
 * Computes and saves the level-complete results once GameManager.Call_LC schedules
 * Show_PerformanceDetais. It may unlock the next level, updates the best score, turns the score
 * into coins and shows them. Set_TotalCoins also sends the new coin total to the ad manager's
 * leaderboard call, and the double-reward path runs it again with a doubled score.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LC_Handler : MonoBehaviour
{
    public static LC_Handler _instance;

    [Header("LC Properties :")]
    public Text Text_YourScore;
    public Text Text_BestScore;
    public Text Text_TotalCoins;
    public Text Text_T_Coins;
    public Text Text_Appriciation;

    [HideInInspector]
    public int mi_EarnedScore;
    [HideInInspector]
    public int mi_BestScore;
    [HideInInspector]
    public int mi_TotalCoins;
    private int _iCoins;

    [HideInInspector]
    public int mi_CurrentLevel;
    public GameObject mg_BtnDoubleReward;

    void Awake()
    {
        _instance = this;
    }

    public void Show_PerformanceDetais()
    {
        // This is the 1-based level just played; finishing the highest unlocked level raises
        // UnlockedLevels by one (3 of 3 unlocked gives 4), while replaying level 2 changes
        // nothing.
        mi_CurrentLevel = PlayerPrefs.GetInt(MyGamePrefs.Selected_Level);

        if (mi_CurrentLevel >= PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels))
        {
            Debug.Log("---- UnLocking Next Level");
            PlayerPrefs.SetInt(MyGamePrefs.UnlockedLevels, PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels) + 1);
        }

        mi_EarnedScore = GameManager._instance.mi_GamePlayScore;
        Text_YourScore.text = string.Empty + mi_EarnedScore;

        mi_BestScore = PlayerPrefs.GetInt(MyGamePrefs.BestScore);
        // A tie with the stored best also counts as New Best.
        if (mi_EarnedScore >= mi_BestScore)
        {
            PlayerPrefs.SetInt(MyGamePrefs.BestScore, mi_EarnedScore);
            Text_Appriciation.text = "New Best";
        }
        else
        {
            Text_Appriciation.text = string.Empty;
        }

        Text_BestScore.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.BestScore);

        Set_TotalCoins();
    }

    public void Set_TotalCoins()
    {
        mi_TotalCoins = PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);

        // Each point earns 3 coins on top of the saved total: score 20 with 100 coins stored gives
        // 160.
        _iCoins = mi_EarnedScore * 3;
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, mi_TotalCoins + _iCoins);
        Text_TotalCoins.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
        Text_T_Coins.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);

        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Push_LB(PlayerPrefs.GetInt(MyGamePrefs.TotalCoins));
        }
    }


    public void On_BtnClick(string Btn_Name)
    {
        switch (Btn_Name)
        {
            case "Btn_NextLevel":
                MyGamePrefs.mi_UIPageEnableID = 8;
                SceneManager.LoadScene("Loading");
                LoadingManager.SceneName = "Menu";
                break;
            case "Btn_Home":
                MyGamePrefs.mi_UIPageEnableID = 1;
                SceneManager.LoadScene("Loading");
                LoadingManager.SceneName = "Menu";
                break;
            case "Btn_DoubleReward":
                break;
        }
    }

    public void Call_DoubleRewardSuccessEvent()
    {
        mg_BtnDoubleReward.SetActive(false);
        // Set_TotalCoins then adds coins again from the doubled score on top of the first award:
        // score 20 first adds 60, then 40 adds 120.
        mi_EarnedScore = mi_EarnedScore * 2;
        Text_YourScore.text = string.Empty + mi_EarnedScore;
        Set_TotalCoins();
    }


}
