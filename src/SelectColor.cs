using UnityEngine;

/// <summary>
/// The colour chosen for games against the computer. It outlives the scene load like the
/// PlayersManager statics.
/// </summary>
public class SelectColor : MonoBehaviour
{
    public static PawnColor color = PawnColor.RED;

    public void SetColor(int colorIndex)
    {
        color = (PawnColor)colorIndex;
    }
}
