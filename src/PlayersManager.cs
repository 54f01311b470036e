/*
 * Static fields carry settings such as names, mode, player count and prize across scene loads, and
 * Awake reads them to build the match. Awake sets the singleton, picks activePlayers from
 * allPlayers, marks a CPU seat and only then calls Init on each seat, because Init reads
 * activePlayers. NextTurn moves the turn around the seats in a cycle, skipping seats that have
 * finished or left. SetPlayerLeft and remainingPlayers track departures and the end of play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayersManager : MonoBehaviour
{
    public static string name_player1 = "YOU";
    public static string name_player2 = string.Empty;
    public static string name_player3 = string.Empty;
    public static string name_player4 = string.Empty;
    public static bool isMultiplayer;
    public static bool vsComputer = true;
    public static int numberOfPlayers = 2;
    public static int prize = 100;
    public Player[] allPlayers;
    public Player[] activePlayers;
    public bool isGameOver = false;
    public List<Player> winners;
    public List<Player> loosers;
    public int currentPlayerIndex = 0;

    public static PlayersManager _instance;

    public IEnumerator NextTurn(bool broadcast)
    {
        // Waits 0.3 s first, so the outgoing seat's last action can settle before the turn
        // changes.
        yield return new WaitForSeconds(0.3f);
        if (!isGameOver)
        {
            if (isMultiplayer && broadcast)
            {
                MultiplayerController.Instance.SendNextTurn();
            }
            currentPlayer.myDice.ClearHistory();
            currentPlayer.myDice.Invoke("ShowWaitUI", 1);
            // Wraps to 0 after the last seat: in a 4-seat game, index 3 goes to 0.
            currentPlayerIndex = currentPlayerIndex + 1 == activePlayers.Length ? 0 : currentPlayerIndex + 1;
            if (currentPlayer.hasFinished || currentPlayer.hasLeft)
            {
                if (!isGameOver)
                {
                    // A seat that has finished or left is skipped by starting another NextTurn. It
                    // broadcasts only online, and only when the skipped seat is this device's own.
                    StartCoroutine(NextTurn(isMultiplayer && currentPlayer.playerID == MultiplayerController.Instance.myParticipantID));
                    yield break;
                }
            }
            currentPlayer.PlayTurn();
        }
    }

    public static PlayersManager defaultManager
    {
        get { return _instance; }
    }
    public Player currentPlayer
    {
        get { return activePlayers[currentPlayerIndex]; }
    }

    public Player me
    {
        get
        {
            foreach (var item in activePlayers)
            {
                // Offline against the computer, matches the chosen colour. Offline with people on
                // one device, matches seat "1". Online, matches this device's participant. Returns
                // null if no seat matches.
                if ((!isMultiplayer && vsComputer && item.color == SelectColor.color) || (!isMultiplayer && item.playerID == "1")
                    || (isMultiplayer && item.playerID == MultiplayerController.Instance.myParticipantID))
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The hasLeft check makes repeat calls for the same ID do nothing. Every other departure moves
    /// the local finishing place up by one. The turn moves on only when the departed seat held it
    /// and more than one seat remains.
    /// </summary>
    public void SetPlayerLeft(string playerId)
    {
        for (int i = 0; i < activePlayers.Length; i++)
        {
            if (!activePlayers[i].hasLeft && activePlayers[i].playerID == playerId)
            {
                activePlayers[i].hasLeft = true;
                activePlayers[i].myDice.lockLabel.text = "LEFT";
                activePlayers[i].myDice.lockImage.SetActive(true);
                loosers.Add(activePlayers[i]);
                if (activePlayers[i].playerID != MultiplayerController.Instance.myParticipantID)
                {
                    me.winPosition--;
                }
                // hasLeft is already set above, so remainingPlayers no longer counts this seat.
                if (remainingPlayers > 1 && activePlayers[i] == currentPlayer)
                    StartCoroutine(NextTurn(false));
                break;
            }
        }
    }

    public int remainingPlayers
    {
        get
        {
            // Counts seats that have neither finished nor left: 4 seats with one finished and one
            // left gives 2.
            int result = activePlayers.Length;
            foreach (Player player in activePlayers)
            {
                if (player.hasFinished || player.hasLeft)
                    result--;
            }
            return result;
        }
    }

    private void Awake()
    {
        winners = new List<Player>();
        loosers = new List<Player>();
        _instance = this;
        // Every seat is hidden first, and only the chosen ones are shown again below.
        foreach (var item in allPlayers)
        {
            item.gameObject.SetActive(false);
        }
        activePlayers = new Player[numberOfPlayers];
        // Against the computer, each chosen colour maps to a fixed pair of allPlayers entries. The
        // first entry of the pair becomes activePlayers[0].
        if (vsComputer)
        {
            if (SelectColor.color == PawnColor.RED)
            {
                activePlayers[0] = allPlayers[0];
                activePlayers[1] = allPlayers[1];
            }
            else if (SelectColor.color == PawnColor.YELLOW)
            {
                activePlayers[0] = allPlayers[1];
                activePlayers[1] = allPlayers[0];
            }
            else if (SelectColor.color == PawnColor.BLUE)
            {
                activePlayers[0] = allPlayers[2];
                activePlayers[1] = allPlayers[3];
            }
            else if (SelectColor.color == PawnColor.GREEN)
            {
                activePlayers[0] = allPlayers[3];
                activePlayers[1] = allPlayers[2];
            }
        }
        else
        {
            for (int i = 0; i < numberOfPlayers; i++)
            {
                activePlayers[i] = allPlayers[i];
            }
        }
        
        // Seat 1 is a CPU only against the computer and offline, so at least two active seats are
        // required.
        activePlayers[1].isCPU = vsComputer && !isMultiplayer;

        foreach (var item in activePlayers)
        {
            item.gameObject.SetActive(true);
            item.Init();
        }
    }


    /// <summary>
    /// Must be called before any pawn moves, since Jump ends by calling
    /// _eventsHandler.MoveFinished.
    /// </summary>
    public void RegisterEventsHandler(PawnEvents eventsHandler)
    {
        foreach (Player player in activePlayers)
        {
            if (player.gameObject.activeInHierarchy)
                foreach (Pawn pawn in player.pawns)
                {
                    pawn._eventsHandler = eventsHandler;
                }
        }
    }
}
