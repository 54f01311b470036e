/*
 * Moves one Ludo token across board waypoints and reports when each move ends. Unlock and Move set
 * stepsToMove and start the Jump coroutine, which hops one waypoint at a time and asks
 * LudoBoard.GetNextTarget for each next hop. When the count runs out, it calls the PawnEvents
 * handler's MoveFinished. travelledSteps counts hops since leaving the yard, and 57 means the pawn
 * is home. worldPosition is the shared track index the owning Player compares for captures and
 * overlaps. When the owning seat is a CPU on this device in an online game, Unlock and Move send
 * the pawn number to the multiplayer controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pawn : MonoBehaviour
{
    public Animator animator;
    public bool isLocked = true;
    public short pawnNumber;
    public PawnEvents _eventsHandler;
    public PawnColor color;
    public int travelledSteps;
    public int stepsToMove;
    public int worldPosition;
    public Waypoint currentTarget;
    private LudoBoard board;
    public Player owner;
    private Vector3 initialPosition;
    public Transform pawn;
    private bool jumping;

    /// <summary>
    /// Case 0 is full size, centred on the square. Cases 1 to 4 are half size, placed in a 2 by 2
    /// grid by the sign of x and by an upper or lower y. z drops by sortOrder/100 (sortOrder 5
    /// gives z = -0.18). Any other value leaves the pawn unchanged.
    /// </summary>
    public void SetSize(int size)
    {
        switch (size)
        {
            case 0:
                this.pawn.localScale = new Vector3(0.5f, 0.9f, 0.9f);
                this.pawn.localPosition = new Vector3(0f, 0.2f, -0.13f - (this.currentTarget.sortOrder / 100f));
                break;

            case 1:
                this.pawn.localScale = new Vector3(0.25f, 0.45f, 0.45f);
                this.pawn.localPosition = new Vector3(-0.14f, 0.2f, -0.13f - (this.currentTarget.sortOrder / 100f));
                break;

            case 2:
                this.pawn.localScale = new Vector3(0.25f, 0.45f, 0.45f);
                this.pawn.localPosition = new Vector3(0.14f, 0.2f, -0.13f - (this.currentTarget.sortOrder / 100f));
                break;

            case 3:
                this.pawn.localScale = new Vector3(0.25f, 0.45f, 0.45f);
                this.pawn.localPosition = new Vector3(-0.14f, -0.02f, -0.13f - (this.currentTarget.sortOrder / 100f));
                break;

            case 4:
                this.pawn.localScale = new Vector3(0.25f, 0.45f, 0.45f);
                this.pawn.localPosition = new Vector3(0.14f, -0.02f, -0.13f - (this.currentTarget.sortOrder / 100f));
                break;
        }
    }

    /// <summary>
    /// Relies on board and initialPosition cached by Start, so it must not run before Start.
    /// </summary>
    public void Reset()
    {
        this.jumping = false;
        this.isLocked = true;
        this.travelledSteps = 0;
        this.stepsToMove = 0;
        this.worldPosition = -1;
        // Runs before currentTarget is reassigned, so the depth offset comes from the square the
        // pawn was last on.
        this.SetSize(0);
        if (this.color == PawnColor.RED)
        {
            this.currentTarget = this.board.redStartPoint;
        }
        else if (this.color == PawnColor.BLUE)
        {
            this.currentTarget = this.board.blueStartPoint;
        }
        else if (this.color == PawnColor.YELLOW)
        {
            this.currentTarget = this.board.yellowStartPoint;
        }
        else if (this.color == PawnColor.GREEN)
        {
            this.currentTarget = this.board.greenStartPoint;
        }
        // Replaces the -1 above with the start waypoint's index, so a locked pawn shares its start
        // square's worldPosition.
        this.worldPosition = this.currentTarget.worldPosition;
        this.Highlight(false);
        base.transform.position = this.initialPosition;
    }

    private void Start()
    {
        this.initialPosition = base.transform.position;
        this.board = UnityEngine.Object.FindObjectOfType<LudoBoard>();
        this.animator = this.pawn.GetComponent<Animator>();
        if (this.color == PawnColor.RED)
        {
            this.currentTarget = this.board.redStartPoint;
        }
        else if (this.color == PawnColor.BLUE)
        {
            this.currentTarget = this.board.blueStartPoint;
        }
        else if (this.color == PawnColor.YELLOW)
        {
            this.currentTarget = this.board.yellowStartPoint;
        }
        else if (this.color == PawnColor.GREEN)
        {
            this.currentTarget = this.board.greenStartPoint;
        }
        this.worldPosition = this.currentTarget.worldPosition;
        this.Highlight(false);
    }

    public bool hasWon()
    {
        // A pawn leaves the yard with travelledSteps 1 (see Unlock), so reaching 57 takes 56 more
        // hops.
        return (this.travelledSteps >= 57);
    }

    public bool isSafe()
    {
        // Only these eight track indices, or any negative index, count as safe.
        return this.worldPosition == 0 || this.worldPosition == 8 || this.worldPosition == 13 || this.worldPosition == 21
            || this.worldPosition == 26 || this.worldPosition == 34 || this.worldPosition == 39 || this.worldPosition == 47
            || this.worldPosition < 0;
    }

    public void Highlight(bool highlight)
    {
        // The collider is enabled only while highlighted, so OnMouseDown fires only for pawns
        // offered as legal moves.
        base.GetComponent<BoxCollider>().enabled = highlight;
        base.transform.GetChild(0).gameObject.SetActive(highlight);
        if (this.animator != null)
        {
            if (highlight)
            {
                // The opposite trigger is cleared first so that a stale trigger cannot fire after
                // this one.
                this.animator.ResetTrigger("idle");
                this.animator.SetTrigger("highlight");
            }
            else
            {
                this.animator.ResetTrigger("highlight");
                this.animator.SetTrigger("idle");
            }
        }
    }

    private void Update()
    {
    }

    public void Unlock(bool notify = true)
    {
        if ((this.owner.isCPU && PlayersManager.isMultiplayer) && (this.owner.playerID == MultiplayerController.Instance.GetMyParticipantId()))
        {
            MultiplayerController.Instance.SendPawnNumber(this.pawnNumber);
        }
        this.owner.myDice.Reset();
        // currentTarget is still the start waypoint, so this single hop carries the pawn from the
        // yard onto its start square and makes travelledSteps 1.
        this.stepsToMove = 1;
        base.StartCoroutine(this.Jump());
        this.isLocked = false;
    }

    public void Move(int steps)
    {
        // Checked before moving, so the list holds pawns on the square being left. The leaver
        // returns to full size. A single remaining pawn does too, and several remaining pawns
        // spread into grid slots 1, 2 and so on.
        List<Pawn> list = this.owner.OverlapedSomeone(this);
        if (list.Count > 0)
        {
            this.SetSize(0);
            if (list.Count == 1)
            {
                list[0].SetSize(0);
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].SetSize(i + 1);
                }
            }
        }
        if ((this.owner.isCPU && PlayersManager.isMultiplayer) && (this.owner.playerID == MultiplayerController.Instance.GetMyParticipantId()))
        {
            MultiplayerController.Instance.SendPawnNumber(this.pawnNumber);
        }
        this.owner.myDice.Reset();
        this.stepsToMove += steps;
        // If a jump chain is already running, the extra steps are only added to stepsToMove and
        // the running chain uses them up.
        if (!this.jumping)
        {
            this.currentTarget = this.board.GetNextTarget(this);
            base.StartCoroutine(this.Jump());
        }
    }

    private System.Collections.IEnumerator Jump()
    {
        jumping = true;
        AudioManager.Instance.PlayJumpSound();

        // time serves as both the hop's duration in seconds and the arc's peak height. A distance
        // of 1.1 gives time 0.5, so the hop takes about 0.5 s and peaks 0.5 units up at timer 0.5.
        float time = Vector3.Distance(transform.position, currentTarget.position) / 2.2f;
        Vector3 startPos = transform.position;
        float timer = 0;
        while (timer <= 1)
        {
            float height = Mathf.Sin(Mathf.PI * timer) * time;
            transform.position = Vector3.Lerp(startPos, currentTarget.position, timer) + Vector3.up * height;
            // timer is normalised from 0 to 1, so dividing deltaTime by time stretches the lerp
            // over the hop's duration.
            timer += Time.deltaTime / time;
            yield return null;
        }
        transform.position = currentTarget.position;
        stepsToMove--;
        travelledSteps++;
        worldPosition = currentTarget.worldPosition;

        // Each hop starts a fresh coroutine for the next waypoint, so jumping stays true until the
        // last hop lands.
        if (stepsToMove > 0)
        {
            currentTarget = board.GetNextTarget(this);
            StartCoroutine(Jump());
        }
        else
        {
            jumping = false;
            // No safe sound plays once travelledSteps reaches 52, even on a safe index.
            if (isSafe() && travelledSteps < 52)
                AudioManager.Instance.PlaySafeSound();

            _eventsHandler.MoveFinished(this);
        }
    }

    public bool CanMove(int steps)
    {
        // A locked pawn may move only on a 6. An unlocked pawn may move only if it would not pass
        // home: at 54, a roll of 3 gives 57 and is allowed, while a roll of 4 gives 58 and is
        // refused.
        if (this.isLocked && (steps == 6))
        {
            return true;
        }
        return !this.isLocked && ((this.travelledSteps + steps) < 58);
    }

    public bool CanWin(int steps)
    {
        // True only for an exact landing on 57.
        return !this.isLocked && ((this.travelledSteps + steps) == 57);
    }

    private void OnMouseDown()
    {
        // Offline any tap is passed on. Online, a tap is passed on only while the current seat
        // belongs to this device. PawnTaped then checks that the pawn is that player's.
        if (!PlayersManager.isMultiplayer || (PlayersManager.isMultiplayer && (PlayersManager.defaultManager.currentPlayer.playerID == MultiplayerController.Instance.GetMyParticipantId())))
        {
            PlayersManager.defaultManager.currentPlayer.PawnTaped(this);
        }
    }
}
