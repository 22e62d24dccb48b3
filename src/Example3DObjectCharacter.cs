using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level buttons of the carousel: unlocked levels opaque, locked ones faded.
/// </summary>
public class Example3DObjectCharacter : MonoBehaviour
{
    public static Example3DObjectCharacter mee;
    public Image[] Img_Levels;

    void Awake()
    {
        mee = this;
    }

    void Start()
    {
        Set_OpacityforUnlockedLevels();
    }

    public void Set_OpacityforUnlockedLevels()
    {
        int _unlocked = PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels);
        for (int i = 0; i < Img_Levels.Length; i++)
        {
            // Index i is level i + 1.
            Color _color = Img_Levels[i].color;
            _color.a = i < _unlocked ? 1f : 0.5f;
            Img_Levels[i].color = _color;
        }
    }
}
