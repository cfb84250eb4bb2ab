/*
 * Flips direction only when activated and grounded, scaling stored speed by speedRetention and
 * resetting velocity magnitude to speed.
 */
using UnityEngine;

public class AnomalyAbility : Magnetism4 {
	public float speedRetention = 1f;
	public override void FlipDirection() {
		if(activated && !airBorn) {
			reverseDir = true;
			speedStore *= speedRetention;
			rb.velocity = rb.velocity.normalized * speed;
		}
	}
}
