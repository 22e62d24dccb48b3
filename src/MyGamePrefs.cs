/*
 * Holds the PlayerPrefs key strings as static fields, so scripts that save or load a value name it
 * through one shared field instead of repeating the literal.
 */
using UnityEngine;


public class MyGamePrefs : MonoBehaviour
{

	/// <summary>
	/// A plain static int, not a PlayerPrefs key.
	/// </summary>
	public static int mi_UIPageEnableID = 1;
	public static string Selected_Level = "SelectedLevelA";
    public static string Selected_Train = "SelectedTrainA";

	public static string SelectedGameMode= "SelectedGameModeA";
	/// <summary>
	/// Powerup_Handler reads and writes the coin balance under this key with GetInt and SetInt.
	/// </summary>
	public static string TotalCoins = "TotalCoinsA";
	public static string TotalScore = "TotalScoreA";
	public static string BestScore = "BestScoreA";
	public static string LevelBestScore = "LevelBestScoreA";
    public static string UnlockedLevels = "UnlockedLevelsA";
    public static string UnlockedTrains = "UnlockedTrainsA";

    public static string LighteningCount = "LighteningCountA";
    public static string ThunderCount = "ThunderCountA";

    public static string WelcomeBonus = "WelcomeBonusA";

    public static string mb_TutoDone = "mb_TutoDoneA";
    public static string PromoDone = "PromoDoneA";


}
