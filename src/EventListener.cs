/*
 * Shows multiplayer lobby status lines in a dialog that persists across scene loads. On Start it
 * registers itself as the multiplayer controller's lobby listener and starts hidden. Cancel leaves
 * the game unless the active scene is HorseSelection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EventListener : MonoBehaviour, MPLobbyListener
{
    private int msgNo = 0;
    public GameObject dialog;
    public Text textLabel;

   
    public void SetLobbyStatusMessage(string message)
    {
        // After 20 appended lines the label is wiped, so it never holds more than 20 messages.
        if (msgNo == 20)
        {
            msgNo = 0;
            textLabel.text = string.Empty;
        }
        dialog.SetActive(true);
        textLabel.text += "\n" + message;
        msgNo++;
    }

    public void HideLobby()
    {
        msgNo = 0;
        textLabel.text = string.Empty;
        dialog.SetActive(false);
    }

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        MultiplayerController.Instance.lobbyListener = this;
        HideLobby();
    }

    public void Cancel()
    {
        if (SceneManager.GetActiveScene().name.Equals("HorseSelection"))
        {
            return;
        }
        MultiplayerController.Instance.LeaveGame();
    }
}
