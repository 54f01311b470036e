/*
 * Drives one seat's dice: a turn timer, roll animation and sounds, and choosing the rolled number.
 * After a roll it either starts the current player's move or passes the turn. Activate starts a
 * turn and DeActivate ends it. RollDice stops the animation 0.8 s later through SR, which calls
 * StopRolling(-1) to pick a local random result. A value received from another device goes
 * straight to StopRolling(number) instead. In multiplayer, only the device that owns the seat
 * broadcasts the roll and its number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LudoDice : MonoBehaviour {
	public GameObject lockImage;
	public GameObject arrow;
	public GameObject btn_message;
	public GameObject boatUI;
	public GameObject waitUI;
	public Text lockLabel;
	public Sprite[] numbers;
	public Image diceImage;
	public Animator animator;
	public Player owner;
	public RawImage playerPhoto;
	public Text playerName;
	public Image timerImage;
	public int diceInput;
	public int lastInput;
	public float maxTime = 30.0f;
	public float timer;
	public bool isMyTurn;
	public bool disabled;

	/// <summary>
	/// Results of local random rolls, kept until ClearHistory. hasTwoSixes reads it only when it
	/// holds exactly two entries.
	/// </summary>
	List<int> _history;

	public void LoadInfo() {
		// The own seat shows the signed-in user, another seat the participant that its
		// OpponentPhoto loaded in the waiting room.
		if(owner.playerID == MultiplayerController.Instance.myParticipantID) {
			playerName.text = Social.localUser.userName;
			playerPhoto.texture = MultiplayerController.Instance.GetMyProfilePhoto();
			return;
		}
		foreach(OpponentPhoto photo in FindObjectsOfType<OpponentPhoto>()) {
			if(photo.participantID == owner.playerID) {
				playerName.text = photo.nameLabel.text;
				playerPhoto.texture = photo.profilePhoto.texture;
			}
		}
	}

	public void SetInput(int number) {
		// Values outside 1..numbers.Length are ignored. The sprite for a value n sits at numbers[n
		// - 1].
		if(number < 1 || number > numbers.Length) {
			return;
		}
		lastInput = diceInput;
		diceInput = number;
		animator.enabled = false;
		diceImage.sprite = numbers[diceInput - 1];
	}

	private void PlaySound() {
		AudioManager.Instance.PlayTimerSound();
	}

	public void ShowWaitUI() {
		waitUI.SetActive(true);
    }
	
	public void Activate() {
		if(PlayersManager.isMultiplayer) {
			arrow.SetActive(owner.playerID == MultiplayerController.Instance.GetMyParticipantId());
		}
		// The timer warning sound starts 7 s into the turn unless a roll or timeout cancels it
		// first. A CPU seat rolls by itself after 1 s.
		Invoke("PlaySound", 7f);
		isMyTurn = true;
		timer = 0.0f;
		timerImage.gameObject.SetActive(true);
		waitUI.SetActive(false);
		if(owner.isCPU) {
			Invoke("RollDice", 1f);
        }
	}
	
	public void DeActivate() {
		arrow.SetActive(false);
		isMyTurn = false;
		timer = 0.0f;
		timerImage.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Awake () {
		animator.enabled = false;
		timerImage.gameObject.SetActive(false);
		playerName.text = string.Empty;
		arrow.SetActive(false);
		boatUI.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(!isMyTurn) {
			return;
		}
		
		// The timer counts up to maxTime while the radial image drains. At 15 s of 30 the fill is
		// 1 - 0.5 = 0.5. Once maxTime is reached, TimedOut runs, and it keeps running each frame
		// for as long as isMyTurn stays true.
		if(timer < maxTime) {
			timer += Time.deltaTime;
		}
		else
		{
			timer = maxTime;
			TimedOut();
        }
		timerImage.fillAmount = 1 - (timer/maxTime);
	}

	public void Reset() {
		lastInput = diceInput;
		diceInput = 0;
	}

	private void TimedOut() {
		lastInput = 0;
		diceInput = 0;
		CancelInvoke ("PlaySound");
		AudioManager.Instance.StopTimerSound();
		// On timeout the seat is switched to CPU control and plays its turn automatically. Offline
		// this always happens; in multiplayer only the device whose participant is the current
		// player does it, so the turn is not played twice.
		if(!PlayersManager.isMultiplayer || (PlayersManager.isMultiplayer && PlayersManager.defaultManager.currentPlayer.playerID == MultiplayerController.Instance.GetMyParticipantId())) {
			PlayersManager.defaultManager.currentPlayer.isCPU = true;
			PlayersManager.defaultManager.currentPlayer.PlayTurn();
			boatUI.SetActive(true);
		}
	}
	
	public void ForceRoll() {
		// Plays the roll effects and ends the turn without picking a number or scheduling SR, so
		// the result has to come from a separate StopRolling call.
		CancelInvoke ("PlaySound");
		AudioManager.Instance.StopTimerSound();
		AudioManager.Instance.PlayDiceRollSound();
		animator.enabled = true;
		DeActivate();
    }
	
	public void RollDice() {
		// DeActivate clears isMyTurn, so a second tap during the same roll is ignored.
		if(!disabled && isMyTurn) {
			CancelInvoke ("PlaySound");
			AudioManager.Instance.StopTimerSound();
			AudioManager.Instance.PlayDiceRollSound();
			animator.enabled = true;
			DeActivate();
			if(PlayersManager.isMultiplayer && owner.playerID == MultiplayerController.Instance.GetMyParticipantId()) {
				MultiplayerController.Instance.SendRoll();
			}
			Invoke("SR", 0.8f);
        }
	}

	private void SR() {
		StopRolling(-1);
	}
	
	public void ClearHistory() {
		if(_history != null) {
			_history.Clear();
        }
    }

	public bool hasTwoSixes() {
		// True only when the history holds exactly two entries and both are 6.
		if(_history != null && _history.Count == 2) {
			if(_history[0] == 6 && _history[1] == 6) {
				return true;
			}
        }
		return false;
    }
	
	public void StopRolling(int number = -1) {
		// -1 means roll locally. Any other value must be a valid face and is used as given.
		if(number != -1 && (number < 1 || number > this.numbers.Length)) {
			return;
		}
		AudioManager.Instance.StopDiceRollSound();
		animator.enabled = false;
		if(number == -1) {		
			// Six appears twice in seven slots, giving it a 2/7 chance against 1/7 for each other
			// face. While the history holds exactly two sixes, a 6 is re-drawn until another face
			// comes up.
			int[] numbers = new int[7]{1,2,3,4,5,6,6};
			diceInput = numbers[Random.Range(0, numbers.Length)];
			while(hasTwoSixes() && diceInput == 6) {
				diceInput = numbers[Random.Range(0, numbers.Length)];
            }
			if(_history == null) {
				_history = new List<int>();
			}
			_history.Add(diceInput);
		}
		else
		{
			diceInput = number;
        }
		diceImage.sprite = numbers[diceInput - 1];
		
		int canPlay = PlayersManager.defaultManager.currentPlayer.CanTakeTurn(diceInput);
		// Only a locally rolled number from this device's own seat is broadcast, so numbers
		// received from peers are not sent back.
		if(PlayersManager.isMultiplayer && number == -1 && owner.playerID == MultiplayerController.Instance.GetMyParticipantId()) {
			MultiplayerController.Instance.SendDiceNumber((short) diceInput);
		}
		if (canPlay > 0) {//have to play pawns
			List<Pawn> availablePawns = new List<Pawn>();
			List<Pawn> lockedPawns = new List<Pawn>();
			// Collects the owner's pawns that have won and those still locked. They are used only
			// for the offline shortcut below.
			foreach (Pawn p in owner.pawns) {
				if(p.hasWon()) {
					availablePawns.Add(p);
                }
            }

			foreach (Pawn p in owner.pawns) {
				if(p.isLocked) {
					lockedPawns.Add(p);
                }
            }
			// The move starts automatically when only one move is possible, when the current
			// player is CPU, or offline on a 6 when every pawn is either locked or won and at
			// least one is locked. Otherwise the player picks a pawn.
			if(canPlay == 1 || PlayersManager.defaultManager.currentPlayer.isCPU || (!PlayersManager.isMultiplayer && (diceInput == 6) && lockedPawns.Count + availablePawns.Count == 4 && lockedPawns.Count > 0)) {
				PlayersManager.defaultManager.currentPlayer.StartCoroutine(PlayersManager.defaultManager.currentPlayer.TakeTurn(diceInput));
			}
		} else {//next turn
			// With no playable move, offline play advances the turn with NextTurn(false). In
			// multiplayer only the device that rolled locally advances it with NextTurn(true). A
			// number received from a peer does not advance the turn.
			if(PlayersManager.isMultiplayer && number == -1) {
				PlayersManager.defaultManager.StartCoroutine(PlayersManager.defaultManager.NextTurn(true));
			}
			else if(!PlayersManager.isMultiplayer) {
				PlayersManager.defaultManager.StartCoroutine(PlayersManager.defaultManager.NextTurn(false));
            }
		}
		
	}
}
