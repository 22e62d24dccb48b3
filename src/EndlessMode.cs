using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Endless run: shows the objective at Start (GameManager starts play 4 s later) and fills the
/// endless fail panel.
/// </summary>
public class EndlessMode : MonoBehaviour
{
    public static EndlessMode _instance;

    public Text Text_Score;
    public Text Text_Time;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        GameManager._instance.Show_Objective();
    }

    public void PerformanceResults()
    {
        int _score = GameManager._instance.mi_GamePlayScore;
        Text_Score.text = string.Empty + _score;
        Text_Time.text = Mathf.RoundToInt(TimerScript._instance.TimeInSec) + " sec";
        // Three coins a point, as a completed level gives.
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, PlayerPrefs.GetInt(MyGamePrefs.TotalCoins) + _score * 3);
    }
}
