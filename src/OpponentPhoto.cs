/*
 * Fills one opponent slot in the waiting room. Offline it shows a computer opponent after 2 s. In
 * multiplayer, SetUserID, called when a peer's 'I' message arrives, starts a coroutine that waits
 * for that peer's profile and shows its image and name. Both paths finish by calling
 * CreateRoom.ShowCoinsBox, once per filled slot.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class OpponentPhoto : MonoBehaviour {
	public int opponentIndex;
	
	public RawImage profilePhoto;
	public Texture2D computerPhoto;
	public Text nameLabel;
	
	public string userID = string.Empty;
	public string participantID = string.Empty;

	// Use this for initialization
	void Awake () {
		// Slot i needs at least i + 2 players. With 2 players slot 0 stays (2 >= 2) and slot 1
		// hides (2 < 3).
		if(PlayersManager.numberOfPlayers < opponentIndex + 2) {
			gameObject.SetActive(false);
        }
		
		if(!PlayersManager.isMultiplayer) {			
			Invoke("StartOfflineGame", 2f);
        }
		
		AudioManager.Instance.PlayConnectingSound();
	}
	
	private void StartOfflineGame() {
		profilePhoto.GetComponent<Animator>().enabled = false;
		profilePhoto.texture = computerPhoto;
		nameLabel.text = "Computer";
		AudioManager.Instance.PlayConnectedSound();
		// Against the computer the label stays "Computer". Otherwise slots 0 to 2 show the names
		// of players 2 to 4, and any other index keeps "Computer".
		if(PlayersManager.vsComputer) {
			nameLabel.text = "Computer";
        }
		else {
			if(opponentIndex == 0)
				nameLabel.text = PlayersManager.name_player2;
			else if(opponentIndex == 1)
				nameLabel.text = PlayersManager.name_player3;
			else if(opponentIndex == 2)
				nameLabel.text = PlayersManager.name_player4;
        
        }
		
		UnityEngine.Object.FindObjectOfType<CreateRoom>().ShowCoinsBox();
    }
	
	public void SetUserID(string id, string pid) {
		userID = id;
		participantID = pid;
		StartCoroutine(LoadImage());
    }
	
	private IEnumerator LoadImage () {
		// Polls once per frame until the profile has loaded and has an image. The profile arrives
		// through Social.LoadUsers, started when the 'I' message was received.
		while (MultiplayerController.Instance.GetProfile(userID) == null || MultiplayerController.Instance.GetProfile(userID).image == null) {
			yield return null;
        }
		profilePhoto.GetComponent<Animator>().enabled = false;
		profilePhoto.texture = MultiplayerController.Instance.GetProfile(userID).image;
		nameLabel.text = MultiplayerController.Instance.GetProfile(userID).userName;
		AudioManager.Instance.PlayConnectedSound();
		UnityEngine.Object.FindObjectOfType<CreateRoom>().ShowCoinsBox();
	}
}
