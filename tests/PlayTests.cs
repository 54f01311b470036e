/*
 * Runs the play scene offline through the Game and Host helpers, advancing simulated time with
 * Host.Run. Each test checks seats, coins, ad counts, the time scale and which objects are shown.
 * Game.VsComputer puts the local player on the first seat against a computer seat, and each test
 * begins a fresh game.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The play scene's jobs offline: the waiting room, a whole game, the turn timer and the pause menu.</summary>
public class PlayTests
{
    [Fact]
    public void OfflineWaitingRoomShowsTheComputerThePotThenTheBoard()
    {
        Game.Start();
        // Green against the computer, with Plus clicked before OK, gives the 500 pot shown. Coins
        // stay at 1000 while the waiting room is up.
        Game.Click("Menu/Local", "LocalGames/Computer", "Colors/GREEN", "Plus", "Stake/OK");
        Host.Run(4.5f);
        Assert.Equal("Computer", Game.Text("WaitingRoom/Opponent1/Name"));
        Assert.False(Game.Shown("WaitingRoom/Opponent2"));
        Assert.Equal("500", Game.Text("WaitingRoom/CoinsBox/Label"));
        Assert.False(Game.Shown("Board"));
        Assert.Equal(1000, CoinsBank.GetCoins());
        // Two seconds later the board opens with Green for the player and Blue for the computer,
        // and 250 has been taken from the balance.
        Host.Run(2);
        PlayersManager manager = PlayersManager.defaultManager;
        Assert.True(Game.Shown("Board"));
        Assert.Equal(new[] { "Green", "Blue" }, System.Array.ConvertAll(manager.activePlayers, p => p.name));
        Assert.False(manager.activePlayers[0].isCPU);
        Assert.True(manager.activePlayers[1].isCPU);
        Assert.Same(manager.activePlayers[0], manager.me);
        Assert.Equal("Computer", Game.Text("Board/BluePanel/Dice/Name"));
        Assert.Equal(750, CoinsBank.GetCoins());
        // The waiting room stays over the board a little longer before it hides.
        Host.Run(2.1f);
        Assert.False(Game.Shown("WaitingRoom"));
    }

    [Fact]
    public void AGameAgainstTheComputerPlaysToTheEndAndPaysTheWinner()
    {
        PlayersManager manager = Game.VsComputer();
        // 1500 simulated seconds is enough for one side to finish, and the winner has all four
        // pawns at step 57.
        Host.Run(1500);
        Assert.True(manager.isGameOver);
        Assert.True(Game.Shown("Board/GameOver/Result"));
        Player winner = manager.activePlayers[0].winPosition == 1 ? manager.activePlayers[0] : manager.activePlayers[1];
        Assert.Equal(4, winner.pawnsFinished);
        Assert.All(winner.pawns, p => Assert.Equal(57, p.travelledSteps));
        bool won = winner == manager.me;
        Assert.Equal(won, Game.Shown("Board/GameOver/Result/Win"));
        // A win leaves 1100 and a loss 900, and the ad count stands at 2.
        Assert.Equal(won ? 1100 : 900, CoinsBank.GetCoins());
        Assert.Equal(2, Advertisement.shownCount);
    }

    [Fact]
    public void LocalGameForFourEndsWithARankingOfThreeWinnersAndTheLast()
    {
        PlayersManager manager = Game.Local("Ann", "Bob", "Cid", "Dee");
        // With four human seats the game runs until three have finished. The ranking lists them in
        // finish order, with the remaining player fourth.
        Host.Run(3000);
        Assert.True(Game.Shown("Board/GameOver/Ranking"));
        Assert.Equal(3, manager.winners.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(manager.winners[i].myDice.playerName.text, Game.Text("Board/GameOver/Ranking/Place" + (i + 1) + "/Name"));
            Assert.Equal(i + 1, manager.winners[i].winPosition);
        }
        Player last = System.Array.Find(manager.activePlayers, p => !manager.winners.Contains(p));
        Assert.Equal(last.myDice.playerName.text, Game.Text("Board/GameOver/Ranking/Place4/Name"));
    }

    [Fact]
    public void TurnTimerHandsTheSeatToTheComputerUntilThePlayerTakesItBack()
    {
        PlayersManager manager = Game.VsComputer();
        Player red = manager.activePlayers[0];
        // The turn timer hands an idle seat to the computer somewhere between 29 and 30.5 seconds.
        // Clicking the Bot badge takes it back and hides the badge.
        Host.Run(29);
        Assert.False(red.isCPU);
        Host.Run(1.5f);
        Assert.True(red.isCPU);
        Assert.True(Game.Shown("Board/RedPanel/Dice/Bot"));
        Game.Click("Board/RedPanel/Dice/Bot");
        Assert.False(red.isCPU);
        Assert.False(Game.Shown("Board/RedPanel/Dice/Bot"));
    }

    [Fact]
    public void PauseFreezesAnOfflineGameWithAnAdAndResumes()
    {
        PlayersManager manager = Game.VsComputer();
        Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
        // Pausing sets Time.timeScale to 0, so the dice timer does not move during the five
        // seconds.
        Game.Click("Board/PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, Advertisement.shownCount);
        float timer = manager.currentPlayer.myDice.timer;
        Host.Run(5);
        Assert.Equal(timer, manager.currentPlayer.myDice.timer);
        // The first Escape resumes the game, and a second Escape opens the pause menu again.
        Host.PressKey(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Game.Shown("Board/PauseButton"));
        Host.PressKey(KeyCode.Escape);
        Assert.True(Game.Shown("Board/Pause"));
        // Going home loads the home scene with a third ad and leaves exactly one AudioManager and
        // one AdsManager.
        Game.Click("Board/Pause/Home");
        Host.Run(3);
        Assert.Equal("home", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(3, Advertisement.shownCount);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdsManager>());
    }
}
