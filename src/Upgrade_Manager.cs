using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Train choice before play: browse the 8 trains, play with an unlocked one, buy power-ups.
/// UnlockedTrains holds one character per train, '1' for unlocked.
/// </summary>
public class Upgrade_Manager : MonoBehaviour
{
    public static Upgrade_Manager _instance;

    public Text Text_Coins;
    public Text Text_TrainName;
    public Text Text_Lock;

    public GameObject mg_PowerupPage;
    public GameObject mg_PacksPage;
    public GameObject[] Btn_TrainUnlock;

    int mi_TrainIndex;

    void Awake()
    {
        _instance = this;
        // Train 1 is free, so a first run can always play.
        if (!PlayerPrefs.HasKey(MyGamePrefs.Selected_Train))
        {
            PlayerPrefs.SetInt(MyGamePrefs.Selected_Train, 1);
        }
        if (!PlayerPrefs.HasKey(MyGamePrefs.UnlockedTrains))
        {
            // Eight characters, one per train, and only Train 1 unlocked.
            PlayerPrefs.SetString(MyGamePrefs.UnlockedTrains, "10000000");
        }
        // Selected_Train is 1-based; the screen opens on the train last played.
        mi_TrainIndex = PlayerPrefs.GetInt(MyGamePrefs.Selected_Train) - 1;
    }

    void Start()
    {
        // Guarded, so the screen also works without a Sound_Manager.
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Stop_AllSounds();
            Sound_Manager._instance.Sound_UpgradeBG.Play();
        }
        Update_Coins();
        Check_TrainAvailability();
        Check_BtnStatus();
    }

    public void On_BtnClick(string Btn_Name)
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Button.Play();
        }
        switch (Btn_Name)
        {
            case "Btn_Next":
                // The index stays within 0 to 7, the eight trains, and doesn't wrap.
                mi_TrainIndex = Mathf.Min(mi_TrainIndex + 1, 7);
                Check_TrainAvailability();
                break;
            case "Btn_Previous":
                mi_TrainIndex = Mathf.Max(mi_TrainIndex - 1, 0);
                Check_TrainAvailability();
                break;
            case "Btn_Play":
                if (Is_Unlocked(mi_TrainIndex))
                {
                    // Stored 1-based, as Awake reads it.
                    PlayerPrefs.SetInt(MyGamePrefs.Selected_Train, mi_TrainIndex + 1);
                    // SceneName is set after LoadScene, which works because LoadingManager reads
                    // it a second later.
                    SceneManager.LoadScene("Loading");
                    // Mode 1 is levels, mode 2 endless.
                    if (PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 1)
                    {
                        LoadingManager.SceneName = "GamePlay";
                    }
                    else if (PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 2)
                    {
                        LoadingManager.SceneName = "Endless";
                    }
                }
                else
                {
                    Debug.Log("---- This Train is Locked");
                }
                break;
            case "Btn_Powerup":
                mg_PowerupPage.GetComponent<PageAnimHandler>().Call_TweenIn();
                break;
            case "Btn_Back":
                // Back to the menu page play came from: level selection for levels, mode select
                // for endless.
                MyGamePrefs.mi_UIPageEnableID = PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 1 ? 8 : 7;
                SceneManager.LoadScene("Loading");
                LoadingManager.SceneName = "Menu";
                break;
        }
    }

    bool Is_Unlocked(int _index)
    {
        // The saved string needs a character for the index, or the indexer throws
        // IndexOutOfRangeException.
        return TypeCasting.CharToInt(PlayerPrefs.GetString(MyGamePrefs.UnlockedTrains)[_index]) == 1;
    }

    public void Update_Coins()
    {
        Text_Coins.text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
    }

    public void Check_TrainAvailability()
    {
        Text_TrainName.text = "Train " + (mi_TrainIndex + 1);
        Text_Lock.text = Is_Unlocked(mi_TrainIndex) ? "Unlocked" : "Locked";
    }

    public void Check_BtnStatus()
    {
        // The unlock buttons hide only once all eight trains are '1', and nothing here shows them
        // again.
        if (PlayerPrefs.GetString(MyGamePrefs.UnlockedTrains) == "11111111")
        {
            for (int i = 0; i < Btn_TrainUnlock.Length; i++)
            {
                Btn_TrainUnlock[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reward of a watched video: unlocks the train in view.
    /// </summary>
    public void CheckForVideoAvailablity()
    {
        // Only the train in view is unlocked and saved; Selected_Train is left as it was.
        char[] _trains = PlayerPrefs.GetString(MyGamePrefs.UnlockedTrains).ToCharArray();
        _trains[mi_TrainIndex] = '1';
        PlayerPrefs.SetString(MyGamePrefs.UnlockedTrains, new string(_trains));
        Check_TrainAvailability();
        Check_BtnStatus();
    }
}
