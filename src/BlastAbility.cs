/*
 * A grounded, activated flip requests a reversal and clears stored speed. Otherwise one blast adds
 * boostAmount to the current speed along the same heading, and FixedUpdate rearms it once the ball
 * is activated and grounded again.
 */
using UnityEngine;

public class BlastAbility : Magnetism4 {
	private bool usedBlast;
	public GameObject boostFX;
	public float boostAmount = 1f;
	public override void FlipDirection() {
		if(activated && !airBorn) {
			reverseDir = true;
			speedStore = 0f;
			rb.velocity = rb.velocity.normalized * speed;
		} else if(!usedBlast){
			usedBlast = true;
			rb.velocity = (rb.velocity.magnitude + boostAmount) * rb.velocity.normalized;
			GameObject fx = Instantiate(boostFX, transform.position, Quaternion.identity);
			Destroy(fx, 2f);
		}
	}
	public virtual void FixedUpdate() {
		base.FixedUpdate();
		if(usedBlast && activated && !airBorn) {
			usedBlast = false;
		}
	}
}
