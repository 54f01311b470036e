/*
 * Runs a one-hour coin reward: Collect pays coins and saves a deadline an hour ahead under
 * "hourly", enabling the timer; Update counts down to it and hides the timer at zero; OnEnable
 * restores the timer for a saved deadline still ahead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Hourly : MonoBehaviour {
	public GameObject timer;
	public Text textLabel;

	public int coins = 25;


	void Update () {
		if (timer.activeInHierarchy == true) {
			DateTime IAP = DateTime.Parse(PlayerPrefs.GetString ("hourly"));
			TimeSpan t2 = IAP.Subtract (DateTime.Now);
			// Only hours get a leading zero, so 0h 5m 3s displays "00:5:3".
			textLabel.text = "0" + t2.Hours + ":" + t2.Minutes + ":" + t2.Seconds;
			if (t2 <= TimeSpan.Zero) {
				timer.SetActive (false);
			}
		}
	}

	void OnEnable()
	{
		timer.SetActive (false);
		if (PlayerPrefs.HasKey ("hourly") == true) {
			DateTime IAP = DateTime.Parse(PlayerPrefs.GetString ("hourly"));
			TimeSpan t2 = IAP.Subtract (DateTime.Now);
			// Fewer than one whole remaining minute leaves the timer off.
			if (t2.Days < 1 && t2.Minutes > 0) {
				timer.SetActive (true);
			}
		}
	}

	public void Collect()
	{
		if(timer.activeInHierarchy==false)
		{
			FindObjectOfType<ScreenCoinShower>().Shower(25);
			DateTime a = DateTime.Now.AddHours(1);
			PlayerPrefs.SetString("hourly", a.ToString());
			CoinsBank.AddCoins(coins);
			timer.SetActive (true);
		}

	}
}
