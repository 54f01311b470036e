/*
 * Keeps the coin balance in PlayerPrefs under "coins" and saves after every change; the first read
 * seeds a new balance of 1000.
 */
using UnityEngine;

public static class CoinsBank
{
    public static int GetCoins()
    {
        if (!PlayerPrefs.HasKey("coins"))
        {
            PlayerPrefs.SetInt("coins", 1000);
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetInt("coins", 0);
    }

    public static void AddCoins(int coins)
    {
        int currentCoins = GetCoins();
        currentCoins += coins;
        PlayerPrefs.SetInt("coins", currentCoins);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Subtracts without a lower bound, so removing 1200 from 1000 stores -200.
    /// </summary>
    public static void RemoveCoins(int coins)
    {
        int currentCoins = GetCoins();
        currentCoins -= coins;
        PlayerPrefs.SetInt("coins", currentCoins);
        PlayerPrefs.Save();
    }

}
