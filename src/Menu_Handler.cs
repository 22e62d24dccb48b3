/*
 * Runs the main menu. At startup it seeds a few saved flags, shows the coin total, starts menu
 * music, keeps the sign-in button sprite in step with the sign-in state, hides unlock buttons once
 * everything is unlocked, and passes in-app prices and a menu ad request to the ads manager. UI
 * buttons send a string name to OnButtonClick, which plays a click sound and switches panels by
 * index through UI_Handler. Two static indices record which screen opened the shop and the
 * free-coins popup, so their back buttons return there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using UnityEngine.UI;

public class Menu_Handler : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake so other scripts can reach the menu, for example to refresh coin labels.
    /// </summary>
    public static Menu_Handler _instance;

    [Header("Coins Texts:")]
    public Text[] Text_Coins;

    public static bool mb_BonusDone;
    /// <summary>
    /// Screen the shop was opened from: 0 home, 1 settings, 2 store, 3 play panel, 4 levels.
    /// Btn_Shop_Back maps these to panels 1, 2, 3, 7 and 8.
    /// </summary>
    static int _itempIndex;

    /// <summary>
    /// Read once in Awake and passed only to MenuAd; Check_BtnStatus reads the saved value again
    /// itself.
    /// </summary>
    int UnlockedLevels;
    public Text[] Text_InappCost;

    public GameObject Btn_SignIn;
    public Sprite sp_SignIn, sp_SignOut;

    public GameObject[] Btn_LevelUnlock;
    public GameObject[] Btn_TrainUnlock;
    public GameObject Btn_AllUnlock;

    private void Awake() {
        _instance = this;
        // Writes an explicit 0 so the key exists; the bonus claim later stores 1.
        if(!PlayerPrefs.HasKey(MyGamePrefs.WelcomeBonus)) {
            PlayerPrefs.SetInt(MyGamePrefs.WelcomeBonus, 0);
        }
        if (!PlayerPrefs.HasKey(MyGamePrefs.mb_TutoDone)) {
            PlayerPrefs.SetInt(MyGamePrefs.mb_TutoDone, 0);
        }
        UnlockedLevels = PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels);
    }

    private void Start() {
        Update_CoinsText();

        if(Sound_Manager._instance) {
            Sound_Manager._instance.Sound_MenuBG.Play();
        }
        // The first sign-in check runs one second after Start; CheckSignin then starts a repeating
        // check.
        Invoke(nameof(CheckSignin), 1f);
        Check_BtnStatus();

        if (MyAdsManager.myScript) {
            // Price i is written into Text_InappCost[i], so the label order must follow the
            // product order Set_InAppPrice uses.
            for (int i = 0; i < Text_InappCost.Length; i++) {
                MyAdsManager.myScript.Set_InAppPrice(Text_InappCost[i], i);
            }
            MyAdsManager.myScript.MenuAd(UnlockedLevels);
        }
    }

    /// <summary>
    /// Sets the sprite once, then polls every 2 seconds after a 3-second delay, because nothing
    /// here is told when the sign-in state changes.
    /// </summary>
    public void CheckSignin() {
        if (PlayGameServicesHandler.Instance.IsSignedIn()) {
            Call_SignOut();
        } else {
            Call_SignIn();
        }
        InvokeRepeating(nameof(CheckSignInText), 3f, 2f);
    }

    void CheckSignInText() {
        if (PlayGameServicesHandler.Instance.IsSignedIn()) {
            Call_SignOut();
        } else {
            Call_SignIn();
        }
    } 
    /// <summary>
    /// Only swaps the sprite; CheckSignInText picks this one when the player is not signed in.
    /// </summary>
    public void Call_SignIn() {
        Btn_SignIn.GetComponent<Image>().sprite = sp_SignIn;
    }
    public void Call_SignOut() {
        Btn_SignIn.GetComponent<Image>().sprite = sp_SignOut;
    }

    public void Update_CoinsText() {
        for (int i = 0; i < Text_Coins.Length; i++) {
            // Every label shows the same saved total, or 0 if none has been saved.
            Text_Coins[i].text = string.Empty + PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
        }
    }

    /// <summary>
    /// Btn_Name must match a case label exactly; an unknown name only plays the click sound.
    /// </summary>
    public void OnButtonClick(string Btn_Name) {
        if(Sound_Manager._instance) {
            Sound_Manager._instance.Sound_Button.Play();
        }
        switch(Btn_Name) {
            case "Btn_BonusClaim":
                Debug.Log("---- Welcome Bonus Received");
                mb_BonusDone = true;
                UI_Handler._instance.Enable_UIObj(1);
                PlayerPrefs.SetInt(MyGamePrefs.WelcomeBonus, 1);
                // Sets the total to 1000 rather than adding to it, so any earlier coins are
                // replaced.
                PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, 1000);
                Update_CoinsText();
            break;
            case "Btn_Play":
               
                // Once the tutorial flag is 1, Play opens panel 7; otherwise the Loading scene is
                // loaded and LoadingManager.SceneName names the tutorial as the next scene.
                if(PlayerPrefs.GetInt(MyGamePrefs.mb_TutoDone) == 1) {
                    _itempIndex = 3;
                    UI_Handler._instance.Enable_UIObj(7);
                }
                else {
                    SceneManager.LoadScene("Loading");
                    LoadingManager.SceneName = "Tutorial";
                }
            break;
            case "Btn_Settings":
                _itempIndex = 1;
                UI_Handler._instance.Enable_UIObj(2);
                break;
            case "Btn_Store":
                _itempIndex = 2;
                UI_Handler._instance.Enable_UIObj(3);
                break;
            case "Btn_Home":
                _itempIndex = 0;
                UI_Handler._instance.Enable_UIObj(1);
            break;
            case "Btn_Credits":
                UI_Handler._instance.Enable_UIObj(4);
                break;
           
            case "Btn_Credits_Back":
                UI_Handler._instance.Enable_UIObj(2);
            break;
            case "Btn_Shop":
                // Lets the free-coins back button return to the shop (panel 5).
                _iFreepopindex = 0;
                UI_Handler._instance.Enable_UIObj(5);
            break;
            case "Btn_Shop_Back":
                // Example: Store sets 2, then Shop, then Back gives index 2, which opens panel 3.
                if(_itempIndex ==0 ) {
                    UI_Handler._instance.Enable_UIObj(1);
                }
                else if(_itempIndex ==1) {
                    UI_Handler._instance.Enable_UIObj(2);
                } else if (_itempIndex == 2) {
                    UI_Handler._instance.Enable_UIObj(3);
                } else if (_itempIndex == 3) {
                    UI_Handler._instance.Enable_UIObj(7);
                } else if (_itempIndex == 4) {
                    UI_Handler._instance.Enable_UIObj(8);
                }
            break;
            case "Btn_Shop_FreeCoins":
                UI_Handler._instance.Enable_UIObj(6);
            break;
            case "Btn_FreeCoins_Pack":
                UI_Handler._instance.Enable_UIObj(5);
            break;

            case "Btn_EndLess":
                // Mode 2 is saved before leaving for the Upgrade scene, just as Btn_Levels saves
                // mode 1.
                PlayerPrefs.SetInt(MyGamePrefs.SelectedGameMode, 2);
                Select_Endless();
            break;
            case "Btn_Levels":
                _itempIndex = 4;
                _iFreepopindex = 1;
                if(Sound_Manager._instance) {
                    Sound_Manager._instance.Stop_AllSounds();
                    Sound_Manager._instance.Sound_EndLess.Play();
                }
                PlayerPrefs.SetInt(MyGamePrefs.SelectedGameMode, 1);
                UI_Handler._instance.Enable_UIObj(8);
                break;
            case "Btn_BackFree":
                if (_iFreepopindex == 1) {
                    UI_Handler._instance.Enable_UIObj(8);
                }
                else if (_iFreepopindex == 0) {
                    UI_Handler._instance.Enable_UIObj(5);
                }
                break;

        }
    }

    private void Select_Endless() {
        SceneManager.LoadScene("Loading");
        LoadingManager.SceneName = "Upgrade";
    }

    public void Check_BtnStatus() {
        // The level unlock buttons are hidden only when the saved count is exactly 25.
        if (PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels) == 25) {
            for (int i = 0; i <Btn_LevelUnlock.Length; i++) {
                if(Btn_LevelUnlock != null) {
                    Btn_LevelUnlock[i].SetActive(false);
                }
            }
        }

        // The train unlock buttons are hidden only when the saved string is exactly eight '1'
        // characters; any other value leaves them visible.
        if(PlayerPrefs.GetString(MyGamePrefs.UnlockedTrains) == "11111111"){
            for (int i = 0; i < Btn_TrainUnlock.Length; i++) {
                if (Btn_TrainUnlock != null) {
                    Btn_TrainUnlock[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Screen that opened the free-coins popup: 0 for the shop, 1 for levels. Btn_BackFree reads
    /// it.
    /// </summary>
    static int _iFreepopindex;

}
