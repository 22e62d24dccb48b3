using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the Loading scene: callers load "Loading" and set SceneName in the same frame; this
/// loads that scene a second later.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    public static string SceneName;
    public Text Text_Loading;

    void Start()
    {
        Invoke("Load_Scene", 1f);
        Text_Loading.text = "Loading...";
    }

    void Load_Scene()
    {
        SceneManager.LoadScene(SceneName);
    }
}
