/*
 * Passes game events on to AdsManager and other singletons: ad checkpoints for the menu, gameplay,
 * level complete and level fail, rate and share prompts, purchase rewards, rewarded-video results
 * and coin bookkeeping. The ad, rate, share, promo, achievement and purchase entry points return
 * early when AdsManager.Instance.IsTurnOffAdSetup is set. Coins live in PlayerPrefs under the key
 * that Start copies from MyGamePrefs.TotalCoins, so Add_Coins and Get_Coins depend on Start having
 * run. After coins or unlocks change, UpdateInGameCoinText and CheckInAppBtns refresh whichever UI
 * singletons currently exist.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MyAdsManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it points to whichever instance woke last.
	/// </summary>
	public static MyAdsManager myScript;
	public enum PopUpTypes{Native , Design}
	public PopUpTypes PopUpType;

	/// <summary>
	/// Holds the PlayerPrefs key name for the coin total, not the coin count itself.
	/// </summary>
	public static string TotalCoins ;
	public static string _tempNeedAt = "0";
	public static bool _tempbool = false;
	void Awake () {
		myScript = this;
	}
	void Start () {
		TotalCoins = MyGamePrefs.TotalCoins;
	}

	public void Check_MoreGamesLink () {
		if (AdsManager.Instance.IsTurnOffAdSetup) {
			return;
		}
		AdsManager.Instance.ShowMoreGames ();
	}


	#region AD CALLS

	public void MenuAd (int CurrentLevel) {
		// Does work only on Android. On the first call ever, it also signs in to Play Games and
		// saves the FirstTime key, so later calls skip sign-in.
		if (Application.platform == RuntimePlatform.Android) {
			if (AdsManager.Instance.IsTurnOffAdSetup) 
			{ return; }
			Check_DiscountPopUp ();
			if (AdsManager.Instance != null)
				AdsManager.Instance.SetStatus (ReachedPage.Menu, CurrentLevel);
			if (!PlayerPrefs.HasKey ("FirstTime")) {
				Call_GPAuthenticate ();
				PlayerPrefs.SetString ("FirstTime", "Done");
			}
		}
	}

	public void IngameAd (int CurrentLevel) {
		if (AdsManager.Instance.IsTurnOffAdSetup) 
		{ return; }
		if (Application.platform == RuntimePlatform.Android) {
			if (AdsManager.Instance != null)
				AdsManager.Instance.SetStatus (ReachedPage.InGame , CurrentLevel);
		}
	}

	public void LevelCompAd (int CurrentLevel) {
		if (AdsManager.Instance.IsTurnOffAdSetup) 
		{ return; }
		if (Application.platform == RuntimePlatform.Android) {
			if (AdsManager.Instance != null)
				AdsManager.Instance.SetStatusWithDelay (ReachedPage.LevelComplete,AdsManager.Instance.levelCompleteAdDelay +1,CurrentLevel);
			ShowGPlusBtn ();
		}
	}

	public void LevelFailAd (int CurrentLevel) {
		if (AdsManager.Instance.IsTurnOffAdSetup) 
		{ return; }
		if (Application.platform == RuntimePlatform.Android) {
			if (AdsManager.Instance != null)
				AdsManager.Instance.SetStatusWithDelay (ReachedPage.LevelFail,AdsManager.Instance.levelFailAdDelay +1 ,CurrentLevel);
			ShowGPlusBtn ();
		}
	}

	#endregion


	#region Service Controller

	public void Call_GPAuthenticate () {
		// Authenticates only when no user is signed in yet.
		if (!PlayGameServicesHandler.Instance.IsSignedIn ()) {
			PlayGameServicesHandler.Instance.AuthenticateOrLogin (SignInEvent.None);
		}
	}

	public static void ShowGPlusBtn () {
		GPlusButtonHandler.Instance.Show ();
	}

	public static void HideGPlusBtn () {
		GPlusButtonHandler.Instance.Hide ();
	}

	#endregion

	#region Script Modifications

	public void InAppPacks_Succes (int CoinsCount) {
		Add_Coins (CoinsCount);
		UpdateInGameCoinText ();
		CheckInAppBtns ();
	}
	public void UnlockAll_Levels () {
		LevelSelection_Handler._instance.UnLockAll_Levels ();
		CheckInAppBtns ();
	}
	public void UnlockAll_Upgrades () {
		// Overwrites the unlocked-trains string with a fixed value, then lets Upgrade_Manager
		// re-read it if that screen exists.
		PlayerPrefs.SetString (MyGamePrefs.UnlockedTrains, "11111111");
		if (Upgrade_Manager._instance) {
			Upgrade_Manager._instance.Check_TrainAvailability ();
		}
		CheckInAppBtns ();
	}

	public void UnlockAll_UpgradesnLevels () {
		UnlockAll_Upgrades ();
		UnlockAll_Levels ();
		CheckInAppBtns ();
	}

	/// <summary>
	/// The int and long overloads forward the score the same way.
	/// </summary>
	public void Push_LB (int score) {
		PlayGameServicesHandler.Instance.PushScoreToLeaderBoard (score, null);
		print ("Score Push Here");
	}

	public void Push_LB (long score) {
		PlayGameServicesHandler.Instance.PushScoreToLeaderBoard (score, null);
		print ("Score Push Here");
	}

	public void CheckRate (int CurrentLevel , float Delay) {
		if (AdsManager.Instance.IsTurnOffAdSetup) 
		{ return; }
		// Each entry equal to CurrentLevel schedules its own callback, so a level listed twice
		// prompts twice.
		for (int a = 0; a < AdsManager.Instance.rateLevels.Count; a++) {
			if (AdsManager.Instance.rateLevels [a] == CurrentLevel) {
				// Invoke looks the method up by its name string and waits Delay seconds, so
				// renaming CallRateAfterDelay would quietly stop the prompt.
				Invoke ("CallRateAfterDelay", Delay);
			}
		}
	}

	public void CheckShare (int CurrentLevel , float Delay) {
		if (AdsManager.Instance.IsTurnOffAdSetup) 
		{ return; }
		for (int a = 0; a < AdsManager.Instance.shareLevels.Count; a++) {
			if (AdsManager.Instance.shareLevels [a] == CurrentLevel) {
				Invoke ("CallShareAfterDelay", Delay);
			}
		}
	}

	void CallRateAfterDelay () {
		// IsRated is checked when the callback fires, not when it was scheduled. The Design pop-up
		// type does nothing here.
		if (!AdsManager.Instance.IsRated) {
			switch (PopUpType) {
			case PopUpTypes.Design :
				break;
			case PopUpTypes.Native :
				Native_Rate ();
				break;
			}
		}
	}	

	void CallShareAfterDelay () {
		if (!AdsManager.Instance.IsShared) {
			switch (PopUpType) {
			case PopUpTypes.Design :
				break;
			case PopUpTypes.Native :
				Native_Share ();
				break;
			}
		}
	}

	public void ShowPromoPopup (string Description)  { 
		if (AdsManager.Instance.IsTurnOffAdSetup) 
		{ return; }
		AdsManager.Instance.ShowPromoPopup ();
	}

	public void CheckAch_Unlock () {
		if (AdsManager.Instance.IsTurnOffAdSetup) 
		{ return; }
		if (AchievementUnlockHandler.myScript != null) {
			AchievementUnlockHandler.myScript.Check_AchievementUnlock ();
		}
	}

	public void Add_Coins (int _coins) {
		// GetInt returns 0 for a missing key, so the first add starts from zero; for example,
		// adding 500 gives 500.
		PlayerPrefs.SetInt(TotalCoins, PlayerPrefs.GetInt(TotalCoins) + _coins);
		UpdateInGameCoinText ();
	}

	public int Get_Coins () {
		return PlayerPrefs.GetInt (TotalCoins);
	}

	public void Native_Share () {
		AdsManager.Instance.ShowShareDialog ();
	}

	public void Native_Share (int _currentlevel) {
		AdsManager.Instance.ShowShareDialog (_currentlevel);
	}

	public void Native_Rate () {
		AdsManager.Instance.ShowRateDialog ();
	}

	public void VideoSucces_WatchandEarn () {
		// Fixed reward for a rewarded video: 500 coins, followed by a toast.
		Add_Coins (500);
        ShowToastMsg("Congratulations you got 500 Coins..");
    }
    public void VideoSucces_UpgradeUnlock () {
		Upgrade_Manager._instance.CheckForVideoAvailablity ();
	}
	public void VideoSucces_ResumeGame () {
		if (GameManager._instance) {
			GameManager._instance.Call_VideoSuccessEvent ();
		}
	}
	public void VideoSucces_DoubleReward () {
		if (LC_Handler._instance) {
			LC_Handler._instance.Call_DoubleRewardSuccessEvent ();
		}
	}

	public void Set_InAppPrice ( Text _text, int _idcount) {
		// Shows the localized price that Purchaser.OnInitialized caches under each product id, and
		// "Buy" until that has happened.
		_text.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[_idcount].id, "Buy");
	}

    public void ShowToastMsg(string _string)
    {
        StartCoroutine(ShowToastMessage(_string , 0));
    }

    public void ShowToastMsg(string _string , float _delay)
    {
        StartCoroutine(ShowToastMessage(_string, _delay));
    }

    /// <summary>
    /// Both ShowToastMsg overloads start this coroutine; the one-argument form passes a delay of 0.
    /// </summary>
    IEnumerator ShowToastMessage (string _string , float _delay) {
        yield return new WaitForSeconds(_delay);
        AdsManager.Instance.ShowToast(_string);
	}

	public void InAppSucces (int _inAppId) {
		if (AdsManager.Instance.IsTurnOffAdSetup) 
		{ return; }
		// Ids 0 to 2 unlock levels, upgrades or both. Ids 3 to 7 grant 1000, 5000, 10000, 25000
		// and 50000 coins. Id 8 and any other value do nothing.
		switch (_inAppId) {
			case 0:
				UnlockAll_Levels ();
				break;
			case 1:
				UnlockAll_Upgrades ();
				break;
			case 2:
				UnlockAll_UpgradesnLevels ();
				break;
			case 3:
				{
					InAppPacks_Succes (1000);
					break;
				}
			case 4:
				{
					InAppPacks_Succes (5000);
					break;
				}
			case 5:
				{
					InAppPacks_Succes (10000);
					break;
				}
			case 6:
				{
					InAppPacks_Succes (25000);
					break;
				}
			case 7:
				{
					InAppPacks_Succes (50000);
					break;
				}
			case 8:
				break;	
		}
	}

	public void UpdateInGameCoinText () {
		// Each screen is tested through Unity's object-to-bool check, so screens that are not
		// loaded are skipped.
		if (Menu_Handler._instance) {
			Menu_Handler._instance.Update_CoinsText ();
		}
		if (Upgrade_Manager._instance) {
			Upgrade_Manager._instance.Update_Coins ();
		}
		if (LC_Handler._instance) {
			LC_Handler._instance.Set_TotalCoins ();
		}
		if (GameManager._instance) {
			GameManager._instance.Update_Coins ();
		}
	}

	public void CheckInAppBtns () {
		if (Menu_Handler._instance) {
			Menu_Handler._instance.Check_BtnStatus ();
		}
		if (Upgrade_Manager._instance) {
			Upgrade_Manager._instance.Check_BtnStatus ();
		}
	}

	public void Check_DiscountPopUp () {
	}
	#endregion
}
