/*
 * Each test starts the home scene afresh with Game.Start, which resets Host and the static game
 * settings. It then acts through Game.Click, which taps a path and steps one frame, and through
 * Host.Run, which advances time by seconds. It reads results from labels, the coin bank, static
 * fields and Host.log. Tests share static state, so they depend on Game.Start's reset and on the
 * collection setting in Game, which runs them one at a time.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The home scene's jobs: coins, rewards, menus, links and the stake choices.</summary>
public class HomeTests
{
    [Fact]
    public void CoinBalanceStartsAt1000AndTheLabelFollowsIt()
    {
        Game.Start();
        Assert.Equal("1000", Game.Text("TopBar/Coins/Label"));
        // 1000 + 250 - 100 gives the 1150 checked below, once a frame has run to update the label.
        CoinsBank.AddCoins(250);
        CoinsBank.RemoveCoins(100);
        Host.Step();
        Assert.Equal("1150", Game.Text("TopBar/Coins/Label"));
    }

    [Fact]
    public void MenuPieceHopsFromOneWaypointToTheNext()
    {
        Game.Start();
        Temp piece = UnityEngine.Object.FindObjectOfType<Temp>();
        // Half a second in, the piece is mid-hop and above 0.9 on y; by 1.1 s it has reached
        // waypoint 1, and by 4.5 s its index has come round to 0.
        Host.Run(0.5f);
        Assert.True(piece.transform.position.y > 0.9f);
        Host.Run(0.6f);
        Assert.Equal(1, piece.index);
        Host.Run(3.4f);
        Assert.Equal(0, piece.index);
    }

    [Fact]
    public void HourlyRewardPaysOnceAnHour()
    {
        Game.Start();
        Game.Click("Menu/Hourly");
        // Each hourly claim adds 25, so the balance goes 1000, 1025, 1050, 1075; the second click
        // before the hour is up leaves it at 1025.
        Assert.Equal(1025, CoinsBank.GetCoins());
        Assert.StartsWith("00:59:", Game.Text("Menu/Hourly/Timer/Label"));
        Game.Click("Menu/Hourly");
        Assert.Equal(1025, CoinsBank.GetCoins());

        // Storing an "hourly" time already in the past makes the reward available again, so the
        // timer is hidden after one frame.
        PlayerPrefs.SetString("hourly", DateTime.Now.AddSeconds(-1).ToString());
        Host.Step();
        Assert.False(Game.Shown("Menu/Hourly/Timer"));
        Game.Click("Menu/Hourly");
        Assert.Equal(1050, CoinsBank.GetCoins());

        PlayerPrefs.SetString("hourly", DateTime.Now.AddMinutes(-1).ToString());
        // Leaving for the local menu and coming back with Escape must also find the reward ready,
        // not only a frame on the home menu.
        Game.Click("Menu/Local");
        Host.PressKey(KeyCode.Escape);
        Assert.False(Game.Shown("Menu/Hourly/Timer"));
        Game.Click("Menu/Hourly");
        Assert.Equal(1075, CoinsBank.GetCoins());
    }

    [Fact]
    public void DailyWheelSpinsOncePaysAPrizeAndCountsDown()
    {
        Game.Start();
        Game.Click("Menu/Daily/FreeCoins");
        Assert.True(Game.Shown("Menu/Daily/Wheel"));
        Assert.False(Game.Shown("Menu/Daily/FreeCoins"));
        Host.Run(3.5f);
        // The wheel pays one of the six listed amounts; a second spin after the countdown has
        // started pays nothing.
        Assert.Contains(CoinsBank.GetCoins() - 1000, new[] { 50, 100, 150, 200, 250, 500 });
        Assert.False(Game.Shown("Menu/Daily/Wheel"));
        Assert.StartsWith("23:59:", Game.Text("Menu/Daily/Timer/Label"));
        int coins = CoinsBank.GetCoins();
        Game.Click("Menu/Daily/FreeCoins");
        Host.Run(3.5f);
        Assert.Equal(coins, CoinsBank.GetCoins());
    }

    [Fact]
    public void LocalGamesNeedTheEntryFee()
    {
        Game.Start();
        // This leaves 49 coins, too few for the fee, so the error shows and Tap reports both game
        // buttons as refused.
        CoinsBank.RemoveCoins(951);
        Game.Click("Menu/Local");
        Assert.True(Game.Shown("LocalGames/Error"));
        Assert.False(Host.Tap(GameObject.Find("LocalGames/Computer")));
        Assert.False(Host.Tap(GameObject.Find("LocalGames/FourPlayers")));
    }

    [Fact]
    public void BackButtonLeavesMenusThenAsksToQuitWithAnAd()
    {
        Game.Start();
        Game.Click("Menu/Local", "LocalGames/Computer");
        Host.PressKey(KeyCode.Escape);
        Assert.True(Game.Shown("LocalGames"));
        Host.PressKey(KeyCode.Escape);
        Assert.True(Game.Shown("Menu"));
        Host.PressKey(KeyCode.Escape);
        Assert.True(Game.Shown("QuitDialog"));
        // Opening the quit dialog shows exactly one ad.
        Assert.Equal(1, Advertisement.shownCount);
        Game.Click("QuitDialog/Yes");
        Assert.Contains("Application quit", Host.log);
    }

    [Fact]
    public void ShareMoreGamesAndStoreOpenTheirTargets()
    {
        Game.Start();
        Game.Click("Menu/Share", "Menu/MoreGames", "Menu/Store");
        string share = Host.log.Find(l => l.StartsWith("Activity started: android.content.Intent.createChooser"));
        Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", share);
        Assert.Contains("setType(text/plain)", share);
        Assert.Contains("URL opened: https://play.google.com/store/apps/dev?id=0000000000000000000", Host.log);
        Assert.Contains("URL opened: market://details?id=com.example.ludo", Host.log);
    }

    [Fact]
    public void SignInShowsTheProfileAndSignOutLetsTheNextGameSignInAgain()
    {
        Game.Start();
        Assert.Equal("Local Player", Game.Text("TopBar/Profile/Name"));
        Game.Click("Menu/OpenSettings", "Settings/SignOut");
        Assert.False(MultiplayerController.Instance.IsAuthenticated());
        // Once signed out, the next sign-in is refused, so the online game cannot start and the
        // waiting room runs out its time.
        GooglePlayGames.PlayGamesPlatform.Instance.localUser.signInRefused = true;
        Game.Click("Settings/Close", "Menu/Online", "Online/TwoPlayers", "Stake/OK");
        Host.Run(5);
        Assert.Equal(0, UnityEngine.Object.FindObjectOfType<CreateRoom>().timeOut);
        Assert.True(Game.Shown("WaitingRoom/TimeOut"));
    }

    [Fact]
    public void NamedPlayersNeedThreeLettersEach()
    {
        Game.Start();
        Game.Click("Menu/Local", "LocalGames/ThreePlayers");
        Assert.False(Game.Shown("Names/Name4"));
        GameObject.Find("Names/Name1").GetComponent<UnityEngine.UI.InputField>().text = "Ann";
        // " Bo " is four characters but only two letters, so the names fail, an error shows and
        // the scene stays "home" after three seconds.
        GameObject.Find("Names/Name2").GetComponent<UnityEngine.UI.InputField>().text = " Bo ";
        GameObject.Find("Names/Name3").GetComponent<UnityEngine.UI.InputField>().text = "Cid";
        Game.Click("Names/Start");
        Assert.True(Game.Shown("Names/Error"));
        Host.Run(3);
        Assert.Equal("home", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        PlayersManager manager = Game.Local("Ann", "Bob", "Cid");
        Assert.Equal(new[] { "Red", "Yellow", "Blue" }, Array.ConvertAll(manager.activePlayers, p => p.name));
        Assert.Equal(new[] { "Ann", "Bob", "Cid" }, Array.ConvertAll(manager.activePlayers, p => p.myDice.playerName.text));
        Assert.DoesNotContain(manager.activePlayers, p => p.isCPU);
        // A local game with no computer player takes no coins from the balance.
        Assert.Equal(1000, CoinsBank.GetCoins());
    }

    [Fact]
    public void StakeSetsThePotAndAllInBetsEveryCoin()
    {
        Game.Start();
        Game.Click("Menu/Online", "Online/FourPlayers");
        Assert.False(Game.Shown("Stake/Plus"));
        Game.Click("Stake/AllIn");
        Assert.True(PlayersManager.isMultiplayer);
        // All-in bets the whole 1000 at four seats, so the pot is 1000 × 4 = 4000.
        Assert.Equal(4000, PlayersManager.prize);
        Assert.Equal(5, MultiplayerController.gameVariation);

        // A fresh Start resets prize and variation, so the two-seat values checked below do not
        // carry over from the four-seat run.
        Game.Start();
        Game.Click("Menu/Online", "Online/TwoPlayers", "Stake/OK");
        Assert.Equal(200, PlayersManager.prize);
        Assert.Equal(1, MultiplayerController.gameVariation);
    }

    [Fact]
    public void SceneLoaderWaitsTwoSecondsAndShowsOneAd()
    {
        Game.Start();
        Game.Click("Menu/Local", "LocalGames/Computer", "Colors/RED", "Stake/OK");
        Assert.Equal("Loading", Game.Text("SceneLoader/Label"));
        // At 1.9 s the loader still holds the home scene; by 2.4 s "play" is active, the loader is
        // gone and one ad has been shown.
        Host.Run(1.9f);
        Assert.Equal("home", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Host.Run(0.5f);
        Assert.Equal("play", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1, Advertisement.shownCount);
        Assert.False(Game.Shown("SceneLoader"));
    }
}
