using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Checks the name fields, then starts a local game for several players on one device. Fields are
/// checked from 4 down to 1, and only fields visible in the hierarchy must have at least 3
/// characters other than spaces. The first failure shows the error and stops. On success, all four
/// texts, including hidden ones, are copied into PlayersManager's static names. The player count is
/// taken from the highest visible field: with fields 1 to 3 shown and 4 hidden, the count is 3. The
/// prize is set to 0, and the play scene loads with an ad.
/// </summary>
public class PlayerNames : MonoBehaviour
{
    public int entryFee = 100;
    public InputField inputField1;
    public InputField inputField2;
    public InputField inputField3;
    public InputField inputField4;
    public GameObject errorText;

    private void OnEnable()
    {
        errorText.SetActive(false);
    }

    public void StartGame()
    {
        if (inputField4.gameObject.activeInHierarchy && inputField4.text.Trim().Length < 3)
        {
            errorText.SetActive(true);
            return;
        }

        if (inputField3.gameObject.activeInHierarchy && inputField3.text.Trim().Length < 3)
        {
            errorText.SetActive(true);
            return;
        }

        if (inputField2.gameObject.activeInHierarchy && inputField2.text.Trim().Length < 3)
        {
            errorText.SetActive(true);
            return;
        }

        if (inputField1.gameObject.activeInHierarchy && inputField1.text.Trim().Length < 3)
        {
            errorText.SetActive(true);
            return;
        }

        PlayersManager.name_player1 = inputField1.text;
        PlayersManager.name_player2 = inputField2.text;
        PlayersManager.name_player3 = inputField3.text;
        PlayersManager.name_player4 = inputField4.text;
        PlayersManager.vsComputer = false;
        PlayersManager.isMultiplayer = false;
        if (inputField4.gameObject.activeInHierarchy)
        {
            PlayersManager.numberOfPlayers = 4;
        }
        else if (inputField3.gameObject.activeInHierarchy)
        {
            PlayersManager.numberOfPlayers = 3;
        }
        else
        {
            PlayersManager.numberOfPlayers = 2;
        }

        PlayersManager.prize = 0;
        SceneLoader.LoadScene("play", true);
    }
}
