/*
 * Activates the object for the selected level, then starts the session through GameManager and the
 * timer.
 */
using UnityEngine;

public class Level_Manager : MonoBehaviour
{
    public static Level_Manager _instance;
    public bool Is_Test;
    public GameObject[] mg_Levels;
    public int mi_CurrentLevel;

    void Awake()
    {
        _instance = this;
    }
    
    void Start()
    {
        Enable_Level();
    }

    public void Enable_Level()
    {
        // In test mode the inspector's mi_CurrentLevel is a 1-based number written back to
        // Selected_Level; the session start calls are skipped.
        if (Is_Test)
        {
            mg_Levels[mi_CurrentLevel-1].SetActive(true);
            PlayerPrefs.SetInt(MyGamePrefs.Selected_Level, mi_CurrentLevel);
        }
        else
        {
            mi_CurrentLevel = PlayerPrefs.GetInt(MyGamePrefs.Selected_Level) - 1;
            Debug.Log("-----Current Level::::" + (mi_CurrentLevel + 1));

            for (int i = 0; i < mg_Levels.Length; i++)
            {
                mg_Levels[i].SetActive(false);
            }

            // Level numbers reuse five level objects: each range of five maps back to index 0–4,
            // so level 13 (stored as 12) activates index 2.
            if (mi_CurrentLevel < 5)
            {
                mi_CurrentLevel = (mi_CurrentLevel - 0);
            }
            else if (mi_CurrentLevel >= 5 && mi_CurrentLevel < 10)
            {
                mi_CurrentLevel = (mi_CurrentLevel - 5);
            }
            else if (mi_CurrentLevel >= 10 && mi_CurrentLevel < 15)
            {
                mi_CurrentLevel = (mi_CurrentLevel - 10);
            }
            else if (mi_CurrentLevel >= 15 && mi_CurrentLevel < 20)
            {
                mi_CurrentLevel = (mi_CurrentLevel - 15);
            }
            else if (mi_CurrentLevel >= 20 && mi_CurrentLevel < 25)
            {
                mi_CurrentLevel = (mi_CurrentLevel - 20);
            }

            mg_Levels[mi_CurrentLevel].SetActive(true);
            // Runs after the index is reduced, because Set_InitialProperties reads it as
            // SelectedLevel.
            GameManager._instance.Set_InitialProperties();
            TimerScript._instance.Start_Timer();
        }
    }

}
