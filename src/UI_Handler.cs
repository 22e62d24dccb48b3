using UnityEngine;

/// <summary>
/// Shows one menu page at a time. Pages: 0 bonus, 1 home, 2 settings, 3 store, 4 credits, 5 shop,
/// 6 free coins, 7 mode select, 8 level selection.
/// </summary>
public class UI_Handler : MonoBehaviour
{
    public static UI_Handler _instance;
    public GameObject[] mg_Pages;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // The welcome bonus page shows until it is claimed; after that the menu opens on the page
        // the last scene asked for (1 home, 8 levels).
        if (PlayerPrefs.GetInt(MyGamePrefs.WelcomeBonus) == 0)
        {
            Enable_UIObj(0);
        }
        else
        {
            Enable_UIObj(MyGamePrefs.mi_UIPageEnableID);
        }
    }

    public void Enable_UIObj(int _id)
    {
        for (int i = 0; i < mg_Pages.Length; i++)
        {
            mg_Pages[i].SetActive(i == _id);
        }
    }
}
