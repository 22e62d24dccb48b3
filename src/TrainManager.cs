/*
 * Singleton that holds the train sounds and the catalogue of trains. Outside the tutorial, Start
 * reads the chosen train from PlayerPrefs, where it is stored one-based, and keeps it zero-based.
 */
using Common.Scripts;
using System.Collections.Generic;
using UnityEngine;

public class TrainManager : MonoBehaviour {

	public static TrainManager Instance;
	public AudioSource TrainBrake_Snd;
	public AudioSource TrainNormal_Snd;
	public AudioSource LighteningPowerup_Snd;
	public AudioSource ThunderPowerup_Snd;
    public int Selected_Train;
	[System.Serializable]
	public  class Trains
	{
		public string TrainName;
		public List<GameObject> Train_Variation;
	}
    public List<Trains> AllTrains;

    void Awake () {
		Instance = this;
	}
    private void Start()
    {
        if(GameManager._instance.TutorialMode==false)
         Selected_Train = PlayerPrefs.GetInt(MyGamePrefs.Selected_Train)-1;
    }
}
