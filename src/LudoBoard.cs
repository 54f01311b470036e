/*
 * Holds the board's waypoint layout and picks the waypoint a pawn moves to next. A pawn follows a
 * 52-slot ring of world waypoints until it has travelled 51 steps. After that it enters its own
 * colour's home column, found by subtracting a per-colour offset from its current target index.
 */
using UnityEngine;

public class LudoBoard : MonoBehaviour {
	
	public Waypoint[] worldWaypoints;
	public Waypoint[] redHomeWaypoints;
	public Waypoint[] blueHomeWaypoints;
	public Waypoint[] yellowHomeWaypoints;
	public Waypoint[] greenHomeWaypoints;
	public Waypoint[] safePoints;
	public Waypoint redStartPoint;
	public Waypoint blueStartPoint;
	public Waypoint yellowStartPoint;
	public Waypoint greenStartPoint;

	public Waypoint GetNextTarget(Pawn pawn) {
		// Home-column index is the current target index minus the colour's offset. For example, a
		// red pawn whose target has index 50 gets redHomeWaypoints[0], and one whose target has
		// index 51 gets redHomeWaypoints[1]. A colour matching none of the branches falls through
		// to the world ring.
		if(pawn.travelledSteps >= 51) {
					if (pawn.color == PawnColor.RED)
						return redHomeWaypoints[pawn.currentTarget.index - 50];
					else if (pawn.color == PawnColor.YELLOW)
						return yellowHomeWaypoints[pawn.currentTarget.index - 24];
					else if (pawn.color == PawnColor.GREEN)
						return greenHomeWaypoints[pawn.currentTarget.index - 37];
					else if (pawn.color == PawnColor.BLUE)
						return blueHomeWaypoints[pawn.currentTarget.index - 11];
		}
				
		// The ring wraps after index 51, so a target of 51 leads to index 0. worldWaypoints
		// therefore needs 52 entries, indexed 0 to 51.
		int index = pawn.currentTarget.index + 1;
		if (index > 51)
			index -= 52;
		
		return worldWaypoints[index];
	}
	
}
