/*
 * Drives the stake picker: UpdateInfo checks the selected bidAmounts entry against the CoinsBank
 * balance, and Continue or AllIn write the pot, mode flags and online game variation into
 * PlayersManager and MultiplayerController statics before loading the play scene. The pot is the
 * stake times PlayersManager.numberOfPlayers, so that count should be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BidAmount : MonoBehaviour
{

    public GameObject btnPlus, btnMinus;
    public int[] bidAmounts;
    public int currentBidIndex;

    public Button btnOK, btnAllIn;
    public Text amountLabel;
    public GameObject errorLabel;

    private void OnEnable()
    {
        btnMinus.SetActive(false);
        btnPlus.SetActive(false);
        if (PlayersManager.vsComputer)
        {
            btnMinus.SetActive(true);
            btnPlus.SetActive(true);
        }
        currentBidIndex = 0;
        UpdateInfo();
    }

    public void IncreaseAmount()
    {
        if (currentBidIndex < bidAmounts.Length - 1)
        {
            currentBidIndex++;
        }
        UpdateInfo();
    }

    public void DecreaseAmount()
    {
        if (currentBidIndex > 0)
        {
            currentBidIndex--;
        }
        UpdateInfo();
    }

    void UpdateInfo()
    {
        errorLabel.SetActive(false);
        int currentCoins = CoinsBank.GetCoins();
        amountLabel.text = bidAmounts[currentBidIndex].ToString();
        // OK needs the selected stake to be affordable, while All In needs only the first entry;
        // with bidAmounts {100, 500}, 300 coins and index 1, OK is off, All In is on and the error
        // label shows.
        btnOK.interactable = bidAmounts[currentBidIndex] <= currentCoins;
        btnAllIn.interactable = currentCoins >= bidAmounts[0];
        if (currentCoins < bidAmounts[currentBidIndex] || currentCoins < bidAmounts[0])
        {
            errorLabel.SetActive(true);
        }
    }

    public void OnlineGame()
    {
        PlayersManager.vsComputer = false;
        PlayersManager.isMultiplayer = true;
    }

    public void SetNumberOfPlayers(int number)
    {
        PlayersManager.numberOfPlayers = number;
    }

    public void AllIn()
    {
        int currentCoins = CoinsBank.GetCoins();
        // No coins are taken here; CreateRoom later removes prize divided by players, so with 750
        // coins and 4 players the pot is 3000 and 750 is deducted.
        PlayersManager.prize = currentCoins * PlayersManager.numberOfPlayers;
        PlayersManager.vsComputer = false;
        PlayersManager.isMultiplayer = true;
        // Continue numbers online variations 1 to Length, one per table entry, so Length + 1 sets
        // an all-in room apart from them.
        MultiplayerController.gameVariation = bidAmounts.Length + 1;
        StartGame();
    }

    public void Continue()
    {
        int coinsValue = bidAmounts[currentBidIndex];
        PlayersManager.prize = coinsValue * PlayersManager.numberOfPlayers;
        if (PlayersManager.vsComputer)
        {
            PlayersManager.isMultiplayer = false;
        }
        else
        {
            PlayersManager.vsComputer = false;
            PlayersManager.isMultiplayer = true;
            MultiplayerController.gameVariation = currentBidIndex + 1;
        }
        StartGame();
    }

    void StartGame() {
        SceneLoader.LoadScene("play", true);
    }

}
