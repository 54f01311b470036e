/// <summary>
/// Callbacks for online play. Each takes a participant id except NextTurn, and TempScript applies
/// them to the seats.
/// </summary>
public interface MPUpdateListener
{
    void NumberReceived(string senderId, short number);
    void RollReceived(string senderId);
    void PawnNumberReceived(string senderId, short number);
    void NextTurn();
    void MessageReceived(string senderId, short messageIndex);
    void PlayerLeftRoom(string participantId);
    void LeftRoomConfirmed(string participantId);
}
