using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, from the home scene, and plays the player's part.</summary>
static class Game
{
    public static void Start(int seed = 1)
    {
        Host.Reset();
        UnityEngine.Random.InitState(seed);
        PlayersManager.isMultiplayer = false;
        PlayersManager.vsComputer = true;
        PlayersManager.numberOfPlayers = 2;
        PlayersManager.prize = 100;
        SelectColor.color = PawnColor.RED;
        MultiplayerController._instance = null;
        Scenes.Register();
        SceneManager.LoadScene("home");
        Host.Step();
    }

    public static void Click(params string[] paths)
    {
        foreach (string path in paths)
        {
            Assert.True(Host.Tap(GameObject.Find(path)), path);
            Host.Step();
        }
    }

    public static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public static Player Seat(string name)
    {
        return PlayersManager.defaultManager.allPlayers.First(p => p.name == name);
    }

    /// <summary>An offline game against the computer at the smallest stake, up to the board.</summary>
    public static PlayersManager VsComputer(string color = "RED", int seed = 1)
    {
        Start(seed);
        Click("Menu/Local", "LocalGames/Computer", "Colors/" + color, "Stake/OK");
        Host.Run(7);
        return PlayersManager.defaultManager;
    }

    /// <summary>A local game without the computer for the named players, up to the board.</summary>
    public static PlayersManager Local(params string[] names)
    {
        Start();
        Click("Menu/Local", new[] { "", "", "LocalGames/TwoPlayers", "LocalGames/ThreePlayers", "LocalGames/FourPlayers" }[names.Length]);
        for (int i = 0; i < names.Length; i++)
        {
            GameObject.Find("Names/Name" + (i + 1)).GetComponent<InputField>().text = names[i];
        }
        Click("Names/Start");
        Host.Run(7);
        return PlayersManager.defaultManager;
    }

    /// <summary>An online game at the smallest stake whose remote participants p2.. have introduced themselves.</summary>
    public static PlayersManager Online(int seats, int seed = 1)
    {
        Start(seed);
        Click("Menu/Online", seats == 2 ? "Online/TwoPlayers" : "Online/FourPlayers", "Stake/OK");
        Host.Run(4);
        for (int i = 2; i <= seats; i++)
        {
            Peer("p" + i, 'I', "user" + i);
        }
        Host.Run(5);
        return PlayersManager.defaultManager;
    }

    /// <summary>A remote participant's packet: a type letter with a number or a text, or the letter alone.</summary>
    public static void Peer(string id, char type, object value = null)
    {
        byte[] body = value is string text ? text.Select(c => (byte)c).ToArray()
            : value is int number ? BitConverter.GetBytes((short)number) : new byte[0];
        PlayGamesPlatform.Instance.RealTime.Deliver(id, new[] { (byte)type }.Concat(body).ToArray());
        Host.Step();
    }

    public static string[] Sent()
    {
        return PlayGamesPlatform.Instance.RealTime.sent.Select(GooglePlayGames.BasicApi.Multiplayer.RealTimeClient.Describe).ToArray();
    }

    /// <summary>Puts the piece where it stands after that many jumps out of its yard, along the board's own path.</summary>
    public static void Place(Pawn pawn, int steps)
    {
        LudoBoard board = UnityEngine.Object.FindObjectOfType<LudoBoard>();
        pawn.Reset();
        pawn.isLocked = false;
        for (pawn.travelledSteps = 1; pawn.travelledSteps < steps; pawn.travelledSteps++)
        {
            pawn.currentTarget = board.GetNextTarget(pawn);
        }
        pawn.worldPosition = pawn.currentTarget.worldPosition;
        pawn.transform.position = pawn.currentTarget.position;
    }
}
