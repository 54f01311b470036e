/*
 * Sends the chosen preset chat index to MultiplayerController and closes the panel; disabling it,
 * by this or any other route, also hides all four menus.
 */
using UnityEngine;

public class ChatService : MonoBehaviour
{

    public GameObject menu1, menu2, menu3, menu4;

    public void SendMessage(int index)
    {
        MultiplayerController.Instance.SendChatMessage((short)index);
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        menu1.SetActive(false);
        menu2.SetActive(false);
        menu3.SetActive(false);
        menu4.SetActive(false);
    }
}
