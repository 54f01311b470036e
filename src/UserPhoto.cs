/*
 * Fills the photo and name label according to the PlayersManager mode. SendUserID forwards the
 * local user's id to MultiplayerController once it is ready.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UserPhoto : MonoBehaviour {
	public RawImage profilePhoto;
	public Text nameLabel;
	// Use this for initialization
	IEnumerator Start () {
		if(PlayersManager.isMultiplayer) {
			
			// This polls every frame until the social platform supplies the local user's image.
			while(Social.localUser == null || Social.localUser.image == null) {
				Debug.Log("IMAGE NOT FOUND");
				yield return null;
			}
			profilePhoto.texture = Social.localUser.image;
			nameLabel.text = Social.localUser.userName;
		}
		else {
			if(PlayersManager.vsComputer) {
				nameLabel.text = "YOU";
			}
			else {
				nameLabel.text = PlayersManager.name_player1;
			}
		}
	}
	int frame;
	public void SendUserID() {
		StartCoroutine(Send());
	}
	IEnumerator Send() {
		// This waits at least 30 frames and for the id. Because frame is never reset, later calls
		// skip the frame delay.
		while(Social.localUser == null || Social.localUser.id == null || frame < 30) {
			frame ++;
			yield return null;
		}
		MultiplayerController.Instance.SendMyUserID ();
	}
}
