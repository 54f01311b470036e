using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoinsTests
{
    public CoinsTests()
    {
        Host.Reset();
    }

    [Fact]
    public void BalanceStartsAt1000AndTheLabelFollowsIt()
    {
        GameObject go = new GameObject("Coins");
        CoinsDisplay display = go.AddComponent<CoinsDisplay>();
        display.coinsLabel = go.AddComponent<Text>();
        Assert.Equal(1000, CoinsBank.GetCoins());
        CoinsBank.AddCoins(250);
        CoinsBank.RemoveCoins(100);
        Host.Step();
        Assert.Equal("1150", display.coinsLabel.text);
    }
}
