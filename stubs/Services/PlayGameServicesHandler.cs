// Stand-in for the studio's sign-in, leaderboard, achievement and G+ button services: no account here.
using UnityEngine;

public enum SignInEvent { None }

public class PlayGameServicesHandler : MonoBehaviour {
	public static PlayGameServicesHandler Instance;

	void Awake () {
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public bool IsSignedIn () { return false; }

	public void AuthenticateOrLogin (SignInEvent signInEvent) {
		Debug.Log ("Sign-in asked (" + signInEvent + "): no account here, still signed out");
	}

	public void PushScoreToLeaderBoard (long score, System.Action<bool> callback) {
		Debug.Log ("Leaderboard: score " + score + " refused, signed out");
		if (callback != null) callback (false);
	}
}

public class GPlusButtonHandler : MonoBehaviour {
	public static GPlusButtonHandler Instance;

	void Awake () { Instance = this; }

	public void Show () { gameObject.SetActive (true); }
	public void Hide () { gameObject.SetActive (false); }
}

public class AchievementUnlockHandler : MonoBehaviour {
	public static AchievementUnlockHandler myScript;

	void Awake () { myScript = this; }

	public void Check_AchievementUnlock () {
		Debug.Log ("Achievements: signed out, none unlocked");
	}
}
