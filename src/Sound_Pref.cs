/*
 * Toggles global sound by setting AudioListener.volume to 0 or 1 and shows the state with a sprite
 * and label. The static Sound flag carries the choice between scenes, and Start applies it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound_Pref : MonoBehaviour
{
	public static bool Sound = true;
	public Image Sound_Btn;
	public Sprite Sound_Off;
	public Sprite Sound_On;
	public Text Text_Status;
	// Use this for initialization
	
	void Awake ()
	{
	}
	void Start()
	{
		if (Sound)
		{
			Sound_Btn.GetComponent<Image>().sprite = Sound_On;
			AudioListener.volume = 1f;
			Text_Status.text = "Sound On";
			return;
		}
		else
		{
			Sound_Btn.GetComponent<Image>().sprite = Sound_Off;
			AudioListener.volume = 0f;
			Text_Status.text = "Sound Off";
		}

	}
	public void Btn_SoundClick()
	{
		// The current sprite, not the Sound flag, decides which way the toggle goes, so the sprite
		// must be set before any click, as Start does.
		if(Sound_Btn.GetComponent<Image>().sprite == Sound_On)
		{
			Debug.Log ("----Sound Off");
			AudioListener.volume = 0f;
			Sound = false;
			Sound_Btn.GetComponent<Image>().sprite = Sound_Off;
			Text_Status.text = "Sound Off";
		} 
		else 
		{
			Debug.Log ("----Sound On");
			AudioListener.volume = 1f;
			Sound = true;
			Sound_Btn.GetComponent<Image>().sprite = Sound_On;
			Text_Status.text = "Sound On";
		}
	}
}
