using UnityEngine;

/// <summary>
/// Marks a computer seat. The play itself is in LudoDice.Activate and Player.ComputerAI.
/// </summary>
public class Computer : MonoBehaviour
{
}
