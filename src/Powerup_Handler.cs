/*
 * Runs a shop page where coins saved in PlayerPrefs buy lightning and thunder power-up charges.
 * On_BtnClick routes a button name to a purchase or closes the page. Each purchase reads the
 * balance, deducts the cost through DeductCoins, raises that item's price and adds charges to the
 * saved count. When coins fall short, this page tweens out and Upgrade_Manager's packs page tweens
 * in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Powerup_Handler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, so other scripts reach the shop through it.
    /// </summary>
    public static Powerup_Handler _instance;

	int _iTotalCoins;
	public int mi_L_Cost;
	public int mi_T_Cost;
	/// <summary>
	/// Charges added per lightning purchase; the saved count grows by this amount, not by one.
	/// </summary>
	public int mi_powerupCount_L;
	public int mi_PowerupCount_T;

	public Text Text_L_Cost;
	public Text Text_T_Cost;

	public Text Text_L_Count;
	public Text Text_T_Count;

	public bool mb_SuccessL;
	public bool mb_SuccessT;
    // Use this for initialization
    void Awake()
    {
        _instance = this;
    }

	void Start ()
	{
		Text_L_Count.text = "" + PlayerPrefs.GetInt (MyGamePrefs.LighteningCount); 
		Text_T_Count.text = "" + PlayerPrefs.GetInt (MyGamePrefs.ThunderCount); 
	}
	
	//B U T T O N S 
	public void On_BtnClick(string Btn_Name)
	{
		if (Sound_Manager._instance) {
			Sound_Manager._instance.Sound_Button.Play ();
		}
			switch (Btn_Name) {
				case "Btn_Lightening":
				{
					Assign_Lightening ();
			break;
				}
				case "Btn_Thunder":
				{
					Assign_Thunder ();
			break;
				}
		case "Btn_Back":
			{
					gameObject.GetComponent<PageAnimHandler>().Call_TweenOut();
				break;
			}
		}
	}

	void Assign_Lightening()
	{
		_iTotalCoins = PlayerPrefs.GetInt (MyGamePrefs.TotalCoins);
		if (_iTotalCoins >= mi_L_Cost) {
			mb_SuccessL = true;
			_iTotalCoins -= mi_L_Cost;
			DeductCoins ();
			// The price rises by 500 after each buy, e.g. 1000 becomes 1500; it is kept only in
			// this field, not written to PlayerPrefs here.
			mi_L_Cost += 500;
			Text_L_Cost.text = "" + mi_L_Cost;

			PlayerPrefs.SetInt (MyGamePrefs.LighteningCount, PlayerPrefs.GetInt (MyGamePrefs.LighteningCount) + mi_powerupCount_L);
		Debug.Log ("---- Powerup_L:::: " + PlayerPrefs.GetInt (MyGamePrefs.LighteningCount));
			Text_L_Count.text = "" + PlayerPrefs.GetInt (MyGamePrefs.LighteningCount);
		} 
		else
		{
			Debug.Log ("---- Not Enough Coins");
			gameObject.GetComponent<PageAnimHandler>().Call_TweenOut();
			Upgrade_Manager._instance.mg_PacksPage.GetComponent<PageAnimHandler>().Call_TweenIn();
		}
	}
	void Assign_Thunder()
	{
		_iTotalCoins = PlayerPrefs.GetInt (MyGamePrefs.TotalCoins);
		if (_iTotalCoins >= mi_T_Cost) {
			mb_SuccessT = true;
			_iTotalCoins -= mi_T_Cost;
			DeductCoins ();
			mi_T_Cost += 500;
			Text_T_Cost.text = "" + mi_T_Cost;

			PlayerPrefs.SetInt (MyGamePrefs.ThunderCount, PlayerPrefs.GetInt (MyGamePrefs.ThunderCount) + mi_PowerupCount_T);
			Debug.Log ("---- Powerup_L:::: " + PlayerPrefs.GetInt (MyGamePrefs.ThunderCount));
			Text_T_Count.text = "" + PlayerPrefs.GetInt (MyGamePrefs.ThunderCount);
		}
		else
		{
			Debug.Log ("---- Not Enough Coins");
			gameObject.GetComponent<PageAnimHandler>().Call_TweenOut();
			Upgrade_Manager._instance.mg_PacksPage.GetComponent<PageAnimHandler>().Call_TweenIn();
		}
	}

	void DeductCoins()
	{
		// Runs after _iTotalCoins is reduced, so the stored balance and Upgrade_Manager's coin
		// display both show the new total.
		PlayerPrefs.SetInt (MyGamePrefs.TotalCoins, _iTotalCoins);
		Upgrade_Manager._instance.Update_Coins ();
	}
}
