/*
 * Holds the game's AudioSources behind a static _instance that survives scene loads, and stops
 * them all at once on request.
 */
using UnityEngine;

public class Sound_Manager : MonoBehaviour
{
    public static Sound_Manager _instance;

    public AudioSource Sound_MenuBG;
    public AudioSource Sound_Button;
    public AudioSource Sound_EndLess;

    public AudioSource Sound_UpgradeBG;
    public AudioSource Sound_LC;
    public AudioSource Sound_LF;
    public AudioSource Sound_PlayBG;
    public AudioSource Sound_PlayBG2;

    // Use this for initialization
    void Awake ()
	{
		_instance = this;
        // DontDestroyOnLoad keeps this object, and so every AudioSource field, alive across scene
        // changes; each new instance's Awake overwrites _instance.
        DontDestroyOnLoad(this);
	}

	public void Stop_AllSounds()
	{
        Sound_MenuBG.Stop();
        Sound_Button.Stop();
        Sound_EndLess.Stop();

        Sound_UpgradeBG.Stop();
        Sound_LC.Stop();
        Sound_LF.Stop();
        Sound_PlayBG.Stop();
        Sound_PlayBG2.Stop();
    }
}
