using UnityEngine;

/// <summary>
/// Opens and closes a panel: in, it is shown at once and scales up from 0; out, it scales down
/// and is hidden when the tween ends.
/// </summary>
public class PageAnimHandler : MonoBehaviour
{
    public float mf_TweenTime = 0.25f;
    bool mb_Out;

    public void Call_TweenIn()
    {
        mb_Out = false;
        Stop_Tweens();
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", mf_TweenTime, "easetype", iTween.EaseType.easeOutElastic));
    }

    public void Call_TweenOut()
    {
        mb_Out = true;
        Stop_Tweens();
        // A tween runs only on an active object, so a panel that is not showing is just hidden.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            return;
        }
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", mf_TweenTime, "easetype", iTween.EaseType.linear,
            "oncomplete", "Hide_Page", "oncompletetarget", gameObject));
    }

    void Stop_Tweens()
    {
        foreach (iTween _tween in gameObject.GetComponents<iTween>())
        {
            Destroy(_tween);
        }
    }

    // oncomplete of the out tween; a Call_TweenIn since then keeps the panel shown.
    void Hide_Page()
    {
        if (mb_Out)
        {
            gameObject.SetActive(false);
        }
    }
}
