using UnityEngine;

/// <summary>
/// One square of the board. index is its place on its own track, and worldPosition its place on
/// the shared ring, -1 in a home lane.
/// </summary>
public class Waypoint : MonoBehaviour
{
    public int index;
    public int worldPosition;
    public int sortOrder;

    public Vector3 position
    {
        get { return transform.position; }
    }
}
