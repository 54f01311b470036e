/*
 * Pauses game time and shows an ad when enabled in an offline game, and stops dice and timer
 * sounds in any mode. Time scale returns to 1 on disable or destroy, in any mode.
 */
using UnityEngine;

public class PauseAd : MonoBehaviour {
	
	void OnEnable () {
		if(!PlayersManager.isMultiplayer) {
			Time.timeScale = 0;
			AdsManager.defaultManager.ShowPauseAd();
        }
		AudioManager.Instance.StopDiceRollSound();
		AudioManager.Instance.StopTimerSound();
    }
	
	void OnDisable() {
		Time.timeScale = 1;
    }
	
	void OnDestroy() {
		Time.timeScale = 1;
    }
}
