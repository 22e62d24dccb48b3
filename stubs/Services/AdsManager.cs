// Stand-in for the studio's ad service: no ad network here, each call logs what it was asked.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum ReachedPage { Menu, InGame, LevelComplete, LevelFail }

[System.Serializable]
public class StoreProductId {
	public string id;
	public bool isConsumable;
	public StoreProductId (string id, bool isConsumable) { this.id = id; this.isConsumable = isConsumable; }
}

public class AdsManager : MonoBehaviour {
	public static AdsManager Instance;

	public bool IsTurnOffAdSetup = false;
	public float levelCompleteAdDelay = 1f, levelFailAdDelay = 1f, nextSceneLoadingDelay = 2f;
	public List<int> rateLevels = new List<int> { 3, 10 };
	public List<int> shareLevels = new List<int> { 5, 15 };
	public bool IsRated, IsShared;
	public string menuAdMarketUrl = "https://play.google.com/store";
	public string storePublicKey = "";
	// In the order of MyAdsManager.InAppSucces: 0 all levels, 1 all trains, 2 both, 3-7 coin packs, 8 one more.
	public StoreProductId[] productIds = {
		new StoreProductId ("unlock_all_levels", false),
		new StoreProductId ("unlock_all_trains", false),
		new StoreProductId ("unlock_all_levels_trains", false),
		new StoreProductId ("coins_1000", true),
		new StoreProductId ("coins_5000", true),
		new StoreProductId ("coins_10000", true),
		new StoreProductId ("coins_25000", true),
		new StoreProductId ("coins_50000", true),
		new StoreProductId ("extra_pack", true),
	};

	void Awake () {
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	// No house ad to show at the splash: go on to the Menu.
	void Start () {
		StartCoroutine (LoadNextLevel (nextSceneLoadingDelay));
	}

	public IEnumerator LoadNextLevel (float delay) {
		yield return new WaitForSeconds (delay);
		SceneManager.LoadScene ("Loading");
		LoadingManager.SceneName = "Menu";
	}

	public void SetStatus (ReachedPage page, int level) {
		Debug.Log ("Ads: " + page + " at level " + level + ", no ad shown");
	}

	public void SetStatusWithDelay (ReachedPage page, float delay, int level) {
		Debug.Log ("Ads: " + page + " at level " + level + " after " + delay + " s, no ad shown");
	}

	public void ShowMoreGames () { Debug.Log ("Ads: more games asked, nothing shown"); }
	public void ShowPromoPopup () { Debug.Log ("Ads: promo popup asked, nothing shown"); }
	public void ShowShareDialog () { Debug.Log ("Ads: share dialog asked, nothing shown"); }
	public void ShowShareDialog (int level) { Debug.Log ("Ads: share dialog for level " + level + " asked, nothing shown"); }
	public void ShowRateDialog () { Debug.Log ("Ads: rate dialog asked, nothing shown"); }

	public void ShowToast (string message) {
		Debug.Log ("Toast: " + message);
	}

	public void PurchaseSuccess (string id) {
		MyAdsManager.myScript.InAppSucces (System.Array.FindIndex (productIds, p => p.id == id));
	}
}
