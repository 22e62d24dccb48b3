/*
 * Counts level time up or down and writes it to Text_Timer in the chosen format. Update picks the
 * direction from the saved SelectedGameMode: mode 1 counts down only when TimeType is Decrement,
 * and any other mode forces Increment. Both counters run only while TimerCanRun is true. A
 * countdown that reaches zero on a TimeBased level calls Call_LC unless the game has failed,
 * completed or is offering a life.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour
{
	public enum TimeTypes
	{
		Increment,Decrement
	}
	public enum TimeFormats
	{
		SS,SS_MS,MM_SS,MM_SS_MS,Auto
	}

    public TimeTypes TimeType;
    public TimeFormats TimeFormat;
	
	[Header("------------------------------------------------------------------------")]
	public Text Text_Timer;
	public static TimerScript _instance;
	public float TimeInSec;
	int min, Sec,MilliSec;
    public bool TimerCanRun;


	void Awake()
	{
		_instance = this;
	}
	public void Start_Timer()
    {
        if(Level_Manager._instance.mg_Levels[GameManager._instance.SelectedLevel].GetComponent<Level_Info>().m_LevelType == Level_Info.e_LevelType.TimeBased)
        {
            TimeInSec = Level_Manager._instance.mg_Levels[GameManager._instance.SelectedLevel].GetComponent<Level_Info>().mf_LevelTime;
      
            // Loads the level's time limit but leaves the timer stopped; TimerCanRun must be set
            // true elsewhere before it counts.
            TimerCanRun = false;
        }
    }
	void Update ()
	{
        if (PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode) == 1)
        {
            if (TimeType == TimeTypes.Decrement)
            {
                TimerDec();
            }
        }
        else
        {
            TimeType = TimeTypes.Increment;
            TimerInc();
        }
        
	}

	public void TimerInc()
	{
		// TimeInSec only grows here, so the else branch is reached only if the count starts below
		// 0.
		if(TimeInSec >= 0f && TimerCanRun)
		{
			TimeInSec += Time.deltaTime;

			// For example, TimeInSec 75.25 rounds up to 76, giving min 1 and Sec 16. 7525 % 100
			// gives MilliSec 25, the hundredths. MilliSec is always 0 to 99.
			min = Mathf.CeilToInt (TimeInSec) / 60;  
			Sec= Mathf.CeilToInt (TimeInSec) % 60;
			MilliSec = Mathf.CeilToInt (TimeInSec * 100) % 100;

			Push_TimeText ();
		}
        else if(TimerCanRun)
        {
            TimerCanRun = false;
            
            print("---- LF");
        }
	}
	public void TimerDec()
	{
		// Stops at 0: with 0.01 s left and a 0.02 s frame, TimeInSec becomes -0.01 and the next
		// frame takes the else branch.
		if(TimeInSec > 0f && TimerCanRun)
		{
			TimeInSec -= Time.deltaTime;

			min = Mathf.CeilToInt (TimeInSec) / 60;
			Sec= Mathf.CeilToInt (TimeInSec) % 60;
			MilliSec = Mathf.CeilToInt (TimeInSec * 100) % 100;

			Push_TimeText ();
		}
        else if (TimerCanRun && Level_Manager._instance.mg_Levels[GameManager._instance.SelectedLevel].GetComponent<Level_Info>().m_LevelType == Level_Info.e_LevelType.TimeBased)
        {
            if (GameManager._instance.m_GameState != GameManager.e_GameState.LevelFail && GameManager._instance.m_GameState != GameManager.e_GameState.Life && GameManager._instance.m_GameState != GameManager.e_GameState.LevelComplete)
            {
                GameManager._instance.Call_LC();
            }
        }
	}

	void Push_TimeText()
	{
		if (TimeFormat == TimeFormats.SS)
		{
			Text_Timer.text = "" + Sec.ToString ("00");
			return;
		}
		if(TimeFormat == TimeFormats.SS_MS)
		{
			// The "0" format adds no padding, so 12 s and 5 hundredths prints as 12:5s.
			Text_Timer.text = ""+Sec.ToString ("00")+":"+MilliSec.ToString ("0")+"s";
			return;
		}
		if(TimeFormat == TimeFormats.MM_SS)
		{
			Text_Timer.text =""+min.ToString ("00")+":"+Sec.ToString ("00");
			return;
		}
		if(TimeFormat == TimeFormats.MM_SS_MS)
		{
			Text_Timer.text =""+min.ToString ("00")+":"+Sec.ToString ("00")+":"+MilliSec.ToString ("0")+"s";
			return;
		}
		if(TimeFormat == TimeFormats.Auto)
		{
			// Auto drops the minutes field under a minute: 45.5 s reads 46:50s, and 90.5 s reads
			// 01:31:50s.
			if(min <= 0)
			{
				Text_Timer.text = "" + Sec.ToString ("00") + ":" + MilliSec.ToString ("0")+"s";
			}
			else
			{
				Text_Timer.text = "" + min.ToString ("00")+":"+Sec.ToString ("00")+":"+MilliSec.ToString ("0")+"s";
			}
		}

	}
}
