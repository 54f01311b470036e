/*
 * Wraps Google Play Games real-time multiplayer as a lazily created singleton. It handles sign-in,
 * quick-match rooms and a small message protocol. Every message starts with a one-byte tag. 'D'
 * (dice number), 'P' (pawn number) and 'M' (chat index) add a two-byte short written by
 * BitConverter. 'R' (roll) and 'N' (next turn) carry only the tag. 'I' carries the sender's user
 * id one byte per character. Incoming messages are routed to updateListener, and lobby status to
 * lobbyListener. Both must be assigned elsewhere, and the send methods that check updateListener
 * do nothing without it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MultiplayerController : RealTimeMultiplayerListener  {
	public static int gameVariation = 0;
	public MPLobbyListener lobbyListener;
	public MPUpdateListener updateListener;

	public static MultiplayerController _instance;
	
	private MultiplayerController() {
		// The constructor spawns the LobbyListener prefab from Resources and activates the Play
		// Games platform. It runs once, on the first Instance access.
		UnityEngine.Object.Instantiate<GameObject>(UnityEngine.Resources.Load<GameObject>("LobbyListener"));
		HideMPStatus();
		PlayGamesPlatform.Activate();
	}
	
	public static MultiplayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MultiplayerController();
            }
  
            return _instance;
        }
    }

	public string myParticipantID = string.Empty;
	
	public void SendDiceNumber(short number) {
		if(updateListener != null) {
			List<byte> bytes = new List<byte>();
			// Layout: tag 'D', then the short's two bytes in the machine's byte order. The
			// receiver reads them with BitConverter.ToInt16 at offset 1.
			bytes.Add((byte) 'D');
			
			bytes.AddRange(BitConverter.GetBytes(number));
			byte[] buffer = bytes.ToArray();
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, buffer);
		}
    }	
	
	public void SendPawnNumber(short number) {
		if(updateListener != null) {
			List<byte> bytes = new List<byte>();
			bytes.Add((byte) 'P');
			
			bytes.AddRange(BitConverter.GetBytes(number));
			byte[] buffer = bytes.ToArray();
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, buffer);
        }
    }
	
	public void SendRoll() {
		if(updateListener != null) {
			List<byte> bytes = new List<byte>();
			bytes.Add((byte) 'R');
			byte[] buffer = bytes.ToArray();
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, buffer);
        }
    }
	
	public void SendNextTurn() {
		if(updateListener != null) {
			List<byte> bytes = new List<byte>();
			bytes.Add((byte) 'N');
			
			byte[] buffer = bytes.ToArray();
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, buffer);
		}
    }	

	public void SignInAndStartMPGame() {
		if (!PlayGamesPlatform.Instance.localUser.authenticated) {
			// After a successful sign-in, profile info is loaded and matchmaking starts. On
			// failure, CreateRoom's timeOut is set to 0.
			PlayGamesPlatform.Instance.localUser.Authenticate((bool success) => {
				if (success) {
					LoadInfo();
					StartMatchMaking();
				} else {
					UnityEngine.Object.FindObjectOfType<CreateRoom>().timeOut = 0;
				}
			});
		} else {
			LoadInfo();
			StartMatchMaking();
        }
	}

	private void LoadInfo() {
		ProfilePhoto photo = UnityEngine.Object.FindObjectOfType<ProfilePhoto>();
		if(photo != null) {
			photo.StartCoroutine(photo.LoadInfo());
        }
    }

	public void TrySilentSignIn() {
		if (!PlayGamesPlatform.Instance.localUser.authenticated) {
			PlayGamesPlatform.Instance.localUser.Authenticate((bool success) => {
				if (success) {
					LoadInfo();
				}
			});
		} else {
			LoadInfo();
        }
	}
	
	public void SignOut() {
		PlayGamesPlatform.Instance.SignOut();
	}
	
	
	public bool IsAuthenticated() {
		return PlayGamesPlatform.Instance.localUser.authenticated;
	}
	private int minimumOpponents = 2;
	private int maximumOpponents = 2;	
	private void StartMatchMaking() {
		// Opponents are the player count minus one, used as both minimum and maximum. Four players
		// ask for exactly 3 opponents. _instance is passed as the room listener.
		minimumOpponents = PlayersManager.numberOfPlayers - 1;
    	maximumOpponents = PlayersManager.numberOfPlayers - 1;	
		PlayGamesPlatform.Instance.RealTime.CreateQuickGame((uint)minimumOpponents, (uint)maximumOpponents, (uint)gameVariation, MultiplayerController._instance);
	}

	public void LeaveGame() {
		HideMPStatus();
		if(PlayGamesPlatform.Instance != null && PlayGamesPlatform.Instance.RealTime != null) {
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }
	}
	
	#region RealTimeMultiplayerListener implementation	
	public void OnRoomSetupProgress(float percent) {
	}
	
	public void SendMyUserID() {
		List<byte> bytes = new List<byte>();
		bytes.Add((byte) 'I');
		
		// Each character of the user id is cast to a single byte. The receiver rebuilds the id by
		// casting each byte back to a char.
		char[] roomID = Social.localUser.id.ToCharArray();
		for(int i = 0;i < roomID.Length;i++) {
			bytes.Add((byte) roomID[i]);
		}
		
		byte[] buffer = bytes.ToArray();
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, buffer);
	}

	public void SendChatMessage(short messageIndex) {
		List<byte> bytes = new List<byte>();
		bytes.Add((byte) 'M');
		
		bytes.AddRange(BitConverter.GetBytes(messageIndex));
		byte[] buffer = bytes.ToArray();
		// Chat is sent unreliably and echoed to the local listener under this player's own
		// participant id, so the sender sees their bubble too.
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, buffer);
		if(updateListener != null) {
			updateListener.MessageReceived(myParticipantID, messageIndex);
        }
	}
	
	public void OnRoomConnected(bool success) {
		if(success) {
			// The room is kept only if CreateRoom's timeOut is still above 0. On success the user
			// id is sent and the participant id stored; otherwise the room is left.
			if(UnityEngine.Object.FindObjectOfType<CreateRoom>().timeOut > 0) {
				UnityEngine.Object.FindObjectOfType<UserPhoto>().SendUserID();
				myParticipantID = GetMyParticipantId();
            }
			else {
				LeaveGame();
            }
		}
		else {
			UnityEngine.Object.FindObjectOfType<CreateRoom>().timeOut = 0;
        }
	}

	public void OnPeersConnected(string[] participantIds) {
		foreach (string participantID in participantIds) {
		}
	}

	public void OnParticipantLeft(Participant participant){
		if(updateListener != null) {
			updateListener.PlayerLeftRoom(participant.ParticipantId);
        }
	}

	public void OnPeersDisconnected(string[] participantIds){
		foreach (string participantID in participantIds) {
			if(updateListener != null) {
				updateListener.PlayerLeftRoom(participantID);
	        }
		}
	}
	
	public List<IUserProfile> uprofiles;
	
	private void loaded(IUserProfile[] profiles)
    {
		// Callback for Social.LoadUsers. Loaded profiles are appended to uprofiles, which
		// GetProfile searches.
		if(uprofiles == null) 
			uprofiles = new List<IUserProfile>();
		uprofiles.AddRange(profiles);
    }
	
	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) {
		if(data == null || data.Length < 1) {
			return;
		}
		char messageType = (char)data[0];
		// 'D', 'M' and 'P' messages need at least 3 bytes: the tag plus a short. Shorter ones are
		// dropped.
		if((messageType == 'D' || messageType == 'M' || messageType == 'P') && data.Length < 1 + sizeof(short)) {
			return;
		}
		if(messageType == 'D') {
			short number = BitConverter.ToInt16(data, 1);
			if(updateListener != null) {
				updateListener.NumberReceived(senderId, number);
            }
		}
		else if(messageType == 'I') {
			// Rebuilds the peer's user id and requests its profile. It then gives the id and the
			// sender's participant id to the first OpponentPhoto slot whose userID is still empty,
			// which then polls for that profile.
			string otherUserID = string.Empty;
			for (int i = 1; i < data.Length; i++) {
				otherUserID += (char)data[i];
			}
			List<string> uids = new List<string>();
			uids.Add(otherUserID);
			Social.LoadUsers(uids.ToArray(), loaded);
			OpponentPhoto[] photos = UnityEngine.Object.FindObjectsOfType<OpponentPhoto>();
			foreach(OpponentPhoto p in photos) {
				if(p.userID == string.Empty) {
					p.SetUserID(otherUserID, senderId);
					break;
                }
            }
        }
		else if(messageType == 'M') {
			short number = BitConverter.ToInt16(data, 1);
			if(updateListener != null) {
				updateListener.MessageReceived(senderId, number);
            }
		}
		else if(messageType == 'N') {
			if(updateListener != null) {
				updateListener.NextTurn();
            }
		}
		else if(messageType == 'R') {
			if(updateListener != null) {
				updateListener.RollReceived(senderId);
			}
		}
		else if(messageType == 'P') {
			short number = BitConverter.ToInt16(data, 1);
			if(updateListener != null) {
				updateListener.PawnNumberReceived(senderId, number);
            }
		}
	}
	
	public Participant GetSelf() {
		return PlayGamesPlatform.Instance.RealTime.GetSelf();
	}
	
	public IUserProfile GetProfile (string userID) {
		if(uprofiles == null) {
			// Returns null until at least one profile batch has loaded or when no profile has that
			// id, using a linear search.
			return null;
        }
		foreach(IUserProfile profile in uprofiles) {
			if(profile.id == userID) {
				return profile;
			}
		}
		return null;
	}
	
	public void OnLeftRoom() {
        if(updateListener != null) {
			updateListener.LeftRoomConfirmed(myParticipantID);
		}
    }

	public void OnLeftRoom(int c, string id) {
		if(updateListener != null) {
			updateListener.LeftRoomConfirmed(myParticipantID);
		}
	}
	
	public List<Participant> GetAllPlayers () {
		return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
	}
	
	public Texture2D GetMyProfilePhoto () {
		Texture2D _myProfilePicture = null;
		if(IsAuthenticated()) {		
			_myProfilePicture = Social.localUser.image;
		}
		return _myProfilePicture;
	}
	
	public string GetMyParticipantId () {
		// If there is no real-time client or self participant, the listener is told the room was
		// left and an empty string is returned. Comparisons against a seat's playerID then fail.
		if(PlayGamesPlatform.Instance.RealTime == null || PlayGamesPlatform.Instance.RealTime.GetSelf() == null) {
			if(updateListener != null) {
				updateListener.LeftRoomConfirmed(myParticipantID);
			}
			return string.Empty;
        }
		return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
	}
	
	public void ShowMPStatus(string message){
		if (lobbyListener != null) {
			lobbyListener.SetLobbyStatusMessage(message);
		}
	}
	
	public void HideMPStatus() {
		if (lobbyListener != null) {
			lobbyListener.HideLobby();
		}
	}
	#endregion
}
