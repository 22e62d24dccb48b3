/*
 * Turns taps and swipes on trains into commands sent by name to the train's root object. A press
 * raycasts from the camera and remembers the car it hit, and that car's parent when the parent is
 * tagged TrainBody. A later drag or release measures the swipe and sends the parent either a speed
 * command or a pause toggle. The armed Spawner powerup decides which speed command is sent. In
 * tutorial mode a command goes through only at the step that teaches it, after which the step
 * advances and the next prompt appears.
 */
using Common.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TouchControls : MonoBehaviour {


    #region Private
    private GameObject TrainParent;
    private GameObject ClickedObj;
    private Vector3 FirstPressPos;
    private Vector3 SecondPressPos;
    private Vector3 CurrentSwipe;
    private Vector3 p1;
    private Vector3 p2;
    #endregion
    /// <summary>
    /// In the mouse variant, the press and release points are projected just past the near clip
    /// plane. The swipe is therefore measured in world units and compared with the clicked car's
    /// facing.
    /// </summary>
    void MouseControls()
    {
        if (Input.GetMouseButtonDown(0))
        {
            FirstPressPos =Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(FirstPressPos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
				if (hit.transform.parent != null)
                {
					if (hit.transform.parent.tag == "TrainBody")
					{
						ClickedObj = hit.transform.gameObject;
						TrainParent = hit.transform.parent.gameObject;
					}
					else
					{
						TrainParent = null;
					}
				}
			}
			else
			{
				TrainParent = null;
			}
		}
        // The release acts only when the press landed on a train. A press that hit nothing cleared
        // TrainParent.
        if (Input.GetMouseButtonUp(0) && TrainParent!=null)
        {
			SecondPressPos = Input.mousePosition;
			FirstPressPos.z = Camera.main.nearClipPlane + 0.3f;
			SecondPressPos.z = Camera.main.nearClipPlane + 0.3f;
			p1 = Camera.main.ScreenToWorldPoint(FirstPressPos);
			p2 = Camera.main.ScreenToWorldPoint(SecondPressPos);
			CurrentSwipe = (p2 - p1);
			if(CurrentSwipe.magnitude != 0)
            {
				// A dot product of 0.9 or more between unit vectors keeps only swipes within about
				// 26 degrees of the car's forward direction. Other swipes do nothing.
				if (Vector3.Dot(CurrentSwipe.normalized, ClickedObj.transform.forward.normalized) >= 0.9f)
				{
					// Lightning takes priority over thunder, and a plain speed-up is sent only
					// when neither flag is set. In tutorial mode each command needs its own step:
					// 5 for lightning, 7 for thunder and 3 for a plain swipe. At any other step
					// the command is dropped.
					if (Spawner.Instance.LightningPowerup)
					{
						if (GameManager._instance.TutorialMode)
						{
							if (TutorialHandler.Instance.Step == 5)
							{
								TutorialHandler.Instance.Step++;
								TutorialHandler.Instance.TutorialSteps();
                                TrainParent.SendMessage("LightningPowerup");
							}
						}
						else
						{
							TrainParent.SendMessage("LightningPowerup");
						}
					 
					}
					else if (Spawner.Instance.ThunderPowerup)
					{
						if (GameManager._instance.TutorialMode)
						{
							if (TutorialHandler.Instance.Step == 7)
							{
								TutorialHandler.Instance.Step++;
								TutorialHandler.Instance.TutorialSteps();
								TrainParent.SendMessage("ChangetoThunderState");
							}
						}
						else
						{
							TrainParent.SendMessage("ChangetoThunderState");
						}
					}
					else
					{
						if (GameManager._instance.TutorialMode)
						{
							if (TutorialHandler.Instance.Step == 3)
							{
								TutorialHandler.Instance.Step++;
								TutorialHandler.Instance.TutorialSteps();
                                TrainParent.SendMessage("SwipeTrain");
							}
						}
						else
						{
							TrainParent.SendMessage("SwipeTrain");
						}
						
					}
				}
			}
			// Only a release at exactly the press position counts as a tap. It toggles between
			// pause and resume using the train's TrainState.
			if (CurrentSwipe.magnitude == 0)
			{
				if (TrainParent.GetComponent<TrainControls>().TrainState == TrainControls.trainState.Pause)
				{
					TrainParent.SendMessage("ResumeTrain");
					if (GameManager._instance.TutorialMode)
					{
						if (TutorialHandler.Instance.Step == 2)
						{
							TutorialHandler.Instance.Step += 1;
							TutorialHandler.Instance.TutorialSteps();
                        }
					}
				}
				else
				{
					if (GameManager._instance.TutorialMode)
					{
                        if (TutorialHandler.Instance.Step == 1)
						{
							TrainParent.SendMessage("PauseTrain");
							TutorialHandler.Instance.Step += 1;
							TutorialHandler.Instance.TutorialSteps();
						}
					}
					else
					{
						TrainParent.SendMessage("PauseTrain");
					}
				}
			}
        }

    }
    void TouchCtrls()
    {
        // In the touch variant, distances are raw screen pixels and the swipe direction is not
        // checked. Any drag of 20 pixels or more that starts on a train counts as a swipe.
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                FirstPressPos = new Vector3(t.position.x, t.position.y);
                Ray ray = Camera.main.ScreenPointToRay(FirstPressPos);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.parent != null)
                    {
                        if (hit.transform.parent.tag == "TrainBody")
                        {
                            ClickedObj = hit.transform.gameObject;
                            TrainParent = hit.transform.parent.gameObject;
                        }
                        else
                        {
                            TrainParent = null;
                        }
					}
                }
                else
                {
                    TrainParent = null;
                }
            }
			else if (t.phase == TouchPhase.Ended || (t.phase == TouchPhase.Moved && TrainParent))
			{
				// This runs on release and, while a train is held, on every move, so a swipe fires
				// as soon as the drag passes 20 pixels. A press at (100,100) moved to (100,115) is
				// 15 pixels and waits; moved to (100,125) it is 25 pixels and fires.
				SecondPressPos = new Vector3(t.position.x, t.position.y);
				CurrentSwipe = FirstPressPos- SecondPressPos;
				if (CurrentSwipe.magnitude >= 20 && TrainParent)
				{
					if (Spawner.Instance.LightningPowerup)
					{
						if (GameManager._instance.TutorialMode)
						{
							if (TutorialHandler.Instance.Step == 5)
							{
								TutorialHandler.Instance.Step++;
								TutorialHandler.Instance.TutorialSteps();
								TrainParent.SendMessage("LightningPowerup");
							}
						}
						else
						{
							TrainParent.SendMessage("LightningPowerup");
						}

					}
					else if (Spawner.Instance.ThunderPowerup)
					{
						if (GameManager._instance.TutorialMode)
						{
							if (TutorialHandler.Instance.Step == 7)
							{
								TutorialHandler.Instance.Step++;
								TutorialHandler.Instance.TutorialSteps();
								TrainParent.SendMessage("ChangetoThunderState");
							}
						}
						else
						{
							TrainParent.SendMessage("ChangetoThunderState");
						}
					}
					else
					{
						if (GameManager._instance.TutorialMode)
						{
							if (TutorialHandler.Instance.Step == 3)
							{
								TutorialHandler.Instance.Step++;
								TutorialHandler.Instance.TutorialSteps();
								TrainParent.SendMessage("SwipeTrain");
							}
						}
						else
						{
							TrainParent.SendMessage("SwipeTrain");
						}

					}
					// A swipe acts once, not again on each later move or on release.
					TrainParent = null;
				}
				// A tap acts on release only, so small moves before it toggle nothing.
				if (CurrentSwipe.magnitude < 20 && TrainParent && t.phase == TouchPhase.Ended)
				{
					if (TrainParent.GetComponent<TrainControls>().TrainState == TrainControls.trainState.Pause)
					{
						TrainParent.SendMessage("ResumeTrain");
						// This branch tests only that a TutorialHandler exists, not TutorialMode.
						// It resumes at any step but advances the tutorial only from step 2.
						if (TutorialHandler.Instance)
						{
							if (TutorialHandler.Instance.Step == 2)
							{
								TutorialHandler.Instance.Step += 1;
								TutorialHandler.Instance.TutorialSteps();
                            }
						}
					}
					else
					{
						// Outside the tutorial a tap pauses at once; inside it, pausing happens
						// only at step 1.
						if (GameManager._instance.TutorialMode)
						{
                            if (TutorialHandler.Instance.Step == 1)
							{
								TrainParent.SendMessage("PauseTrain");
								TutorialHandler.Instance.Step += 1;
								TutorialHandler.Instance.TutorialSteps();
							}
						}
						else
						{
							TrainParent.SendMessage("PauseTrain");
						}
					}
				}
			}
        }
       
    }
    void Update()
    {
        TouchCtrls();
    }
}
