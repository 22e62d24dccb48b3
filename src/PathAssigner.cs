/*
 * Marks a spawn point's train path as free or occupied for spawning.
 */
using UnityEngine;

public class PathAssigner : MonoBehaviour
{
    public enum Status
    {
        Free,
        Occupied,
    }

    public GameObject TrainPath;
    public Status PathStatus;
}
