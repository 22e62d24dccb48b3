/*
 * Moves this object in a straight line from its start to 10 units further on each axis, adding
 * per-axis AnimationCurve offsets and a steady spin. mfTime goes from 0 to just past 1, advancing
 * by mf_speedValue per second, and all motion stops once it exceeds 1.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    [SerializeField]
    private AnimationCurve[] mAnimationCurves;
    [SerializeField]
    private Transform mt_ball;
    public Transform _TEndpos;
    public Transform _TStartPos;

    public float mf_speedValue;

    private Vector3 mvStartPos = Vector3.zero, mvEndPos = Vector3.zero;
    private Vector3 mvTempPos = Vector3.zero, mvTempRot = Vector3.zero;

    public float mfTime = 0f;

    // Use this for initialization
    void Start()
    {
        // mt_ball is overwritten with this transform, so the curve offsets and the linear move act
        // on the same object.
        mt_ball = this.transform;
        mvStartPos = transform.position;
        mvEndPos = mvStartPos + new Vector3(10, 10, 10);
    }

    void LateUpdate()
    {

        if (mfTime <= 1f)
        {
            this.transform.position = LinearMove(mvStartPos, mvEndPos, mfTime);

            mvTempPos = mt_ball.position;
            // The offsets do not pile up from frame to frame, because LinearMove resets the
            // position to the line first.
            mvTempPos.x += mAnimationCurves[0].Evaluate(mfTime);
            mvTempPos.y += mAnimationCurves[1].Evaluate(mfTime);
            mvTempPos.z += mAnimationCurves[2].Evaluate(mfTime);

            mt_ball.position = mvTempPos;

            mvTempRot.x += 1;
            mvTempRot.y += 1;
            this.transform.eulerAngles = mvTempRot;

            // For example, mf_speedValue 0.5 makes the move last about 2 seconds.
            mfTime += Time.deltaTime * mf_speedValue;
        }
    }

    private Vector3 LinearMove(Vector3 pStart, Vector3 pEnd, float pTime)
    {
        return (pStart + (pEnd - pStart) * pTime);
    }
}
