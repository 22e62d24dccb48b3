/*
 * Shows a menu ad whose background sprite is built from a supplied texture. Awake registers the
 * object as the singleton and hides it. Enable shows it, and Close or ClickOnAd hide it again and
 * have AdsManager start its delayed next-level load.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAdHandler : MonoBehaviour {
	private static MenuAdHandler _instance;

	[Header("Menu Ad Components")]
	public Image menuAdBg;

	public static MenuAdHandler Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<MenuAdHandler>();
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
		Disable ();
	}

	public void Enable (Texture2D tex){
		// The sprite covers the whole texture, from (0,0) to its width and height, and its pivot
		// is the bottom-left corner.
		menuAdBg.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
		gameObject.SetActive (true);
	}
		
	public void Disable () {
		gameObject.SetActive (false);
	}

	public void Close (){
		Disable ();
		AdsManager.Instance.StartCoroutine (AdsManager.Instance.LoadNextLevel (AdsManager.Instance.nextSceneLoadingDelay));
	}

	public void ClickOnAd(){
		Application.OpenURL (AdsManager.Instance.menuAdMarketUrl);
		Close ();
	}
}
