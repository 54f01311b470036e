/*
 * Runs the main menu. On start it hides settings, starts background music, stops any dice or timer
 * sound still playing, keeps the screen awake and tries a silent Play Games sign-in. It also
 * offers sharing through an Android share sheet, opening a store page and quitting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public GameObject settings;

	// Use this for initialization
	void Start () {
		settings.SetActive(false);
		AudioManager.Instance.PlayBackgroundMusic();
		AudioManager.Instance.StopDiceRollSound();
		AudioManager.Instance.StopTimerSound();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SignIn();
    }
	
	public void SignIn() {
		MultiplayerController.Instance.TrySilentSignIn();
    }

	public void Quit() {
		Application.Quit();
    }
	
	/// <summary>
	/// Builds an Android ACTION_SEND intent with plain text, a subject and a store link as extras.
	/// It wraps the intent in a chooser titled "Share Via" and starts it from Unity's current
	/// activity. It waits for the end of the frame first, and the AndroidJavaClass calls need the
	/// Android runtime.
	/// </summary>
	IEnumerator ShareAndroidText()
	{
		yield return new WaitForEndOfFrame();

		// Create intent for action send
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));        

		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Classic Ludo Board Star");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.example.boardgame");


		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		// Create the Chooser intent
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
		currentActivity.Call("startActivity", jChooser);
    }


    public void Share()
    {
		StartCoroutine(ShareAndroidText());
    }

	public void MoreGames() {
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}
}
