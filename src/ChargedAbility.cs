/*
 * A magnet ball that can freeze in place. FreezePos saves and zeroes its velocity. UpdateMagnet
 * raycasts a ring around the ball, steers along the averaged surface, and while frozen parents the
 * ball to any WaypointFollowerFD rigidbody it touches so it rides along. UnfreezePos, or losing
 * all contact, releases the ball backwards at its default speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChargedAbility : Magnetism4 {
	private bool isFrozen;
	private Vector2 prevVel = Vector2.zero;
	private Vector2 localPos = Vector2.zero;

	private float defSpeed;
	private Vector3 origScale = Vector3.one;
	
	public override void Start() {
		defSpeed = speed;
		origScale = transform.localScale;
		base.Start();
	}

	private void UnParent() {
		transform.parent = null;
		transform.localScale = origScale;
	}
	public void FreezePos() {
		if(!airBorn && Activated) {
			isFrozen = true;
			prevVel = rb.velocity;
			rb.velocity = Vector2.zero;
		}
	}
	public void UnfreezePos() {
		if(isFrozen) {
			UnParent();
			isFrozen = false;
			speed = defSpeed;
			// Launches opposite the velocity saved at freeze time, at defSpeed.
			rb.velocity = -prevVel.normalized * speed;
		}
	}
	//override of Magnetism4.cs to move with parent object while frozen.
	public override void UpdateMagnet() {
		if(isFrozen) {
			// Zeroing both speeds stops the steering below from pushing the frozen ball.
			speed = 0f;
			speedStore = 0f;
		}

		airBorn = true;
		// Casts are spread evenly; for example, numCasts 8 gives a 45 degree step.
		float stepSize = 360f / numCasts;
		Vector2 normal = Vector2.zero;
		Vector2 point = Vector2.zero;
		velCorrection = Vector2.zero;
		int normCounter = 0;
		LayerMask layerMask = LayerMask.GetMask("Magnet");
		List<GameObject> hitObjects = new List<GameObject>();
		//multiple raycasts
		for(int i=0;i<numCasts;i++) {
			Vector2 dir = RotateVector(Vector2.up, stepSize * i);
			if(debug) Debug.DrawRay(transform.position, dir * radius, Color.red);
			RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, radius, layerMask);
			if(hit) {
				airBorn = false;
				if(!hitObjects.Contains (hit.transform.gameObject)) {
					if(hit.transform.gameObject.GetComponent<Rigidbody2D>()) {
						if(hit.transform.gameObject.GetComponent<WaypointFollowerFD>()) {
							if(isFrozen) {
								//rigid body stuff
								hitObjects.Add(hit.transform.gameObject);
								// The offset is recorded only on first contact, so the ball keeps
								// a fixed position relative to the moving object.
								if(transform.parent == null) {
									transform.parent = hit.transform;
									localPos = transform.position - hit.transform.position;
									if(Debug.isDebugBuild) Debug.Log("Parented with local pos: " + localPos);
								}
							}
						}
					}
				}
				normal += hit.normal;
				point += hit.point;
				++normCounter;
			}
		}
		// Losing all contact while frozen releases the ball, so it cannot hang in mid-air.
		if(airBorn) {
			UnfreezePos();
		}
		if(hitObjects.Count == 0) {
			// Runs whenever no rigidbody mover was recorded this step, which also restores the
			// original scale.
			UnParent();
		}
		// The normals sum to zero when nothing is hit or when opposite normals cancel; gravity is
		// then restored and steering is skipped.
		if(normal == Vector2.zero) {
			rb.gravityScale = gravityScale;
			return;
		}
		//calculate avarage
		normal = normal.normalized;
		point /= normCounter;

		Vector2 hoverNormal = normal;
		// The normal rotated by 90 gives the travel direction, which is flipped if needed so it
		// points with the current velocity.
		normal = RotateVector(normal, 90f);
		
		if(Vector2.Dot(normal, rb.velocity.normalized) < 0f) {
			normal = RotateVector(normal, 180f);
		}
		
		if(normal == Vector2.zero) {
			normal = prevDir;
		}
		Vector2 nPrev = normal;
		// A requested reversal keeps flipping until the direction stops agreeing with the previous
		// step's direction, then it clears. prevDir stores the unflipped direction.
		if(reverseDir) {
			if(Vector2.Dot(normal, prevDir) > 0f) {
				normal = RotateVector(normal, 180f);
			} else {
				reverseDir = false;
			}
		}
		prevDir = nPrev;

		// This pushes the ball outward when it is closer than hoverHeight and inward when farther.
		// For example, height 1, distance 0.6 and factor 5 give 0.1 × 0.4 × 5 = 0.2 along the
		// normal.
		hoverNormal = 0.1f * (hoverHeight - Vector2.Distance(transform.position, point)) * hoverCorrectFactor * hoverNormal;
		if(debug) Debug.DrawRay(transform.position, normal, Color.green);
		
		// In this method stored speed only falls through the frozen reset above.
		speedStore = Mathf.Max(rb.velocity.magnitude, speed, speedStore);
		
		float targSpeed = speedStore;
		if(!isFrozen) {
			rb.velocity = Vector2.Lerp(rb.velocity, (hoverNormal + normal).normalized * targSpeed, Time.deltaTime * (accelerationFactor));
		} else {
			if(transform.parent != null) rb.MovePosition((Vector2)transform.parent.position + localPos);
		}

	}
}
