/*
 * When signed in, starts the LoadImage coroutine on the local real-time participant's player if it
 * has no image yet. The ?. leaves the player null when there is no self participant.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class ProfilePhotoDownloader : MonoBehaviour 
{
	
	void Start () 
    {
        if (MultiplayerController.Instance.IsAuthenticated())
        {
            GooglePlayGames.BasicApi.Multiplayer.Player localPlayer = PlayGamesPlatform.Instance.RealTime.GetSelf()?.Player;
            if (localPlayer != null && localPlayer.image == null)
            {
                StartCoroutine(localPlayer.LoadImage());
            }
        }
    }
}
