/*
 * Runs the tutorial as a numbered sequence of prompts. Step starts at 1; the touch scripts advance
 * it when the player does what the current prompt asks, then call TutorialSteps. TutorialSteps
 * shows the text for the new step and moves and animates a pointing hand. Start shows a welcome
 * line, starts the game and shows the first prompt five seconds later. Step 8 ends with a button
 * whose OKPressed returns to the menu.
 */
using Common.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialHandler : MonoBehaviour {
	public static TutorialHandler Instance;
	public GameObject TraintobeDestroyed;
	public GameObject TriggerBox;
	public Text TutorialTxt;
	public GameObject ContinueBtn;
	public GameObject Hand_Img;
	public bool TrainReady;
	public GameObject ClickGaurd;
	public int Step=1;
	void Awake()
	{
		Instance = this;
	}
	void Start () {
		TutorialTxt.text = "WELCOME TO TRAIN SIMULATOR 17 TUTORIAL";
		Invoke("Display1", 5);
		GameManager._instance.Start_Game();
        
    }
    private void Display1()
    {
		TutorialSteps();
	}
	/// <summary>
	/// Each case rebuilds the hand animation from scratch. An unknown step leaves the screen as it
	/// is.
	/// </summary>
	public void TutorialSteps()
	{
        switch (Step)
		{
			case 1:
                TutorialTxt.text = "TAP ANYWHERE ON TRAIN TO STOP THE TRAIN";
				Hand_Img.SetActive(true);
				Hand_Img.transform.localPosition=new Vector3(354, -35, 0);
				iTween.PunchScale(Hand_Img, iTween.Hash("x", -1, "y", -1, "time", 1, "looptype", iTween.LoopType.loop));

        break;
			case 2:
                TutorialTxt.text = "TAP ANYWHERE ON TRAIN AGAIN TO MOVE THE TRAIN";
				Hand_Img.SetActive(true);
				Hand_Img.transform.localPosition = Vector3.zero;
				Hand_Img.transform.localPosition = new Vector3(254, -35, 0);
				iTween.PunchScale(Hand_Img, iTween.Hash("x", -1, "y", -1, "time", 1, "looptype", iTween.LoopType.loop));
				break;
			case 3:
                TutorialTxt.text = "SWIPE THE TRAIN TO MOVE FASTER THAN NORMAL SPEED";
				// Looping tweens never end on their own, so the old iTween component is destroyed
				// before the next one is added. Otherwise both tweens would drive the hand at
				// once.
				if (Hand_Img.GetComponent<iTween>())
				{
					Destroy(Hand_Img.GetComponent<iTween>());
				}
				Hand_Img.SetActive(true);
				Hand_Img.transform.localPosition = Vector3.zero;
				Hand_Img.transform.localPosition = new Vector3(354, -35, 0);
				Hand_Img.transform.localScale = new Vector3(1, 1, 1);
				// Slides the hand 200 units left and back, over and over, to show a swipe across
				// the train.
				iTween.MoveAdd(Hand_Img, iTween.Hash("X", -200, "time", 1, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
				break;
			case 4:
                Hand_Img.SetActive(true);
                TutorialTxt.text = "CLICK THIS POWERUP BUTTON TO USE LIGHTENING POWER TO THE TRAIN";
				// Steps 4 and 6 place the hand at positions left and right of centre instead of
				// over the train.
				Hand_Img.transform.localPosition =new Vector3(-427, 122, 0);
				if (Hand_Img.GetComponent<iTween>())
				{
					Destroy(Hand_Img.GetComponent<iTween>());
				}
				Hand_Img.transform.localScale = new Vector3(1, 1, 1);
				iTween.PunchScale(Hand_Img, iTween.Hash("x", -0.5, "y", -0.5, "time", 1, "looptype", iTween.LoopType.loop));
				break;
			case 5:
                Hand_Img.SetActive(true);
                TutorialTxt.text = "NOW SWIPE THE TRAIN TO MOVE TRAIN LIGHTENING FASTER";
				Hand_Img.transform.localPosition = new Vector3(-427, 122, 0);
				if (Hand_Img.GetComponent<iTween>())
				{
					Destroy(Hand_Img.GetComponent<iTween>());
				}
				Hand_Img.SetActive(true);
				Hand_Img.transform.localPosition = Vector3.zero;
				Hand_Img.transform.localPosition = new Vector3(354, -35, 0);
				Hand_Img.transform.localScale = new Vector3(1, 1, 1);
				iTween.MoveAdd(Hand_Img, iTween.Hash("X", -200, "time", 1, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
				break;
			case 6:
                // TrainReady stays true only from the thunder-button prompt until the
                // thunder-swipe prompt, which clears it.
                TrainReady = true;
				TutorialTxt.text = "CLICK THIS POWER UP BUTTON TO USE THUNDER POWER TO THE TRAIN";
				ClickGaurd.SetActive(true);
				if (Hand_Img != null)
				{
					Hand_Img.transform.localPosition = new Vector3(475, 122, 0);
					if (Hand_Img.GetComponent<iTween>())
					{
						Destroy(Hand_Img.GetComponent<iTween>());
					}
					Hand_Img.transform.localScale = new Vector3(1, 1, 1);
					iTween.PunchScale(Hand_Img, iTween.Hash("x", -0.5, "y", -0.5, "time", 1, "looptype", iTween.LoopType.loop));
				}
				break;
			case 7:
                Hand_Img.SetActive(true);
				TrainReady = false;
				TutorialTxt.text = "NOW SWIPE THE TRAIN TO MOVE FASTER AND TO DESTROY OTHER TRAINS";
				// The target train and the trigger box are shown only for this step.
				// ChangetoThunderState hides the trigger box again.
				TraintobeDestroyed.SetActive(true);
				TriggerBox.SetActive(true);
				Hand_Img.SetActive(true);
				if (Hand_Img.GetComponent<iTween>())
				{
					Destroy(Hand_Img.GetComponent<iTween>());
				}
				Hand_Img.transform.localPosition = Vector3.zero;
				Hand_Img.transform.localPosition = new Vector3(354, -35, 0);
				Hand_Img.transform.localScale = new Vector3(1, 1, 1);
				iTween.MoveAdd(Hand_Img, iTween.Hash("X", -200, "time", 1, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
				break;
			case 8:
                Hand_Img.SetActive(true);
				TutorialTxt.text = "CONGRATULATIONS !!! YOU HAVE SUCCESSFULLY DONE WITH THE TUTORIAL SESSION... PRESS OK TO CONTINUE";
				ContinueBtn.SetActive(true);
				if (Hand_Img.GetComponent<iTween>())
				{
					Destroy(Hand_Img.GetComponent<iTween>());
				}
				Hand_Img.transform.localPosition = new Vector3(74, -190, 0);
				Hand_Img.transform.localScale = new Vector3(1, 1, 1);
				iTween.PunchScale(Hand_Img, iTween.Hash("x", -0.5, "y", -0.5, "time", 1, "looptype", iTween.LoopType.loop));
                // The ad request waits a quarter of a second after the final prompt appears.
                Invoke("Call_TutoAd", 0.25f);
				break;
		}
	}
    void Call_TutoAd()
    {
		if (MyAdsManager.myScript)
		{   
			MyAdsManager.myScript.LevelCompAd(PlayerPrefs.GetInt(MyGamePrefs.Selected_Level));
		}
	}
    /// <summary>
    /// Saves the tutorial as done and leaves tutorial mode before loading. LoadScene completes on a
    /// later frame, so setting SceneName after the call still reaches the Loading scene.
    /// </summary>
    public void OKPressed()
	{
		PlayerPrefs.SetInt(MyGamePrefs.mb_TutoDone, 1);
		GameManager._instance.TutorialMode = false;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
		LoadingManager.SceneName = "Menu";
	}
}
