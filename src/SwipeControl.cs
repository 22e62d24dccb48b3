using UnityEngine;

/// <summary>
/// Level carousel: a horizontal swipe moves the level in view by one, left to the next level and
/// right to the previous, within the levels.
/// </summary>
public class SwipeControl : MonoBehaviour
{
    public static SwipeControl mee;
    public int currentValue;
    public int mi_TotalLevels = 25;
    public float mf_MinSwipe = 50;
    Vector2 mv_StartPos;

    void Awake()
    {
        mee = this;
    }

    void Update()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                mv_StartPos = t.position;
            }
            else if (t.phase == TouchPhase.Ended)
            {
                float _dx = t.position.x - mv_StartPos.x;
                float _dy = t.position.y - mv_StartPos.y;
                if (Mathf.Abs(_dx) > mf_MinSwipe && Mathf.Abs(_dx) > Mathf.Abs(_dy))
                {
                    currentValue = Mathf.Clamp(currentValue + (_dx < 0 ? 1 : -1), 0, mi_TotalLevels - 1);
                    Debug.Log("---- Level in View::::" + (currentValue + 1));
                }
            }
        }
    }
}
