/*
 * Drives online games through the Game and Host helpers and the PlayGamesPlatform real-time
 * object, which records sent packets and accepts Deliver, Leave and Drop calls. A test sets up a
 * room, feeds peer packets or departures, advances time with Host.Run, then checks the sent
 * packets, seat state and on-screen text. Sent packets are read back as strings such as "D 6", and
 * Game.Peer injects them in the same letter-and-value form. Each test starts its own game.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Online games: the waiting room, the packets between the devices, chat, the lobby dialog and departures.</summary>
public class OnlineTests
{
    [Fact]
    public void WaitingRoomSeatsEveryParticipantTheSameWayAndShowsThem()
    {
        // With two seats the local user is p1 on red with a live dice, and the remote user is p2
        // on yellow with a disabled dice.
        PlayersManager manager = Game.Online(2);
        // The first packet announces the local user, which is why later checks skip one entry.
        Assert.Contains("I local-user", Game.Sent());
        Assert.Equal(new[] { "p1", "p2" }, manager.activePlayers.Select(p => p.playerID));
        Assert.False(manager.activePlayers[0].myDice.disabled);
        Assert.True(manager.activePlayers[1].myDice.disabled);
        Assert.Equal("Local Player", Game.Text("Board/RedPanel/Dice/Name"));
        Assert.Equal("user2", Game.Text("Board/YellowPanel/Dice/Name"));
        Assert.NotNull(manager.activePlayers[1].myDice.playerPhoto.texture);
        Assert.NotNull(MultiplayerController.Instance.GetSelf().Player.image);
        Assert.Same(manager.activePlayers[0], manager.me);
        Assert.Equal(900, CoinsBank.GetCoins());
    }

    [Fact]
    public void WaitingRoomTimesOutLeavesTheRoomAndOffersTheComputer()
    {
        Game.Start();
        Game.Click("Menu/Online", "Online/FourPlayers", "Stake/AllIn");
        // After thirty-four seconds with nobody joining, the waiting room gives up, the room has
        // been left and there is no self participant.
        Host.Run(34);
        Assert.True(Game.Shown("WaitingRoom/TimeOut"));
        Assert.Contains("Room left", Host.log);
        Assert.Null(MultiplayerController.Instance.GetSelf());
        // Choosing the computer turns this into an offline game with a CPU seat, a 2000 prize and
        // the all-in stake leaving a balance of 0.
        Game.Click("WaitingRoom/TimeOut/Computer");
        Host.Run(7);
        Assert.False(PlayersManager.isMultiplayer);
        Assert.True(PlayersManager.defaultManager.activePlayers[1].isCPU);
        Assert.Equal(2000, PlayersManager.prize);
        Assert.Equal(0, CoinsBank.GetCoins());
    }

    [Fact]
    public void RollsNumbersAndPiecesTravelBothWays()
    {
        PlayersManager manager = Game.Online(2);
        Player red = manager.activePlayers[0], yellow = manager.activePlayers[1];
        Game.Click("Board/RedPanel/Dice/Face");
        // A local roll sends three packets in order: R, then D with the rolled value, then N,
        // after which yellow is current.
        Host.Run(1.5f);
        Assert.Equal(new[] { "R", "D " + red.myDice.diceInput, "N" }, Game.Sent().Skip(1));
        Assert.Same(yellow, manager.currentPlayer);
        // Yellow's dice belongs to the remote seat, so clicking it sends nothing and the count
        // stays at four.
        Game.Click("Board/YellowPanel/Dice/Face");
        Assert.Equal(4, Game.Sent().Length);

        // Remote packets drive yellow. A 6 highlights pawn 1, P 1 moves it to step 1 and the six
        // keeps the turn with yellow. The next D 2 takes it to step 3.
        Game.Peer("p2", 'R');
        Game.Peer("p2", 'D', 6);
        Assert.True(Game.Shown("Board/Yellow/Pawn1/Highlight"));
        Game.Peer("p2", 'P', 1);
        Host.Run(3);
        Assert.Equal(1, yellow.pawns[1].travelledSteps);
        Assert.Same(yellow, manager.currentPlayer);
        Game.Peer("p2", 'R');
        Game.Peer("p2", 'D', 2);
        Host.Run(3);
        Assert.Equal(3, yellow.pawns[1].travelledSteps);
        Assert.Same(yellow, manager.currentPlayer);
        // Only N hands the turn back to red, and replaying remote packets sends nothing, so the
        // sent count is still four.
        Game.Peer("p2", 'N');
        Host.Run(0.5f);
        Assert.Same(red, manager.currentPlayer);
        Assert.Equal(4, Game.Sent().Length);
    }

    [Fact]
    public void PacketsCarryATypeLetterAndAShortAndShortPacketsAreIgnored()
    {
        PlayersManager manager = Game.Online(2);
        var sent = PlayGamesPlatform.Instance.RealTime.sent;
        // The value goes after the letter as a little-endian short: 5 becomes 5, 0, and 258
        // becomes 2, 1 because 258 = 2 + 1 × 256.
        MultiplayerController.Instance.SendDiceNumber(5);
        MultiplayerController.Instance.SendPawnNumber(258);
        Assert.Equal(new byte[] { (byte)'D', 5, 0 }, sent[sent.Count - 2]);
        Assert.Equal(new byte[] { (byte)'P', 2, 1 }, sent[sent.Count - 1]);

        // A two-byte packet, an empty one and one with an unknown letter each leave the dice at 0
        // and log no exception.
        PlayGamesPlatform.Instance.RealTime.Deliver("p2", new byte[] { (byte)'D', 5 });
        PlayGamesPlatform.Instance.RealTime.Deliver("p2", new byte[0]);
        PlayGamesPlatform.Instance.RealTime.Deliver("p2", new byte[] { (byte)'X', 1, 0 });
        Assert.Equal(0, manager.currentPlayer.myDice.diceInput);
        Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ChatShowsTheSendersBubbleOnEveryDeviceForFiveSeconds()
    {
        Game.Online(2);
        // Picking text 19 sends M 19, closes the chat panel and puts the text in the sender's
        // bubble.
        Game.Click("Board/RedPanel/Dice/Message", "Board/Chat/ShowTexts", "Board/Chat/Texts/19");
        Assert.Equal("M 19", Game.Sent().Last());
        Assert.False(Game.Shown("Board/Chat"));
        Assert.Equal("Good luck!", Game.Text("Board/RedPanel/Bubble/Text"));
        Game.Peer("p2", 'M', 1);
        Assert.True(Game.Shown("Board/YellowPanel/Bubble/Smiley1"));
        // A following message with index 25 leaves Smiley1 showing.
        Game.Peer("p2", 'M', 25);
        Assert.True(Game.Shown("Board/YellowPanel/Bubble/Smiley1"));
        // Bubbles hide after five seconds on both the local and the remote panel.
        Host.Run(5.1f);
        Assert.False(Game.Shown("Board/RedPanel/Bubble"));
        Assert.False(Game.Shown("Board/YellowPanel/Bubble"));
    }

    [Fact]
    public void LobbyDialogKeepsTwentyLinesAndCancelLeavesTheRoom()
    {
        PlayersManager manager = Game.Online(2);
        // Twenty-one status lines are pushed, and the dialog then reads only a newline followed by
        // the last line.
        for (int i = 1; i <= 21; i++)
        {
            MultiplayerController.Instance.ShowMPStatus("line " + i);
        }
        Assert.Equal("\nline 21", Game.Text("LobbyListener/Dialog/Status"));
        // Cancelling closes the dialog, leaves the room and ends the game on the game-over board.
        Game.Click("LobbyListener/Dialog/Cancel");
        Assert.False(Game.Shown("LobbyListener/Dialog"));
        Assert.Contains("Room left", Host.log);
        Assert.True(manager.isGameOver);
        Assert.True(Game.Shown("Board/GameOver"));
    }

    [Fact]
    public void DeparturesMarkSeatsLeftAndTheLastOneStandingWinsThePot()
    {
        PlayersManager manager = Game.Online(4);
        // When Blue (p3) leaves, its panel shows LEFT, the turn stays with seat 0 and the game
        // goes on.
        PlayGamesPlatform.Instance.RealTime.Leave("p3");
        Host.Run(0.5f);
        Assert.Equal(0, manager.currentPlayerIndex);
        Assert.True(Game.Seat("Blue").hasLeft);
        Assert.Equal("LEFT", Game.Text("Board/BluePanel/Dice/Lock/Label"));
        Assert.False(manager.isGameOver);
        Assert.Equal(3, manager.me.winPosition);

        // A dropped connection marks Green (p4) as left within the 3.1 s run, and the game still
        // goes on.
        PlayGamesPlatform.Instance.RealTime.Drop("p4");
        Host.Run(3.1f);
        Assert.True(Game.Seat("Green").hasLeft);
        Assert.False(manager.isGameOver);

        // The departure of p2 ends the game. The local player ranks first, and the seats that left
        // follow in reverse order of leaving: user2, then user4, then user3.
        PlayGamesPlatform.Instance.RealTime.Leave("p2");
        Assert.True(manager.isGameOver);
        Assert.Equal(new[] { "Local Player", "user2", "user4", "user3" }, Enumerable.Range(1, 4).Select(i => Game.Text("Board/GameOver/Ranking/Place" + i + "/Name")));
        Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
    }
}
