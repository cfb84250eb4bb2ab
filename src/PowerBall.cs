/*
 * Does nothing until StartChasing sets a target. It then moves toward the target each frame, and
 * within 0.1 units it boosts a Player through Magnetism4 or powers a PowerContainer, then calls
 * KillThis. It also calls KillThis after chasing for longer than maxLifeTime seconds. Subclasses
 * override KillThis to change what dying does.
 */
using UnityEngine;

public class PowerBall : MonoBehaviour {

	public float speedBoost = 1;
	public float moveSpeed = 1;
	public GameObject deathEffect;

	protected bool isChasing = false;
	protected Transform target;
	public float maxLifeTime = 5;
	protected float lifeTime = 0;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		UpdateChase ();
	
	}

	void UpdateChase() {

		if (isChasing) {

			transform.position = Vector3.MoveTowards (transform.position, target.position, moveSpeed * Time.deltaTime);

			if (Vector3.Distance (transform.position, target.position) < 0.1f) {

				if (target.tag.Equals ("Player")) {

					target.GetComponent<Magnetism4> ().BoostSpeed (speedBoost);

				} else if (target.tag.Equals ("PowerContainer")) {

					target.GetComponent<PowerContainer> ().SetPowered (true);

				}
				KillThis ();

			}

			// The lifetime only counts up while the ball is chasing.
			lifeTime += Time.deltaTime;

			if (lifeTime > maxLifeTime) {
				KillThis ();
			}
		}
	}

	public virtual void KillThis() {

		GameObject effect = Instantiate (deathEffect, transform.position, Quaternion.identity);

		// The spawned effect removes itself after 1.5 seconds.
		Destroy (effect, 1.5f);
		Destroy (gameObject);
	}

	public void StartChasing(Transform transform) {
		target = transform;
		isChasing = true;
		// Adds the target's speed at the moment the chase starts, and this is never recomputed.
		// For example, moveSpeed 2 plus a target speed of 3 gives 5.
		moveSpeed += target.GetComponent<Rigidbody2D> ().velocity.magnitude;
	}
}
