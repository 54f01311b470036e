using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The play scene's controller. It starts the first turn, settles every finished move, and online
/// applies what the other devices send to the seat it concerns.
/// </summary>
public class TempScript : MonoBehaviour, PawnEvents, MPUpdateListener
{
    public GameObject gameOverUI;

    private PlayersManager manager
    {
        get { return PlayersManager.defaultManager; }
    }

    private void Start()
    {
        manager.RegisterEventsHandler(this);
        manager.currentPlayer.PlayTurn();
    }

    /// <summary>
    /// Runs before Start. Every device gets the connected participants in the same order, so each
    /// seats the same participant in the same place.
    /// </summary>
    public void SetMultiplayerGame()
    {
        MultiplayerController.Instance.updateListener = this;
        var participants = MultiplayerController.Instance.GetAllPlayers();
        for (int i = 0; i < manager.activePlayers.Length; i++)
        {
            manager.activePlayers[i].SetPlayerID(participants[i].ParticipantId);
        }
    }

    /// <summary>
    /// A six, a capture or a piece reaching home gives the same seat another roll. Move and Unlock
    /// reset the dice, so the roll is read from lastInput. Online only the mover's device passes
    /// the turn on, and tells the others.
    /// </summary>
    public void MoveFinished(Pawn pawn)
    {
        Player owner = pawn.owner;
        owner.MoveFinished(pawn);
        bool playAgain = owner.myDice.lastInput == 6 || pawn.travelledSteps > 56;
        Pawn victim = owner.DidCutSomeone(pawn);
        if (victim != null)
        {
            victim.Reset();
            AudioManager.Instance.PlayCutSound();
            playAgain = true;
        }
        List<Pawn> stack = owner.OverlapedSomeone(pawn);
        if (stack.Count > 0)
        {
            pawn.SetSize(1);
            for (int i = 0; i < stack.Count; i++)
            {
                stack[i].SetSize(i + 2);
            }
        }
        // The win effect opens the game-over screen once it sees isGameOver.
        if (manager.remainingPlayers < 2)
        {
            manager.isGameOver = true;
            return;
        }
        if (playAgain && !owner.hasFinished)
        {
            owner.PlayTurn();
        }
        else if (!PlayersManager.isMultiplayer || owner.playerID == MultiplayerController.Instance.myParticipantID)
        {
            manager.StartCoroutine(manager.NextTurn(PlayersManager.isMultiplayer));
        }
    }

    public void NumberReceived(string senderId, short number)
    {
        manager.currentPlayer.myDice.StopRolling(number);
    }

    public void RollReceived(string senderId)
    {
        manager.currentPlayer.myDice.ForceRoll();
    }

    public void PawnNumberReceived(string senderId, short number)
    {
        foreach (Pawn pawn in manager.currentPlayer.pawns)
        {
            if (pawn.pawnNumber == number)
            {
                manager.currentPlayer.PawnTaped(pawn);
                break;
            }
        }
    }

    public void NextTurn()
    {
        manager.StartCoroutine(manager.NextTurn(false));
    }

    public void MessageReceived(string senderId, short messageIndex)
    {
        foreach (Player player in manager.activePlayers)
        {
            if (player.playerID == senderId)
            {
                player.ShowMessage(messageIndex);
            }
        }
    }

    public void PlayerLeftRoom(string participantId)
    {
        manager.SetPlayerLeft(participantId);
        if (manager.remainingPlayers < 2)
        {
            EndGame();
        }
    }

    /// <summary>
    /// The local player is out of the room, which ends a game that is still going.
    /// </summary>
    public void LeftRoomConfirmed(string participantId)
    {
        if (!manager.isGameOver)
        {
            EndGame();
        }
    }

    private void EndGame()
    {
        manager.isGameOver = true;
        gameOverUI.SetActive(true);
    }
}
