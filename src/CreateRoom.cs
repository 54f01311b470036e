/*
 * Runs the waiting room before a match. Online, Start signs in and starts matchmaking, then
 * TimeTick runs each second, counting timeOut down and cycling the dots of the "Connecting" label
 * until timeout leaves the game and shows the timeout panel. Each ShowCoinsBox call counts one
 * player in; once all have arrived, or at once offline, it shows the pot, rains coins and
 * schedules ActivatePlayScene two seconds later to start play and deduct the stake. Home, Retry
 * and VSComputer leave the room before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateRoom : MonoBehaviour
{

    public GameObject playScene, timeOutGO;

    public CoinShower[] showers;
    public GameObject coinsBox;
    public Text coinsLabel, waitingLabel;

    public int remainingPlayers, timeOut;

    /// <summary>
    /// Keeps ActivatePlayScene to one run, so the play scene is enabled and the stake deducted once
    /// even if it is invoked again.
    /// </summary>
    private bool activated = false;

    void TimeTick()
    {
        if (timeOut > 0)
        {
            timeOut--;
        }
        if (timeOut == 0)
        {
            CancelInvoke("TimeTick");
            MultiplayerController.Instance.LeaveGame();
            timeOutGO.SetActive(true);
        }

        if (waitingLabel.text.Equals("Connecting"))
        {
            waitingLabel.text = "Connecting.";
        }
        else if (waitingLabel.text.Equals("Connecting."))
        {
            waitingLabel.text = "Connecting..";
        }
        else if (waitingLabel.text.Equals("Connecting.."))
        {
            waitingLabel.text = "Connecting...";
        }
        else if (waitingLabel.text.Equals("Connecting..."))
        {
            waitingLabel.text = "Connecting";
        }

    }

    // Use this for initialization
    void Start()
    {
        if (PlayersManager.isMultiplayer)
        {
            MultiplayerController.Instance.SignInAndStartMPGame();
            remainingPlayers = PlayersManager.numberOfPlayers - 1;
            InvokeRepeating("TimeTick", 1, 1);
        }
    }

    public void ShowCoinsBox()
    {
        remainingPlayers--;
        // After timeOut reaches 0 the room is already abandoned, so late arrivals are only counted
        // and nothing else happens.
        if (timeOut > 0)
        {
            if (remainingPlayers == 0 || !PlayersManager.isMultiplayer)
            {
                CancelInvoke("TimeTick");
                coinsLabel.text = PlayersManager.prize.ToString();
                coinsBox.SetActive(true);
                AudioManager.Instance.StopConnectingSound();
                foreach (CoinShower shower in showers)
                {
                    shower.Shower();
                }
                Invoke("ActivatePlayScene", 2);
            }
        }
    }

    void ActivatePlayScene()
    {
        if (activated)
        {
            return;
        }

        activated = true;
        playScene.SetActive(true);
        if (PlayersManager.isMultiplayer)
        {
            FindObjectOfType<TempScript>().SetMultiplayerGame();
        }

        // Each player's stake is the pot split evenly: a prize of 2000 with 4 players removes 500.
        int bidAmount = PlayersManager.prize / PlayersManager.numberOfPlayers;
        CoinsBank.RemoveCoins(bidAmount);

        Destroy(this.gameObject, 2);
    }

    public void Home()
    {
        MultiplayerController.Instance.LeaveGame();
        SceneLoader.LoadScene("home", false);
    }

    public void Retry()
    {
        MultiplayerController.Instance.LeaveGame();
        SceneLoader.LoadScene("play", false);
    }

    public void VSComputer()
    {
        MultiplayerController.Instance.LeaveGame();
        PlayersManager.isMultiplayer = false;
        // The pot shrinks to two seats, so the stake stays the one that was chosen.
        PlayersManager.prize = PlayersManager.prize / PlayersManager.numberOfPlayers * 2;
        PlayersManager.numberOfPlayers = 2;
        PlayersManager.vsComputer = true;
        SceneLoader.LoadScene("play", false);
    }
}
