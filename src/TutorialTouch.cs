/*
 * Maps taps and swipes on trains to train commands like the touch controls, but without any
 * tutorial step checks. A press raycasts for a car under a TrainBody-tagged parent. On release,
 * the distance from the press chooses between a powered swipe, a plain swipe and a pause toggle.
 * Update drives only the touch path.
 */
using Common.Scripts;
using UnityEngine;

public class TutorialTouch : MonoBehaviour {

	#region Private
	private GameObject TrainParent;
	private GameObject ClickedObj;
	private Vector3 FirstPressPos;
	private Vector3 SecondPressPos;
	private Vector3 CurrentSwipe;
	private Vector3 p1;
	private Vector3 p2;
	#endregion
	void MouseControls()
	{
		if (Input.GetMouseButtonDown(0))
		{
			FirstPressPos = Input.mousePosition;
			Ray ray = Camera.main.ScreenPointToRay(FirstPressPos);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.transform.parent != null && hit.transform.parent.tag == "TrainBody")
				{
					ClickedObj = hit.transform.gameObject;
					TrainParent = hit.transform.parent.gameObject;
				}
				else
				{
					TrainParent = null;
				}
			}
			else
			{
				TrainParent = null;
			}
		}
		// The mouse path compares the world-space swipe with the clicked car's forward direction
		// and treats only a perfectly still click as a tap.
		if (Input.GetMouseButtonUp(0) && TrainParent)
		{
			SecondPressPos = Input.mousePosition;
			FirstPressPos.z = Camera.main.nearClipPlane + 0.3f;
			SecondPressPos.z = Camera.main.nearClipPlane + 0.3f;
			p1 = Camera.main.ScreenToWorldPoint(FirstPressPos);
			p2 = Camera.main.ScreenToWorldPoint(SecondPressPos);
			CurrentSwipe = (p2 - p1);
			if (CurrentSwipe.magnitude != 0)
			{
				if (Vector3.Dot(CurrentSwipe.normalized, ClickedObj.transform.forward.normalized) >= 0.9f)
				{
					if (Spawner.Instance.LightningPowerup)
					{
						TrainParent.SendMessage("LightningPowerup");

					}
					else if (Spawner.Instance.ThunderPowerup)
					{
						TrainParent.SendMessage("ChangetoThunderState");
					}
					else
					{
						TrainParent.SendMessage("SwipeTrain");
					}
				}
			}
			if (CurrentSwipe.magnitude == 0)
			{
				if (TrainParent.GetComponent<TrainControls>().TrainState == TrainControls.trainState.Pause)
				{
					TrainParent.SendMessage("ResumeTrain");
				}
				else
				{
					TrainParent.SendMessage("PauseTrain");
				}
			}
		}

	}
	void TouchCtrls()
	{
		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Began)
			{
				FirstPressPos = new Vector3(t.position.x, t.position.y);
				Ray ray = Camera.main.ScreenPointToRay(FirstPressPos);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					if (hit.transform.parent != null && hit.transform.parent.tag == "TrainBody")
					{
						ClickedObj = hit.transform.gameObject;
						TrainParent = hit.transform.parent.gameObject;
					}
					else
					{
						TrainParent = null;
					}
				}
				else
				{
					TrainParent = null;
				}
			}
			else if (t.phase == TouchPhase.Ended && TrainParent)
			{
				// Acts only on release, so a swipe fires once however long the drag lasts. The
				// distance from press to release in screen pixels decides: 20 or more is a swipe
				// in any direction, and less is a tap. A 12-pixel slip, for example, toggles
				// pause.
				SecondPressPos = new Vector3(t.position.x, t.position.y);
				CurrentSwipe = FirstPressPos - SecondPressPos;
				Debug.Log(CurrentSwipe.magnitude);
				if (CurrentSwipe.magnitude >= 20 )
				{
					// Lightning wins over thunder, and a plain speed-up is sent only when neither
					// is armed.
					if (Spawner.Instance.LightningPowerup)
					{
						TrainParent.SendMessage("LightningPowerup");

					}
					else if (Spawner.Instance.ThunderPowerup)
					{
						TrainParent.SendMessage("ChangetoThunderState");
					}
					else
					{
						TrainParent.SendMessage("SwipeTrain");
					}
				}
				if (CurrentSwipe.magnitude < 20)
				{
					// The tap toggles on TrainState, which PauseTrain and ResumeTrain keep up to
					// date.
					if (TrainParent.GetComponent<TrainControls>().TrainState == TrainControls.trainState.Pause)
					{
						TrainParent.SendMessage("ResumeTrain");
					}
					else
					{
						TrainParent.SendMessage("PauseTrain");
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
