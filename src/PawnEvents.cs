/// <summary>
/// Called when a pawn finishes moving. TempScript settles captures, stacking and turns in it.
/// </summary>
public interface PawnEvents
{
    void MoveFinished(Pawn pawn);
}
