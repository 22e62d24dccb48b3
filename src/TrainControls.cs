/*
 * Controls one train whose cars each follow a shared path through an hoMove component. Commands
 * arrive by name from the touch scripts or from the debug keys in Update, and each is fanned out
 * to every car as Resume, Pause or a speed change. TrainState records whether the train is paused,
 * which the tap toggle reads. A repeating timer frees the spawn path once the train has stayed
 * paused long enough, and OnPathEnd removes and scores the train when it finishes.
 */
using Common.Scripts;
using UnityEngine;

public class TrainControls : MonoBehaviour {

    #region Public
    public GameObject[] Train;
    public float TrainSpeed_Min;
    public float TrainSpeed_Max;
    public GameObject TrainPath;
    public GameObject SpawnOrigin;
    public trainState TrainState;
    public float NextTrainTime;
    public bool Paused;

    public enum trainState
    {
        None,
        Pause,
        Lightning,
        Thunder
    }
    #endregion

    void Start ()
    {
		if (gameObject.GetComponent<AudioSource>() != null)
		{
			gameObject.GetComponent<AudioSource>().clip = TrainManager.Instance.TrainNormal_Snd.clip;
			gameObject.GetComponent<AudioSource>().Play();
		}
		for (int i = 0; i < Train.Length; i++)
        {
            Train[i].GetComponent<hoMove>().SetPath(TrainPath.GetComponent<PathManager>());
            Paused = false;
        }
        // One countdown a train, however many cars it has.
        InvokeRepeating("PauseTimer", 1.0f, 0.01f);
	}
    /// <summary>
    /// Counts NextTrainTime down by the frame time, but only while paused and outside the tutorial.
    /// On reaching zero it marks the spawn origin's path Free if it was Occupied, resets the
    /// countdown to 40 and cancels itself, so this happens once per train.
    /// </summary>
    public void PauseTimer()
    {
        if (Paused && GameManager._instance.TutorialMode == false)
        {
            NextTrainTime -= Time.deltaTime;
            if (NextTrainTime <= 0)
            {
                if (SpawnOrigin.GetComponent<PathAssigner>().PathStatus == PathAssigner.Status.Occupied)
                {
                    SpawnOrigin.GetComponent<PathAssigner>().PathStatus = PathAssigner.Status.Free;
                }
                NextTrainTime = 40;
                CancelInvoke("PauseTimer");
            }
        }
    }
    /// <summary>
    /// Brakes every car and sets Paused, which lets PauseTimer start counting. TrainState becomes
    /// Pause, so the next tap resumes.
    /// </summary>
    public void PauseTrain()
    {
        gameObject.GetComponent<AudioSource>().clip = TrainManager.Instance.TrainBrake_Snd.clip;
        gameObject.GetComponent<AudioSource>().Play();
        Paused = true;
		for (int i = 0; i < Train.Length; i++)
        {
            Train[i].gameObject.SendMessage("Pause");
            TrainState = trainState.Pause;
         }
    }
    /// <summary>
    /// Undoes both a pause and ThunderPowerup: the cars resume at TrainSpeed_Min and their path
    /// followers are re-enabled.
    /// </summary>
    public void ResumeTrain()
    {
		gameObject.GetComponent<AudioSource>().clip = TrainManager.Instance.TrainNormal_Snd.clip;
		gameObject.GetComponent<AudioSource>().Play();
		Paused = false;
		for (int i = 0; i < Train.Length; i++)
		{
            Train[i].gameObject.SendMessage("Resume");
            Train[i].gameObject.SendMessage("ChangeSpeed",TrainSpeed_Min);
            Train[i].GetComponent<hoMove>().enabled = true;
            TrainState = trainState.None;
        }
    }
    /// <summary>
    /// Resumes each car at TrainSpeed_Max and clears TrainState, so the next tap pauses.
    /// </summary>
    public void SwipeTrain()
    {
        for (int i = 0; i < Train.Length; i++)
        {
            Train[i].gameObject.SendMessage("Resume");
            Train[i].GetComponent<hoMove>().ChangeSpeed(TrainSpeed_Max);
            TrainState = trainState.None;
        }
    }
    /// <summary>
    /// Runs the cars at twice TrainSpeed_Max and leaves TrainState unchanged. Clearing the Spawner
    /// flag 0.2 seconds later limits the powerup to this swipe.
    /// </summary>
    public void LightningPowerup()
    {
        for (int i = 0; i < Train.Length; i++)
        {
            Train[i].gameObject.SendMessage("Resume");
            Train[i].GetComponent<hoMove>().ChangeSpeed(TrainSpeed_Max * 2);
        }
        Invoke("LightningFalse", 0.2f);
		gameObject.GetComponent<AudioSource>().clip = TrainManager.Instance.LighteningPowerup_Snd.clip;
		gameObject.GetComponent<AudioSource>().Play();

    }
    public void LightningFalse()
    {
        Spawner.Instance.LightningPowerup = false;
    }
    /// <summary>
    /// Uses the same doubled speed as lightning but marks TrainState as Thunder. In the tutorial it
    /// also hides the trigger box that step 7 showed.
    /// </summary>
    public void ChangetoThunderState()
    {
		if (GameManager._instance.TutorialMode)
		{
			TutorialHandler.Instance.TriggerBox.SetActive(false);
		}
		for (int i = 0; i < Train.Length; i++)
        {
            Train[i].gameObject.SendMessage("Resume");
            Train[i].GetComponent<hoMove>().ChangeSpeed(TrainSpeed_Max * 2);
        }
        TrainState = trainState.Thunder;
        Invoke("ThunderFalse", 0.2f);
		gameObject.GetComponent<AudioSource>().clip = TrainManager.Instance.ThunderPowerup_Snd.clip;
		gameObject.GetComponent<AudioSource>().Play();
	}
    public void ThunderFalse()
    {
        Spawner.Instance.ThunderPowerup = false;
    }
    /// <summary>
    /// Every car sends this up when it reaches the end of the track; the first arrival takes the
    /// train off, frees its spawn point and scores a point.
    /// </summary>
    public void OnPathEnd()
    {
        if (Spawner.Instance.Trains_in_Scene.Contains(gameObject))
        {
            Spawner.Instance.Trains_in_Scene.Remove(gameObject);
            SpawnOrigin.GetComponent<PathAssigner>().PathStatus = PathAssigner.Status.Free;
            GameManager._instance.Add_Score(1);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Stops and disables each car's path follower, then lifts the car to y 50 over one second
    /// while turning it. ResumeTrain re-enables the followers.
    /// </summary>
    public void ThunderPowerup()
    {
        for (int i = 0; i < Train.Length; i++)
        {
            Train[i].GetComponent<hoMove>().Stop(); 
            Train[i].GetComponent<hoMove>().enabled = false;
            iTween.MoveTo(Train[i].gameObject, iTween.Hash("y", 50, "time", 1.0f, "EaseType", iTween.EaseType.linear));
            iTween.RotateBy(Train[i].gameObject, iTween.Hash("x", 0.2f, "z", 0.2f, "time", 0.5f, "EaseType", iTween.EaseType.linear));
        }
    }
    void Update ()
    {
        // Keyboard shortcuts: S pauses, D resumes, F swipes, and G or H arm lightning or thunder
        // for the next swipe.
        if (Input.GetKeyDown(KeyCode.S))
        {
            PauseTrain();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            ResumeTrain();
        }
        if(Input.GetKeyDown(KeyCode.F))
        {
            SwipeTrain();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            Spawner.Instance.LightningPowerup = true;
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            Spawner.Instance.ThunderPowerup = true;
        }
    }
}
