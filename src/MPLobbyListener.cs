/// <summary>
/// Two lobby callbacks: one shows a status message, the other hides the lobby.
/// </summary>
public interface MPLobbyListener
{
    void SetLobbyStatusMessage(string message);
    void HideLobby();
}
