/*
 * Emits particles in proportion to how far the root object moved in x and y since the previous
 * physics step.
 */
using UnityEngine;

public class PlasmaPlayer : MonoBehaviour {
	private Transform player;
	public float emitRate = 1;

	private Vector2 prevPos = Vector2.zero;

	// Use this for initialization
	void Start () {
		player = transform.root;

		prevPos = player.position;

	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if (player != null) {
			float displacement = Vector2.Distance (prevPos, player.position);
			float velocity = displacement / Time.deltaTime;

			// For example, 0.1 units in 0.02 s is speed 5, and with emitRate 2 that gives 10
			// particles. The cast truncates, so a product below 1 emits nothing.
			int emitCount = (int)(velocity * emitRate);
			GetComponent<ParticleSystem> ().Emit (emitCount);

			prevPos = player.position;
		}

	
	}
}
