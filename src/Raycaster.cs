/*
 * Gives a train a forward ray up to 8 units long that detects tutorial triggers and other trains.
 * A Tutorial hit hides the trigger box and pauses every train. A TrainBody hit spawns an
 * explosion; if either train is in Thunder state, the other one is removed and destroyed.
 * Otherwise it is a crash: every train pauses, spawning and the timer stop, and GameManager offers
 * a life or fails the level.
 */
using UnityEngine;

public class Raycaster : MonoBehaviour
{

    RaycastHit hit;

    private void Start()
    {
        // The first cast comes after 0.1 s, then every 0.01 s until CancelInvoke stops it.
        InvokeRepeating("CastRay", 0.1f, 0.01f);
    }
    
    void CastRay()
    {
        Debug.DrawRay(transform.position, transform.forward * 8f, Color.black); 

        if (Physics.Raycast(transform.position, transform.forward, out hit, 8f))
        {
            if (hit.transform != null && hit.transform.tag == "Tutorial")
            {
                TutorialHandler.Instance.TriggerBox.SetActive(false);
                for (int i = 0; i < Spawner.Instance.Trains_in_Scene.Count; i++)
                {
                    Spawner.Instance.Trains_in_Scene[i].gameObject.GetComponent<TrainControls>().PauseTrain();
                }
            }
            else if (hit.transform.parent != null && hit.transform.parent.tag == "TrainBody")
            {
                Instantiate(Spawner.Instance.ExplosionParticle, hit.transform.position, Quaternion.identity);

                // When this train carries Thunder, the train it hits is removed: its spawn path is
                // freed, it leaves Trains_in_Scene and it is destroyed after 1 s.
                if (transform.parent.gameObject.GetComponent<TrainControls>().TrainState == TrainControls.trainState.Thunder)
                {
                    
                    hit.transform.parent.gameObject.GetComponent<TrainControls>().ThunderPowerup();


                    hit.transform.parent.gameObject.GetComponent<TrainControls>().SpawnOrigin.GetComponent<PathAssigner>().PathStatus = PathAssigner.Status.Free;

                    Spawner.Instance.Trains_in_Scene.Remove(hit.transform.parent.gameObject);

                    Destroy(hit.transform.parent.gameObject, 1);
                    // CancelInvoke drops every pending Invoke on this component; the cast is then
                    // scheduled again with a fresh 0.1 s delay.
                    CancelInvoke();
                    InvokeRepeating("CastRay", 0.1f, 0.01f);
                }
                else if(hit.transform.parent.gameObject.GetComponent<TrainControls>().TrainState == TrainControls.trainState.Thunder)
                {
                    transform.parent.gameObject.GetComponent<TrainControls>().ThunderPowerup();


                    transform.parent.gameObject.GetComponent<TrainControls>().SpawnOrigin.GetComponent<PathAssigner>().PathStatus = PathAssigner.Status.Free;

                    Spawner.Instance.Trains_in_Scene.Remove(transform.parent.gameObject);

                    Destroy(transform.parent.gameObject, 1);
                    CancelInvoke();
                    InvokeRepeating("CastRay", 0.1f, 0.01f);
                }
                else
                {
                    // Neither train has Thunder: a real crash freezes every train, stops the
                    // spawner's InstantiateTrains repeat and the level timer, and stops this ray.
                    for (int i = 0; i < Spawner.Instance.Trains_in_Scene.Count; i++)
                    {
                        Spawner.Instance.Trains_in_Scene[i].gameObject.GetComponent<TrainControls>().PauseTrain();
                        Spawner.Instance.CancelInvoke("InstantiateTrains");
                        TimerScript._instance.TimerCanRun = false;
                        CancelInvoke();
                    }
                    // The other train's ray stops too, so a head-on crash is not counted twice.
                    hit.transform.parent.GetComponentInChildren<Raycaster>().CancelInvoke();
                    // While mb_ResumeDone is false, a crash sets it and calls Call_Life; once it
                    // is set, crashes go straight to Call_LF.
                    if (!GameManager._instance.mb_ResumeDone)
                    {
                        GameManager._instance.mb_ResumeDone = true;
                        GameManager._instance.Call_Life();
                    }
                    else
                    {
                        GameManager._instance.Call_LF();
                    }
                    // Both crashed trains move from Trains_in_Scene to Hitted_Trains.
                    // Spawner.After_VideoAdd_Resume later destroys those, so a resume restarts
                    // only the trains that did not crash.
                    Spawner.Instance.Hitted_Trains.Add(transform.parent.gameObject);
                    Spawner.Instance.Hitted_Trains.Add(hit.transform.parent.gameObject);
                    Spawner.Instance.Trains_in_Scene.Remove(hit.transform.parent.gameObject);
                    Spawner.Instance.Trains_in_Scene.Remove(transform.parent.gameObject);
                }
            }
        }
    }
}
