/*
 * Runs the level selection page. Awake makes sure an unlocked-level count exists and hides the
 * unlock-all buttons once all 25 levels are open. Button clicks either start the level shown in
 * the swipe control or return to the menu page with its music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelection_Handler : MonoBehaviour
{
    public static LevelSelection_Handler _instance;

    public int mi_SelectedLevel;
    public int mi_UnlockedLevels;

    public GameObject[] Btn_UnlockAllLevels;
    void Awake()
    {
        _instance = this;

        if (!PlayerPrefs.HasKey(MyGamePrefs.UnlockedLevels))
        {
            // A first run starts with only level 1 open.
            PlayerPrefs.SetInt(MyGamePrefs.UnlockedLevels, 1);
        }

        mi_UnlockedLevels = PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels);
        Debug.Log("---- Unlocked Levels::::" + mi_UnlockedLevels);


        if(PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels) >= 25)
        {
            for (int i = 0; i < Btn_UnlockAllLevels.Length; i++)
            {
                Btn_UnlockAllLevels[i].SetActive(false);
            }
        }
    }
    void Start()
    {

    }

    public void OnButtonClick(string Btn_Name)
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Button.Play();
        }
        switch (Btn_Name)
        {
            case "Btn_LevelSelect":
                Select_Level();
                break;
            case "Btn_LSBack":
                if (Sound_Manager._instance)
                {
                    Sound_Manager._instance.Stop_AllSounds();
                    Sound_Manager._instance.Sound_MenuBG.Play();
                }
                UI_Handler._instance.Enable_UIObj(7);
                break;
        }
    }

    void Select_Level()
    {
        // The swipe control's value is zero-based, so adding one gives the level number stored in
        // Selected_Level.
        mi_SelectedLevel = SwipeControl.mee.currentValue + 1;

        if (mi_SelectedLevel <= PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels))
        {
            PlayerPrefs.SetInt(MyGamePrefs.Selected_Level, SwipeControl.mee.currentValue + 1);
            Debug.Log("---- Selected Level::::" + PlayerPrefs.GetInt(MyGamePrefs.Selected_Level));
            SceneManager.LoadScene("Loading");
            LoadingManager.SceneName = "Upgrade";
        }
        else
        {
            // A locked level only logs; nothing loads.
            Debug.Log("---- This is Locked Level");
        }
    }
    public void UnLockAll_Levels()
    {
        PlayerPrefs.SetInt(MyGamePrefs.UnlockedLevels, 25);
        // Sets the count to 25 and refreshes the level visuals; the unlock-all buttons stay
        // visible until Awake runs again.
        Example3DObjectCharacter.mee.Set_OpacityforUnlockedLevels();
    }
}
