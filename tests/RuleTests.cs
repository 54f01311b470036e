/*
 * Checks the board rules directly. Game.Place puts a pawn a given number of steps along its path,
 * StopRolling with a value forces a dice result, and Host.Run lets the moves play out. Positions
 * are checked both as a pawn's travelled steps and as a ring index from 0 to 51 shared by all
 * colours. The traces below use the path mapping from the first test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: the path, moves, captures, extra rolls, the dice, the computer and the payouts.</summary>
public class RuleTests
{
    [Fact]
    public void EachColourGoesRoundTheRingFromItsStartThenUpItsOwnLane()
    {
        PlayersManager manager = Game.Local("Ann", "Bob", "Cid", "Dee");
        LudoBoard board = Object.FindObjectOfType<LudoBoard>();
        foreach (Player player in manager.activePlayers)
        {
            Pawn pawn = player.pawns[0];
            // Each start point and lane is read by reflection from a field named with the
            // lower-case colour plus StartPoint or HomeWaypoints.
            int start = ((Waypoint)typeof(LudoBoard).GetField(pawn.color.ToString().ToLower() + "StartPoint").GetValue(board)).index;
            Waypoint[] lane = (Waypoint[])typeof(LudoBoard).GetField(pawn.color.ToString().ToLower() + "HomeWaypoints").GetValue(board);
            for (int steps = 1; steps <= 57; steps++)
            {
                Game.Place(pawn, steps);
                // Steps 1 to 51 map onto the ring as (start + steps - 1) % 52, so a start of 13 at
                // step 51 gives 63 % 52 = 11. Steps 52 to 57 use lane entries 0 to 5, which count
                // as safe, and step 57 wins.
                if (steps <= 51)
                {
                    Assert.Equal((start + steps - 1) % 52, pawn.worldPosition);
                }
                else
                {
                    Assert.Same(lane[steps - 52], pawn.currentTarget);
                    Assert.True(pawn.isSafe());
                }
            }
            Assert.True(pawn.hasWon());
        }
    }

    [Fact]
    public void ASixUnlocksAndRollsAgainAndTheLastStepsMustFitExactly()
    {
        PlayersManager manager = Game.VsComputer();
        Player red = manager.activePlayers[0];
        Pawn pawn = red.pawns[0];
        // A locked pawn cannot move on a 5. A 6 brings it out to step 1 at ring index 0 and grants
        // another roll.
        Assert.False(pawn.CanMove(5));
        red.myDice.StopRolling(6);
        Host.Run(2);
        Assert.False(pawn.isLocked);
        Assert.Equal(1, pawn.travelledSteps);
        Assert.Equal(0, pawn.worldPosition);
        Assert.True(red.pawns.Skip(1).All(p => p.isLocked));
        Assert.True(red.myDice.isMyTurn);
        // A second 6 unlocks nothing by itself: the player must tap a pawn, and tapping a rival's
        // pawn is refused.
        red.myDice.StopRolling(6);
        Host.Run(1);
        Assert.True(red.pawns[1].isLocked);
        Assert.False(Host.Tap(manager.activePlayers[1].pawns[0].gameObject));
        Game.Click("Board/Red/Pawn1");
        Host.Run(2);
        Assert.False(red.pawns[1].isLocked);
        Assert.Equal(1, pawn.travelledSteps);

        // From step 54 a 3 lands exactly on 57, so the pawn wins, shrinks to scale 0.25 and red
        // rolls again.
        Game.Place(pawn, 54);
        red.myDice.StopRolling(3);
        Game.Click("Board/Red/Pawn0");
        Host.Run(2);
        Assert.True(pawn.hasWon());
        Assert.Equal(1, red.pawnsFinished);
        Assert.Equal(0.25f, pawn.pawn.localScale.x);
        Assert.True(red.myDice.isMyTurn);

        // From step 54 a 4 would overshoot 57, so nothing moves and the turn passes to yellow.
        Game.Place(red.pawns[1], 54);
        red.myDice.StopRolling(4);
        Host.Run(0.5f);
        Assert.Equal(54, red.pawns[1].travelledSteps);
        Assert.Same(manager.activePlayers[1], manager.currentPlayer);
    }

    [Fact]
    public void LandingOnAnExposedRivalSendsItHomeButASafeSquareIsShared()
    {
        PlayersManager manager = Game.VsComputer();
        Player red = manager.activePlayers[0], yellow = manager.activePlayers[1];
        // Red at step 3 rolls 2 to step 5, which is ring index 4. Yellow at step 31 is on the same
        // index, which puts yellow's start at 26, since (26 + 30) % 52 = 4. The capture sends
        // yellow home, plays the cut sound and gives red another roll.
        Game.Place(red.pawns[0], 3);
        Game.Place(yellow.pawns[0], 31);
        red.myDice.StopRolling(2);
        Host.Run(2);
        Assert.Equal(4, red.pawns[0].worldPosition);
        Assert.True(yellow.pawns[0].isLocked);
        Assert.Equal(0, yellow.pawns[0].travelledSteps);
        Assert.True(AudioManager.Instance.cutSound.isPlaying);
        Assert.True(red.myDice.isMyTurn);

        // Yellow at step 35 is at (26 + 34) % 52 = 8, and red's 4 lands on index 8 too. Nothing is
        // captured, the two pawns are offset by ±0.14 on x, and the turn passes.
        Game.Place(yellow.pawns[1], 35);
        red.myDice.StopRolling(4);
        Host.Run(3);
        Assert.Equal(8, red.pawns[0].worldPosition);
        Assert.False(yellow.pawns[1].isLocked);
        Assert.Equal(new Vector3(-0.14f, 0.2f, -0.13f), red.pawns[0].pawn.localPosition);
        Assert.Equal(new Vector3(0.14f, 0.2f, -0.13f), yellow.pawns[1].pawn.localPosition);
        Assert.Same(yellow, manager.currentPlayer);
    }

    [Fact]
    public void AfterTwoSixesTheDiceRerollsASix()
    {
        LudoDice dice = Game.VsComputer().activePlayers[0].myDice;
        int found = 0;
        // Each seed makes three rolls from a cleared history. Whenever the first two are sixes the
        // third must not be, and at least six of the 300 seeds must reach that case so the check
        // is not empty.
        for (int seed = 0; seed < 300; seed++)
        {
            dice.ClearHistory();
            Random.InitState(seed);
            dice.StopRolling();
            int first = dice.diceInput;
            dice.StopRolling();
            int second = dice.diceInput;
            dice.StopRolling();
            if (first == 6 && second == 6)
            {
                found++;
                Assert.NotEqual(6, dice.diceInput);
            }
        }
        Assert.True(found > 5);
    }

    [Fact]
    public void TheComputerCapturesFirstThenFinishesThenMakesSafe()
    {
        PlayersManager manager = Game.VsComputer();
        Player red = manager.activePlayers[0], yellow = manager.activePlayers[1];
        // A 1 with every red pawn locked moves nothing and passes the turn to yellow.
        red.myDice.StopRolling(1);
        Host.Run(0.5f);
        Assert.Same(yellow, manager.currentPlayer);
        // With yellow's start at 26, pawn 0 at step 5 is index 30 and red's pawn at step 34 is
        // index 33, so a 3 captures. Pawn 1 at step 54 can finish with a 3, and pawn 2 at step 6
        // can reach index 34.
        Game.Place(yellow.pawns[0], 5);
        Game.Place(yellow.pawns[1], 54);
        Game.Place(yellow.pawns[2], 6);
        Game.Place(red.pawns[0], 34);

        // The first 3 takes the capture, even though another pawn could finish.
        yellow.myDice.ForceRoll();
        yellow.myDice.StopRolling(3);
        Host.Run(2);
        Assert.Equal(8, yellow.pawns[0].travelledSteps);
        Assert.True(red.pawns[0].isLocked);

        // The second 3 finishes pawn 1 rather than moving pawn 2.
        yellow.myDice.ForceRoll();
        yellow.myDice.StopRolling(3);
        Host.Run(2);
        Assert.True(yellow.pawns[1].hasWon());

        // The third 3 moves pawn 2 to index 34, leaves pawn 0 at step 8 and passes the turn to
        // red.
        yellow.myDice.ForceRoll();
        yellow.myDice.StopRolling(3);
        Host.Run(2.5f);
        Assert.Equal(34, yellow.pawns[2].worldPosition);
        Assert.Equal(8, yellow.pawns[0].travelledSteps);
        Assert.Same(red, manager.currentPlayer);
    }

    [Theory]
    [InlineData(2, 0, 1000, 1000)]
    [InlineData(3, 1, 1500, 600)]
    [InlineData(4, 2, 2000, 333)]
    public void ThePotIsSplitByPlaceForTwoThreeAndFourSeats(int seats, int place, int pot, int share)
    {
        // Ann sits on seat 0 as the local player. The winners list takes place other seats first
        // and then Ann, so Ann ranks at place + 1.
        PlayersManager manager = Game.Local(new[] { "Ann", "Bob", "Cid", "Dee" }.Take(seats).ToArray());
        PlayersManager.prize = pot;
        manager.winners.AddRange(manager.activePlayers.Skip(1).Take(place));
        manager.winners.Add(manager.me);
        // Showing the game-over UI pays out from a 1000 balance. The rows expect the whole 1000
        // pot for first of two, 600 of 1500 for second of three and 333 of 2000 for third of four.
        // The last ranking row shows the first loser.
        Object.FindObjectOfType<TempScript>().gameOverUI.SetActive(true);
        Assert.Equal(1000 + share, CoinsBank.GetCoins());
        Assert.Equal("Ann", Game.Text("Board/GameOver/Ranking/Place" + (place + 1) + "/Name"));
        Assert.Equal(manager.loosers[0].myDice.playerName.text, Game.Text("Board/GameOver/Ranking/Place" + seats + "/Name"));
    }
}
