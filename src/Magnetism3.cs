using UnityEngine;

public class Magnetism3 : MonoBehaviour {
	/*
	When there is something magnetic (we will use a new layer: Magnet) in the flipsetter, this script will loop through
	a certain number of raycasts in all different directions around the robot. If a raycast hit something magnetic, we
	will rotate its hit normal, make it point in the direction of the robot's current velocity, then multiply it by a
	certain speed. This speed will be the amount that the robot is forced toward Clockwise/Counterclockwise.
	*/
	public bool debug = false;
	private bool activated = false;
	public bool Activated {
		get { return activated; }
		set { activated = value; }
	}

	private Rigidbody2D rb;

	public float speed = 1;
	public float radius = 5;
	public int numCasts = 8;

	// Start is called before the first frame update
	void Start() {
		rb = GetComponent<Rigidbody2D>();
	}

	void UpdateMagnet() {
		// 8 casts are 45 degrees apart, starting straight up. If numCasts is zero, no cast runs
		// and the method returns below.
		float angle = 360f / numCasts;
		RaycastHit2D closest = new RaycastHit2D();
		float distance = float.MaxValue;

		var mask = LayerMask.GetMask("Magnet");
		for (int i = 0; i < numCasts; i++) {
			Vector2 dir = RotateVector(Vector2.up, angle * i);

			if (debug) Debug.DrawRay(transform.position, dir * radius, Color.red);
			RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, radius, mask);

			if (hit && hit.distance < distance) {
				distance = hit.distance;
				closest = hit;
			}
		}

		// No cast hit a Magnet-layer collider, so velocity is left as it is.
		if (distance == float.MaxValue) return;

		Vector2 importantNormal = closest.normal;
		if (debug) Debug.DrawRay(closest.point, importantNormal * radius, Color.red);

		// Turning the unit normal 90 degrees gives a tangent along the surface. A body at rest
		// makes the dot below 0, so it keeps this direction.
		importantNormal = RotateVector(importantNormal, 90);
		// If we are moving backwards back to the point of hit, swap direction
		if (Vector2.Dot(importantNormal, rb.velocity.normalized) < 0) {
			importantNormal = RotateVector(importantNormal, 180);
		}

		if (debug) Debug.DrawRay(transform.position, importantNormal, Color.green);

		// Velocity is replaced, not added to, so the body moves at exactly speed.
		rb.velocity = importantNormal * speed;
	}

	void FixedUpdate() {
		if (activated) UpdateMagnet();
	}

	Vector2 RotateVector(Vector2 v, float degrees) {
		return Quaternion.Euler(0, 0, degrees) * v;
	}
}
