/*
 * Gates the local-game buttons on the player's coin balance, and writes the static PlayersManager
 * settings for a match against the computer before the play scene is loaded.
 */
using UnityEngine.UI;
using UnityEngine;

public class LocalGames : MonoBehaviour {
	public Button btn_2players;
	public Button btn_3players;
	public Button btn_4players;
	public Button btn_computer;
	public GameObject errorText;
	public int entryFee = 50;
	
	private void OnEnable() {

		// Entry is allowed when coins equal the fee. With a fee of 50, a balance of 50 enables the
		// buttons and 49 disables them. The check runs on every enable, so it sees the current
		// balance each time the panel opens.
		if(entryFee > CoinsBank.GetCoins()) {
			errorText.SetActive(true);
			btn_2players.interactable = false;
			btn_3players.interactable = false;
			btn_4players.interactable = false;
			btn_computer.interactable = false;
		}
		else
		{
			errorText.SetActive(false);
			btn_2players.interactable = true;
			btn_3players.interactable = true;
			btn_4players.interactable = true;
			btn_computer.interactable = true;
		}
    }

	public void VsComputer() {
		PlayersManager.name_player1 = "YOU";
		// The prize is twice the entry fee, so the default fee of 50 gives a prize of 100.
		PlayersManager.prize = entryFee * 2;
		PlayersManager.vsComputer = true;
		
		PlayersManager.isMultiplayer = false;
		PlayersManager.numberOfPlayers = 2;
    }
	
	public void StartGame() {
		SceneLoader.LoadScene("play", true);
    }	
}
