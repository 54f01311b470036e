/*
 * Shows the local user's profile picture, name and leaderboard rank. Guests see "Guest" and an
 * empty rank. Signed-in users wait frame by frame until Social.localUser has an image. The
 * coroutine then fills in the image and name and requests the rank for the user's own id. The rank
 * label changes only if loading the scores succeeds.
 */
using GooglePlayGames.OurUtils;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ProfilePhoto : MonoBehaviour 
{
    public RawImage profilePhoto;
    public Text rankLabel;
    public Text nameLabel;

    void Start()
    {
        if(!MultiplayerController.Instance.IsAuthenticated())
        {
            rankLabel.text = string.Empty;
            nameLabel.text = "Guest";
        }
        else
        {
            StartCoroutine(LoadInfo());
        }
    }

    public IEnumerator LoadInfo()
    {
        rankLabel.text = string.Empty;
        // Logs and yields every frame until the image appears, with no time limit.
        while(Social.localUser == null || Social.localUser.image == null)
        {
            Debug.Log("IMAGE NOT FOUND");
            yield return null;
        }
        profilePhoto.texture = Social.localUser.image;
        nameLabel.text = Social.localUser.userName;
        ILeaderboard lb = Social.CreateLeaderboard();
        lb.id = "LEADERBOARD_ID";
        lb.SetUserFilter(new string[]{Social.localUser.id});
        lb.LoadScores(result =>
        {
            if (!result)
            {
                return;
            }
            rankLabel.text = lb.localUserScore.rank.ToString();
        });
    }
}
