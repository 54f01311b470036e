// Stand-in for Google Play Games: sign-in and real-time rooms in one process, not a game server.
// Sign-in succeeds at once with a fixed local user unless a caller set signInRefused. A quick
// game seats the local participant and fixed remote ones; what is sent is printed, and the
// remote participants act only when a caller (the example's peer command, a test) makes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public LocalUser localUser { get; } = new LocalUser();

        public RealTimeClient RealTime { get; } = new RealTimeClient();

        ILocalUser ISocialPlatform.localUser
        {
            get { return localUser; }
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public void SignOut()
        {
            localUser.authenticated = false;
        }

        /// <summary>A profile per id, named by the id, with a blank picture.</summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Select(id => (IUserProfile)new UserProfile(id, id)).ToArray());
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        internal static void Reset()
        {
            instance = null;
        }
    }

    public class UserProfile : IUserProfile
    {
        public UserProfile(string id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }

        public string id { get; }
        public string userName { get; }
        public Texture2D image { get; } = new Texture2D(96, 96) { name = "blank" };
    }

    public class LocalUser : ILocalUser
    {
        public const string Id = "local-user";
        public const string Name = "Local Player";
        public bool signInRefused;

        public bool authenticated { get; internal set; }
        public string id { get; private set; }
        public string userName { get; private set; }
        public Texture2D image { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !signInRefused;
            if (authenticated)
            {
                id = Id;
                userName = Name;
                image = new Texture2D(96, 96) { name = "blank" };
            }
            Host.Print("Sign-in " + (authenticated ? "succeeded: " + Name : "refused"));
            callback(authenticated);
        }
    }

    /// <summary>Holds no scores.</summary>
    public class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public IScore localUserScore { get; }

        public void SetUserFilter(string[] userIDs)
        {
        }

        public void LoadScores(Action<bool> callback)
        {
            callback(false);
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    // Nothing here is called; the type makes the namespace exist for the scripts' using.
    internal static class OurUtilsNamespace
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Player
    {
        public Texture2D image { get; private set; }

        public IEnumerator LoadImage()
        {
            yield return null;
            image = new Texture2D(96, 96) { name = "blank" };
        }
    }

    public class Participant
    {
        public Participant(string participantId)
        {
            ParticipantId = participantId;
        }

        public string ParticipantId { get; }
        public Player Player { get; } = new Player();
    }

    public class RealTimeClient
    {
        public const string SelfId = "p1";
        public readonly List<byte[]> sent = new List<byte[]>();
        RealTimeMultiplayerListener listener;
        List<Participant> connected;

        /// <summary>A room with the local participant "p1" and remote ones "p2" on; it connects at once.</summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            this.listener = listener;
            connected = new List<Participant>();
            for (int i = 1; i <= maxOpponents + 1; i++)
            {
                connected.Add(new Participant("p" + i));
            }
            Host.Print("Room joined (variation " + variant + ") with " + string.Join(", ", connected.Select(p => p.ParticipantId)));
            listener.OnRoomConnected(true);
        }

        public Participant GetSelf()
        {
            return connected?.FirstOrDefault(p => p.ParticipantId == SelfId);
        }

        public List<Participant> GetConnectedParticipants()
        {
            return connected == null ? new List<Participant>() : connected.OrderBy(p => p.ParticipantId, StringComparer.Ordinal).ToList();
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (connected == null)
            {
                return;
            }
            sent.Add(data);
            Host.Print("Room message sent: " + Describe(data));
        }

        public void LeaveRoom()
        {
            if (connected == null)
            {
                return;
            }
            connected = null;
            Host.Print("Room left");
            listener.OnLeftRoom();
        }

        /// <summary>A remote participant's message reaches the room's listener.</summary>
        public void Deliver(string senderId, byte[] data)
        {
            listener?.OnRealTimeMessageReceived(true, senderId, data);
        }

        /// <summary>A remote participant leaves: it is no longer connected and the listener is told.</summary>
        public void Leave(string participantId)
        {
            Participant participant = Drop(participantId);
            if (participant != null)
            {
                listener.OnPeersDisconnected(new[] { participantId });
                listener.OnParticipantLeft(participant);
            }
        }

        /// <summary>A remote participant drops out of the connected list with no word to the listener.</summary>
        public Participant Drop(string participantId)
        {
            Participant participant = connected?.FirstOrDefault(p => p.ParticipantId == participantId);
            connected?.Remove(participant);
            return participant;
        }

        /// <summary>The packet as a type letter and, where it has one, its number or text.</summary>
        public static string Describe(byte[] data)
        {
            if (data.Length == 0)
            {
                return string.Empty;
            }
            char type = (char)data[0];
            if (type == 'I')
            {
                return "I " + new string(data.Skip(1).Select(b => (char)b).ToArray());
            }
            return data.Length >= 3 ? type + " " + BitConverter.ToInt16(data, 1) : type.ToString();
        }
    }
}
