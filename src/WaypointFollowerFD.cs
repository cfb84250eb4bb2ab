using UnityEngine;

/// <summary>
/// Same route logic as WaypointFollower, but speed is in units per second.
/// </summary>
public class WaypointFollowerFD : WaypointFollower {
	
	public override void FollowWaypoints() {
		//INIT: This should only run once at the beginning, to ensure we always begin
		//		at the first waypoint in a chain of waypoints.
		if (curWay == null) {
			curWay = waypointList.GetChild(0);
		}
		
		rb.MovePosition(
			Vector2.MoveTowards(transform.position, curWay.position, speed * Time.deltaTime));
		
		
		//if the current waypoint and the gameobject are close together, 
		if (Vector2.Distance(transform.position, curWay.position) < 0.1f) {
			//check if we have reached the end
			if (wayIdx == maxIdx) {
				//if we loop, reset index
				if (loop) {
					wayIdx = 0;
					curWay = waypointList.GetChild(wayIdx);
				} else {
					//we don't loop and reached end, destroy object
					if (destroyAtEnd) {
						Destroy(gameObject); // destroy the object and stop running code because the object doesn't exist.
					} else {
						curWay = null;
					}
					wayIdx = 0;
					enabled = false;
				}
			} else {
				//we don't need to reset, we aren't at end
				wayIdx++;
				curWay = waypointList.GetChild(wayIdx);
			}
		}
	}
}
