/*
 * Standalone attraction prototype. The body launches upward at startSpeed, then each physics step
 * pulls it toward the nearest bounds point of every collider tagged Magnet within radius.
 */
using UnityEngine;

public class MagnetPrototype : MonoBehaviour {

	private Rigidbody2D rb;
	public float radius = 5f;
	public float strength = 1f;
	public float startSpeed = 10f;

	void Start () {
		rb = GetComponent<Rigidbody2D>();
		rb.velocity = new Vector2(0,startSpeed);
	}
	
	void FixedUpdate () {
		// Applies force every physics step to each collider tagged "Magnet" within radius.
		Collider2D[] touching = Physics2D.OverlapCircleAll(transform.position, radius);
		foreach(Collider2D col in touching) {
			if(col.tag.Equals("Magnet")) {
				Vector2 closestPoint = col.bounds.ClosestPoint((Vector2)transform.position);
				Vector2 diffDir = (closestPoint - (Vector2)transform.position).normalized;
				Debug.DrawRay(transform.position, diffDir * radius, Color.red);
				float d = Vector2.Distance(transform.position, closestPoint);
				// Clamping the distance at 1 caps the force at strength. For example, strength 1
				// at distance 2 gives 0.25, while distance 0.5 is treated as 1 and gives 1.
				d = Mathf.Max(d, 1f);
				float force = strength / Mathf.Pow(d,2f);
				rb.AddForce(diffDir * force);
			}
		}
	}

	void Update() {
	}
	
}
