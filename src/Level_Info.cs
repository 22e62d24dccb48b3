/*
 * Holds one level's goal, its type plus the time to survive or score to reach, which GameManager
 * reads.
 */
using UnityEngine;

public class Level_Info : MonoBehaviour
{
    public static Level_Info _instance;
    public enum e_LevelType { ScoreBased, TimeBased };
    public e_LevelType m_LevelType;
    public float mf_LevelTime;
    public int mi_TargetScore;

    void Awake()
    {
        _instance = this;
    }
    
    void Start()
    {

    }
	
}
