/*
 * Spawns trains from the selected train's variations at spawn points whose paths are free, marks
 * each path occupied and tracks live trains in Trains_in_Scene. Normal play repeats
 * InstantiateTrains every 0.5 s after 4 s; tutorial mode uses only the first spawn point. After a
 * crash, Raycaster fills Hitted_Trains, and After_VideoAdd_Resume destroys those trains, frees
 * their paths, resumes the rest and restarts spawning.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
    public static Spawner Instance;
    public List<GameObject> SpawnPoints;
    public List<GameObject> Trains_in_Scene;
    public List<GameObject> Hitted_Trains;
    public GameObject CurrObj;

    public GameObject ExplosionParticle;
    public bool LightningPowerup;
    public bool ThunderPowerup;

    void Start()
    {
        // Instance is assigned in Start, so Spawner.Instance is only set for other scripts once
        // this has run.
        Instance = this;

        if (!GameManager._instance.TutorialMode)
        {
            InvokeRepeating("InstantiateTrains", 4f, 0.5f);
        }
        else
        {
            InvokeRepeating("InstantiateTrains_Tutorial", 0.5f, 0.5f);
        }

    }

    public void InstantiateTrains()
    {
        // Each call tries one random point; if its path is occupied, nothing spawns until the next
        // repeat.
        int rand = Random.Range(0, SpawnPoints.Count);


        if (SpawnPoints[rand].GetComponent<PathAssigner>().PathStatus == PathAssigner.Status.Free)
        {
            CurrObj = Instantiate(TrainManager.Instance.AllTrains[TrainManager.Instance.Selected_Train].Train_Variation[Random.Range(0, TrainManager.Instance.AllTrains[TrainManager.Instance.Selected_Train].Train_Variation.Count)], SpawnPoints[rand].transform.position, SpawnPoints[rand].transform.rotation);

            Trains_in_Scene.Add(CurrObj);

            CurrObj.GetComponent<TrainControls>().TrainPath = SpawnPoints[rand].GetComponent<PathAssigner>().TrainPath;

            CurrObj.GetComponent<TrainControls>().SpawnOrigin = SpawnPoints[rand];
            // The path stays Occupied until Raycaster or After_VideoAdd_Resume sets it back to
            // Free, so no second train spawns on it meanwhile.
            SpawnPoints[rand].GetComponent<PathAssigner>().PathStatus = PathAssigner.Status.Occupied;
        }
    }

    public void InstantiateTrains_Tutorial()
    {
        // Also spawns nothing while TutorialHandler's TrainReady is true.
        if (SpawnPoints[0].GetComponent<PathAssigner>().PathStatus == PathAssigner.Status.Free && TutorialHandler.Instance.TrainReady == false)
        {
            CurrObj = Instantiate(TrainManager.Instance.AllTrains[TrainManager.Instance.Selected_Train].Train_Variation[Random.Range(0, TrainManager.Instance.AllTrains[TrainManager.Instance.Selected_Train].Train_Variation.Count)], SpawnPoints[0].transform.position, SpawnPoints[0].transform.rotation);

            Trains_in_Scene.Add(CurrObj);

            CurrObj.GetComponent<TrainControls>().TrainPath = SpawnPoints[0].GetComponent<PathAssigner>().TrainPath;

            CurrObj.GetComponent<TrainControls>().SpawnOrigin = SpawnPoints[0];
            SpawnPoints[0].GetComponent<PathAssigner>().PathStatus = PathAssigner.Status.Occupied;
        }
    }

    public void After_VideoAdd_Resume()
    {
        if (MyAdsManager.myScript)
        {
            MyAdsManager.HideGPlusBtn();
        }

        // Entries may already be destroyed; the bool test skips them, since a destroyed Unity
        // object tests false.
        for (int i = 0; i < Hitted_Trains.Count; i++)
        {
            if (Hitted_Trains[i])
            {
                Hitted_Trains[i].gameObject.GetComponent<TrainControls>().SpawnOrigin.GetComponent<PathAssigner>().PathStatus = PathAssigner.Status.Free;
                Destroy(Hitted_Trains[i].gameObject);
            }
        }

        for (int i = 0; i < Trains_in_Scene.Count; i++)
        {
            Trains_in_Scene[i].gameObject.GetComponent<TrainControls>().ResumeTrain();
        }
        TimerScript._instance.TimerCanRun = true;

        // Spawning resumes after 3 s, sooner than the 4 s start delay.
        InvokeRepeating("InstantiateTrains", 3f, 0.5f);


        Hitted_Trains.Clear();
    }
}
