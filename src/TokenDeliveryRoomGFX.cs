/*
 * Returns whichever of the room's two waypoints is nearer to a point; on a tie, waypoint1 is
 * returned.
 */
using UnityEngine;

public class TokenDeliveryRoomGFX : RoomGFXBase 
{
	public Vector3 GetNearestWaypoint(Vector3 pivot)
	{
		if (Vector3.Distance (pivot, waypoint0Transform.position) 
		    < Vector3.Distance (pivot, waypoint1Transform.position)) 
		{
			return waypoint0Transform.position;
		} 
		else 
		{
			return waypoint1Transform.position;
		}
	}
}
