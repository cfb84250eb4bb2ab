/*
 * A ball variant that can rewind instead of dying. While alive, FixedUpdate samples position and
 * velocity into two bounded queues. KillPlayer runs RewindTime instead of the base death when the
 * queue is full, the cooldown has passed and respawnMenu is false. The rewind hides the ball and
 * turns off its collider, light and physics, glides it back to the oldest sample, then restores it
 * with that sample's velocity.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NeutrinoAbility : BallManager {
	public GameObject playerVisuals;
	public GameObject rebirthEffect;

	public int maxQueueSize = 20;
	public int frameSkip = 5;
	public float coolDown = 10f;
	private float startZ = -0.5f;

	private Queue<Vector2> positions;
	private Queue<Vector2> velocities;
	private int frameCounter;

	private float origGrav = 1f;
	/// <summary>
	/// Starting at -100 lets the first rewind pass the cooldown check whenever coolDown is under
	/// 100 seconds.
	/// </summary>
	private float lastUseTime = -100f;

	private Rigidbody2D rb;

	public override void Start() {
		base.Start();
		rb = GetComponent<Rigidbody2D>();
		startZ = transform.position.z;
		positions = new Queue<Vector2>();
		velocities = new Queue<Vector2>();
		origGrav = rb.gravityScale;
	}

	public override void KillPlayer(bool respawnMenu = false) {
		// With the defaults, 20 samples taken every sixth step need about 120 physics steps of
		// history. Clearing isAlive stops recording and makes a repeat base KillPlayer call return
		// early.
		if(positions.Count == maxQueueSize && Time.time - lastUseTime > coolDown && !respawnMenu) {
			isAlive = false;
			StartCoroutine(RewindTime());
		} else {
			base.KillPlayer(respawnMenu);
		}
	}

	private IEnumerator RewindTime() {
		//set up new state here
		Vector3 prevPos = positions.Dequeue();
		Vector2 prevVel = velocities.Dequeue();
		positions.Clear();
		velocities.Clear();
		GameObject effect = Instantiate(deathEffect, transform.position, Quaternion.identity);
		Destroy(effect, 5f);
		GetComponent<InputController>().enabled = false;
		playerVisuals.SetActive(false);
		GetComponent<CircleCollider2D>().enabled = false;
		GetComponent<Magnetism4>().Activated = false;
		GetComponent<Light>().enabled = false;
		rb.velocity = Vector2.zero;
		rb.gravityScale = 0f;
		// With simulation off, physics cannot move the ball while its transform is moved by hand.
		rb.simulated = false;
		yield return new WaitForSeconds(.5f);
		// Samples are stored as Vector2, so z would otherwise come back as 0; the original depth
		// is restored.
		prevPos.z = startZ;
		while(Vector2.Distance(transform.position, prevPos) > .01f) {
			// The ball glides back at 10 units per second.
			transform.position = Vector3.MoveTowards(transform.position, prevPos, Time.deltaTime * 10f);
			yield return null;
		}
		//enact state effects here
		GameObject fx = Instantiate(rebirthEffect, transform.position, Quaternion.identity);
		Destroy(fx, 4f);
		yield return new WaitForSeconds(.5f);
		//reset state here.
		GetComponent<InputController>().enabled = true;
		playerVisuals.SetActive(true);
		GetComponent<CircleCollider2D>().enabled = true;
		GetComponent<Light>().enabled = true;
		rb.simulated = true;
		rb.gravityScale = origGrav;
		rb.velocity = prevVel;
		isAlive = true;
		lastUseTime = Time.time;
	}

	private void FixedUpdate() {
		if(isAlive) {
			// The counter climbs to frameSkip before recording, so frameSkip 5 records on every
			// sixth physics step.
			if(frameCounter >= frameSkip) {
				frameCounter = 0;
				RecordState();
			} else {
				++frameCounter;
			}
		}
	}

	private void RecordState() {
		// The oldest entry is dropped from both queues together, which keeps them the same length
		// and aligned.
		if(positions.Count >= maxQueueSize) {
			positions.Dequeue();
			velocities.Dequeue();
		}
		positions.Enqueue(transform.position);
		velocities.Enqueue(rb.velocity);
	}

}
