/*
 * Represents one seat: its pawns, its dice panel, a list of every other active seat's pawns and a
 * count of finished pawns. Init reads PlayersManager.activePlayers, so it only works after that
 * array is filled. After a roll, TakeTurn either runs the CPU choice or moves the first legal
 * pawn. PawnTaped handles a tapped pawn. When pawns finish, MoveFinished calls MoveFinished on the
 * Pawn, counts the finished pawns and adds the player to the manager's winners. In online games
 * SetPlayerID starts a presence check that runs every 3 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameObject winEffect;
    public string playerID = string.Empty;
    public float lastSeen;
    public LudoDice myDice;
    public Pawn[] pawns;
    public List<Pawn> enemyPawns;
    public int pawnsFinished;
    public int winPosition;
    public bool isCPU;
    public bool hasLeft;
    public MessageUI messageUI;

    private void OnDisable()
    {
        // Hides the whole dice panel, not only the dice object.
        myDice.transform.parent.gameObject.SetActive(false);
    }

    public void Init()
    {
        myDice.lockImage.SetActive(false);
        myDice.transform.parent.gameObject.SetActive(true);
        myDice.btn_message.SetActive(false);
        // The default finishing place is last, which is the number of active seats.
        winPosition = PlayersManager.defaultManager.activePlayers.Length;
        if (isCPU)
        {
            gameObject.AddComponent<Computer>();
        }
        // Rebuilt on each Init from the other active seats' pawns. The capture, overlap and CPU
        // checks all read it.
        enemyPawns = new List<Pawn>();
        foreach (Player player in PlayersManager.defaultManager.activePlayers)
        {
            if (player != this)
            {
                foreach (Pawn pawn in player.pawns)
                {
                    enemyPawns.Add(pawn);
                }
            }
        }
        if (isCPU)
        {
            myDice.playerName.text = "Computer";
        }
        else if (playerID == "1")
        {
            myDice.playerName.text = PlayersManager.name_player1;
        }
        else if (playerID == "2")
        {
            myDice.playerName.text = PlayersManager.name_player2;
        }
        else if (playerID == "3")
        {
            myDice.playerName.text = PlayersManager.name_player3;
        }
        else if (playerID == "4")
        {
            myDice.playerName.text = PlayersManager.name_player4;
        }
    }


    /// <summary>
    /// Repeats every 3 s online. A seat whose participant is no longer connected is reported once
    /// as having left, unless the game is already over.
    /// </summary>
    private void UpdatePresence()
    {
        if (hasLeft || PlayersManager.defaultManager.isGameOver)
        {
            return;
        }
        foreach (var participant in MultiplayerController.Instance.GetAllPlayers())
        {
            if (participant.ParticipantId == playerID)
            {
                lastSeen = Time.timeSinceLevelLoad;
                return;
            }
        }
        MultiplayerController.Instance.updateListener.PlayerLeftRoom(playerID);
    }

    public void ShowMessage(short messageIndex)
    {
        this.messageUI.ShowMessage(messageIndex);
    }

    public void DeActivateBot()
    {
        isCPU = false;
        myDice.boatUI.SetActive(false);
    }

    public void PlayTurn()
    {
        // Every seat's dice is deactivated, including this one's, before this dice is activated,
        // so only one dice is live.
        foreach (var player in PlayersManager.defaultManager.activePlayers)
        {
            player.StopTurn();
        }
        this.myDice.Activate();
    }

    public void StopTurn()
    {
        myDice.DeActivate();
    }

    public PawnColor color
    {
        get
        {
            // Assumes pawns is non-empty and that the first pawn's colour stands for the seat.
            return this.pawns[0].color;
        }
    }

    /// <summary>
    /// Sorts pawns into three groups: out and unfinished (source), finished (list2) and locked
    /// (list3). A finished pawn is unlocked, so it never falls into list3.
    /// </summary>
    private void ComputerAI(int number)
    {
        List<Pawn> source = new List<Pawn>();
        List<Pawn> list2 = new List<Pawn>();
        List<Pawn> list3 = new List<Pawn>();
        foreach (Pawn item in this.pawns)
        {
            if (!item.isLocked && !item.hasWon())
            {
                source.Add(item);
            }
        }
        foreach (Pawn item in this.pawns)
        {
            if (item.hasWon())
            {
                list2.Add(item);
            }
        }
        foreach (Pawn item in this.pawns)
        {
            if (item.isLocked)
            {
                list3.Add(item);
            }
        }
        if (number == 6)
        {
            // When locked plus finished pawns number 4 or 3, a 6 brings a locked pawn out rather
            // than moving anything. For example, one pawn out and three locked gives 3, so a
            // fourth pawn… rather, a second pawn comes out.
            if (((list3.Count + list2.Count) == 4) && (list3.Count > 0))
            {
                list3[0].Unlock(true);
            }
            else if (((list3.Count + list2.Count) == 3) && (list3.Count > 0))
            {
                list3[0].Unlock(true);
            }
            else if (source.Count > 0)
            {
                bool flag = false;
                // Priority order: capture, then exact win, then reaching a safe index or home. The
                // chosen pawn is re-checked with CanMove before moving.
                Pawn pawn = this.CanCutSomeone(number);
                if (pawn == null)
                {
                    pawn = this.CanWin(number);
                }
                if (pawn == null)
                {
                    pawn = this.CanBecomeSafe(number);
                }
                if ((pawn != null) && pawn.CanMove(number))
                {
                    pawn.Move(number);
                    flag = true;
                }
                else
                {
                    foreach (Pawn pawn3 in source)
                    {
                        if (pawn3.CanMove(number))
                        {
                            pawn3.Move(number);
                            flag = true;
                            break;
                        }
                    }
                }
                // If no active pawn could move on this 6, a locked pawn is brought out instead.
                if (!flag && (list3.Count > 0))
                {
                    list3[0].Unlock(true);
                }
            }
            else
            {
                list3[0].Unlock(true);
            }
        }
        else if (source.Count > 0)
        {
            Pawn pawn4 = this.CanCutSomeone(number);
            if (pawn4 == null)
            {
                pawn4 = this.CanWin(number);
            }
            if (pawn4 == null)
            {
                pawn4 = this.CanBecomeSafe(number);
            }
            if ((pawn4 != null) && pawn4.CanMove(number))
            {
                pawn4.Move(number);
            }
            else
            {
                foreach (Pawn pawn3 in source)
                {
                    if (pawn3.CanMove(number))
                    {
                        pawn3.Move(number);
                        break;
                    }
                }
            }
        }
        else if ((list3.Count > 0) && (number == 6))
        {
            list3[0].Unlock(true);
        }
    }

    /// <summary>
    /// Uses plain addition of track indices. A pawn at 10 rolling 4 is picked if an unlocked,
    /// unsafe, unfinished enemy sits at 14. The first match in pawn order wins.
    /// </summary>
    private Pawn CanCutSomeone(int number)
    {
        List<Pawn> list = new List<Pawn>();
        foreach (Pawn item in this.pawns)
        {
            if (!item.isLocked && !item.hasWon())
            {
                list.Add(item);
            }
        }
        foreach (Pawn pawn2 in list)
        {
            foreach (Pawn pawn3 in this.enemyPawns)
            {
                if (((!pawn3.isLocked && !pawn3.isSafe()) && !pawn3.hasWon()) && ((pawn2.worldPosition + number) == pawn3.worldPosition))
                {
                    return pawn2;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first unlocked, unsafe, unfinished enemy on the same index as myPawn, or null.
    /// </summary>
    public Pawn DidCutSomeone(Pawn myPawn)
    {
        foreach (Pawn pawn in this.enemyPawns)
        {
            if ((!pawn.isLocked && !pawn.isSafe()) && !pawn.hasWon() && (myPawn.worldPosition == pawn.worldPosition))
            {
                return pawn;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects enemy pawns and own pawns, other than the given pawn, that are unlocked, not at -1
    /// and on the same index as the given pawn.
    /// </summary>
    public List<Pawn> OverlapedSomeone(Pawn pawn)
    {
        List<Pawn> list = new List<Pawn>();
        foreach (Pawn item in this.enemyPawns)
        {
            if ((!item.isLocked && (item.worldPosition != -1)) && (pawn.worldPosition == item.worldPosition))
            {
                list.Add(item);
            }
        }
        foreach (Pawn pawn2 in this.pawns)
        {
            if (((pawn2 != pawn) && !pawn2.isLocked) && ((pawn2.worldPosition != -1) && (pawn.worldPosition == pawn2.worldPosition)))
            {
                list.Add(pawn2);
            }
        }
        return list;
    }

    private Pawn CanWin(int number)
    {
        List<Pawn> list = new List<Pawn>();
        foreach (Pawn item in this.pawns)
        {
            if (!item.isLocked && !item.hasWon())
            {
                list.Add(item);
            }
        }
        foreach (Pawn pawn2 in list)
        {
            if (pawn2.CanWin(number))
            {
                return pawn2;
            }
        }
        return null;
    }

    private Pawn CanBecomeSafe(int number)
    {
        List<Pawn> list = new List<Pawn>();
        foreach (Pawn item in this.pawns)
        {
            if (!item.isLocked && !item.hasWon())
            {
                list.Add(item);
            }
        }
        foreach (Pawn pawn2 in list)
        {
            int num = pawn2.worldPosition + number;
            // The travelledSteps test also selects pawns that would overshoot. For example, 52
            // plus a 6 is 58, which is over 56, but CanMove then refuses it and ComputerAI falls
            // back to the first movable pawn.
            if (num == 0 || num == 8 || num == 13 || num == 21 || num == 26 || num == 34 || num == 39 || num == 47
                || (pawn2.travelledSteps + number) > 56)
            {
                return pawn2;
            }
        }
        return null;
    }

    /// <summary>
    /// The human branch reads myDice.diceInput rather than number and acts on the first pawn in
    /// array order that can move.
    /// </summary>
    public System.Collections.IEnumerator TakeTurn(int number)
    {
        yield return new WaitForSeconds(0.3f);
        if (isCPU)
        {
            ComputerAI(number);
        }
        else
        {
            foreach (Pawn pawn in pawns)
            {
                if (pawn.isLocked && myDice.diceInput == 6)
                {
                    pawn.Unlock();
                    break;
                }
                else if (!pawn.isLocked && pawn.CanMove(myDice.diceInput))
                {
                    pawn.Move(myDice.diceInput);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Highlights each pawn that can move, as a side effect of counting. A result of 0 means there
    /// is no legal move.
    /// </summary>
    public int CanTakeTurn(int number)
    {
        int result = 0;
        foreach (Pawn pawn in this.pawns)
        {
            if (pawn.CanMove(number))
            {
                result++;
                pawn.Highlight(true);
            }
        }
        return result;
    }

    public bool hasFinished
    {
        get { return this.pawnsFinished == this.pawns.Length; }
    }

    public void MoveFinished(Pawn pawn)
    {
        foreach (Pawn item in this.pawns)
        {
            item.Highlight(false);
        }
        // travelledSteps above 56 means the pawn reached 57, home.
        if (pawn.travelledSteps > 56)
        {
            this.pawnsFinished++;
            // The 1st to 4th finished pawns take the four half-size grid slots in turn.
            pawn.SetSize(this.pawnsFinished);
            this.winEffect.SetActive(true);
            if (this.hasFinished)
            {
                // remainingPlayers already counts this seat as finished. In a 4-seat game the
                // first seat to finish gets 4 - 3 = 1, and the second gets 2.
                this.winPosition = PlayersManager.defaultManager.activePlayers.Length - PlayersManager.defaultManager.remainingPlayers;
                PlayersManager.defaultManager.winners.Add(this);
            }
        }
    }

    public void SetPlayerID(string id)
    {
        lastSeen = Time.timeSinceLevelLoad;
        playerID = id;
        if (PlayersManager.isMultiplayer)
        {
            // Online, only this device's own seat gets a usable dice and a message button.
            myDice.disabled = playerID != MultiplayerController.Instance.GetMyParticipantId();
            myDice.btn_message.SetActive(!myDice.disabled);
            // The method name is passed as a string, so renaming UpdatePresence would silently
            // stop the check.
            InvokeRepeating("UpdatePresence", 3, 3);
            myDice.LoadInfo();
        }
    }

    public bool isMine(Pawn pawn)
    {
        foreach (var item in pawns)
        {
            if (pawn == item)
                return true;
        }
        return false;
    }

    public void PawnTaped(Pawn pawn)
    {
        if (myDice.diceInput == 0 || !isMine(pawn))
            return;

        // Human local taps send the pawn number here. For CPU seats, Unlock and Move send it
        // instead, so each action is sent once.
        if (!isCPU && PlayersManager.isMultiplayer && playerID == MultiplayerController.Instance.GetMyParticipantId())
        {
            MultiplayerController.Instance.SendPawnNumber(pawn.pawnNumber);
        }

        if (pawn.isLocked && myDice.diceInput == 6)
        {
            pawn.Unlock();
        }
        else if (!pawn.isLocked && pawn.CanMove(myDice.diceInput))
        {
            pawn.Move(myDice.diceInput);
        }
    }
}
