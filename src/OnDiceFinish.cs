/*
 * Plays a particle burst and sound on enable, then disables itself when the clip ends. If the game
 * is over at that moment, it first shows the game-over UI.
 */
using UnityEngine;

public class OnDiceFinish : MonoBehaviour {
	public GameObject gameOverUI;

	void OnEnable() {
		GetComponent<ParticleSystem>().Play();
		GetComponent<AudioSource>().Play();
		Invoke("Disable", GetComponent<AudioSource>().clip.length);
	}
	
	private void Disable() {
		if(PlayersManager.defaultManager.isGameOver) {
			gameOverUI.SetActive(true);
        }
		gameObject.SetActive(false);
	}
}
