using UnityEngine;

/** 
	Adding to an object will cause it to follow the waypoints given in a linear order
 */

public class WaypointFollower : MonoBehaviour {

	//if no waypoints are added, the object will stay stationary
	public Transform waypointList;

	//restart from the first waypoint when the end is reached
	public bool loop = false;
	
	//if we loop the waypoints, we don't destory at end
	public bool destroyAtEnd = true;
	
	//The transform of the current waypoint we are following
	protected Transform curWay;
	
	//index for the waypoint the object is currently following
	protected int wayIdx;
	//for cleaner code, store the highest index
	protected int maxIdx;
	
	//stores speed
	public float speed = 1f;
	
	//stores the Rigidbody2D used to move along the way points
	protected Rigidbody2D rb;

	void Start(){
		rb = GetComponent<Rigidbody2D>();

		// The children of waypointList are the waypoints, in order; it must not be null here.
		maxIdx = waypointList.childCount - 1;

		// Changes the global physics step for the whole game, not just this object.
		Time.fixedDeltaTime = 0.01f;
	}
	
	//Physics are updated before Update, so using FixedUpdate would be preferred
	void FixedUpdate () {
		FollowWaypoints();
	}

	/// <summary>
	/// Restarts at index 0 and clears curWay, so the new list's first waypoint is the next target.
	/// </summary>
	public void AddNewWayPointList(Transform newList) {
		wayIdx = 0;
		curWay = null;
		waypointList = newList;
		maxIdx = waypointList.childCount - 1;
	}


	//moves the rigidbody toward the current waypoint and advances through the list
	public virtual void FollowWaypoints() {
		//INIT: This should only run once at the beginning, to ensure we always begin
		//		at the first waypoint in a chain of waypoints.
		if (curWay == null) {
			curWay = waypointList.GetChild(0);
		}
		
		// speed is distance per physics step here; the FD subclass scales it by deltaTime.
		rb.MovePosition(
			Vector2.MoveTowards(transform.position, curWay.position, speed));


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
						// After Destroy the rest of this step still runs; the object goes at the
						// end of the frame.
						Destroy(gameObject); // destroy the object and stop running code because the object doesn't exist.
					} else {
						// Clearing curWay means re-enabling the follower starts again from
						// waypoint 0.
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
