using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The daily reward's wheel, shown by Daily.Collect. It spins once with the spinner sound, stops
/// on a prize from its list and pays it, then stores the next spin a day ahead in "daily" the way
/// Hourly stores "hourly", and hands back to Daily with its countdown showing.
/// </summary>
public class SpinnerWheel : MonoBehaviour
{
    public Daily daily;
    public int[] prizes = { 50, 100, 150, 200, 250, 500 };
    public float spinTime = 3f;

    private void OnEnable()
    {
        StartCoroutine(Spin());
    }

    private IEnumerator Spin()
    {
        AudioManager.Instance.PlaySpinnerSound();
        yield return new WaitForSeconds(spinTime);
        AudioManager.Instance.StopSpinnerSound();
        CoinsBank.AddCoins(prizes[UnityEngine.Random.Range(0, prizes.Length)]);
        PlayerPrefs.SetString("daily", DateTime.Now.AddDays(1).ToString());
        gameObject.SetActive(false);
        daily.freeCoins.SetActive(true);
        daily.timer.SetActive(true);
    }
}
