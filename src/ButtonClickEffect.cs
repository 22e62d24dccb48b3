/*
 * Gives a UI Image a squash-and-bounce through iTween when it is pressed, and can tween the
 * image's fill amount; both depend on the Image found in Start.
 */
using Common.Scripts;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonClickEffect : MonoBehaviour , IPointerUpHandler, IPointerDownHandler
{
    Image _img;
    void Start()
    {
        _img = GetComponent<Image>();
    }
    /// <summary>
    /// Starts a fill tween that calls changeVal by name on each update, then yields one frame
    /// without waiting for the tween. It does nothing until Start has found an Image.
    /// </summary>
    public IEnumerator FillEffect(float fromVal, float to, float time, float delay, iTween.EaseType _ease)
    {
        if (_img)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", fromVal, "to", to, "time", time, "easetype", _ease, "onupdate", "changeVal", "onupdatetarget", gameObject));
        }
        yield return new WaitForEndOfFrame();
    }
    public void changeVal(float val)
    {
        _img.fillAmount = val;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // A live iTween component means a bounce is still playing, so presses during it are
        // ignored.
        if (gameObject.GetComponent<iTween>() || !GetComponent<Image>().raycastTarget)
        {
            return;
        }
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(.95f, .95f, .95f), "time", 0.15f, "delay", 0, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.25f, "delay", 0.15f, "easetype", iTween.EaseType.easeOutElastic));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
       
    }
}
