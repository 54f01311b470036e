/*
 * Gates the daily spin by a deadline string stored under "daily" in PlayerPrefs. While that time
 * is still ahead, the timer shows a countdown and Collect does nothing; once it passes, Collect
 * swaps the free-coins panel for the spinner wheel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Daily : MonoBehaviour {

    public GameObject spinnerWheel, freeCoins, timer;
    public Text textLabel;

    void Update()
    {
        if (timer.activeInHierarchy)
        {
            DateTime time = DateTime.Parse(PlayerPrefs.GetString("daily"));
            TimeSpan timeDifference = time.Subtract(DateTime.Now);
            // Parts are not zero-padded, so 1 hour 5 minutes 3 seconds shows as 1:5:3.
            textLabel.text = timeDifference.Hours + ":" + timeDifference.Minutes + ":" + timeDifference.Seconds;
            if (timeDifference <= TimeSpan.Zero)
            {
                timer.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        timer.SetActive(false);
        if (PlayerPrefs.HasKey("daily"))
        {
            DateTime time = DateTime.Parse(PlayerPrefs.GetString("daily"));
            TimeSpan timeDifference = time.Subtract(DateTime.Now);
            if (timeDifference.Hours > 0 || timeDifference.Minutes > 0 || timeDifference.Seconds > 0)
            {
                timer.SetActive(true);
            }
        }
    }

    public void Collect()
    {
        if (!timer.activeInHierarchy)
        {
            freeCoins.SetActive(false);
            spinnerWheel.SetActive(true);
        }
    }
}
