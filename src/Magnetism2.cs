/*
 * While activated, each frame finds the nearest Magnet-tagged collider within radius, raycasts
 * toward it and sets the body's velocity along the hit surface, choosing the side that agrees with
 * current motion.
 */
using System;
using UnityEngine;

public class Magnetism2 : MonoBehaviour {
    private bool activated = false;
    public bool Activated {
        get { return activated; }
        set { activated = value; }
    }

    private Rigidbody2D rb;
    // Changes how fast our object changes direction
    public float speed = 1.0f;

    public float radius = 5.0f;

    private void Start() {
        rb = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Returns the nearest Magnet-tagged collider to pt, or null with a warning when none is
    /// tagged.
    /// </summary>
    private Collider2D GetClosestMagnet(Collider2D[] colliders, Vector2 pt) {
        Collider2D closestMagnet = new Collider2D();
        float closestDist = float.MaxValue;

        foreach(Collider2D collider in colliders) {
            if (collider.tag.Equals("Magnet")) {
                float dist = Vector2.Distance(collider.transform.position, pt);
                if (dist < closestDist) {
                    closestMagnet = collider;
                    closestDist = dist;
                }
            }
        }

        if (closestDist != float.MaxValue) {
            return closestMagnet;
        }
        Debug.LogWarning("No closest magnet!");
        return null;
    }

    private void UpdateMagnet() {
        // Get nearest magnet
        Collider2D[] magnets = Physics2D.OverlapCircleAll(transform.position, radius);
        // With no collider or no magnet in range, velocity is left unchanged this frame.
        if (magnets.Length == 0) {
            return;
        }
        Collider2D closestMagnet = GetClosestMagnet(magnets, transform.position);
        if (closestMagnet == null) {
            return;
        }

        Debug.Log(closestMagnet.name);

        if (closestMagnet != null) {
            Vector2 closestPoint = closestMagnet.transform.position;
            Vector2 dirToMagnet = closestMagnet.transform.position - transform.position;
            RaycastHit2D rayHit;
            Vector2 normal = Vector2.zero;
            // On a miss normal stays zero, so velocity below becomes zero.
            if (rayHit = Physics2D.Raycast(transform.position, dirToMagnet, Mathf.Infinity)) {
                normal = rayHit.normal;
            }
            Debug.DrawRay(closestPoint, normal * radius, Color.red);
            // A 90-degree turn of the surface normal points along the surface.
            normal = RotateVector(normal, 90.0f);
            // check if direction is viable
            if (Vector2.Dot(normal, rb.velocity.normalized) < 0.0f) {
                // A negative dot means the tangent opposes current motion, so flipping it keeps
                // the travel direction.
                normal = RotateVector(normal, 180.0f);
            }
            
            Debug.DrawRay(transform.position, normal, Color.green);
            rb.velocity = normal * speed;
        }
    }

    private void Update() {
        if (activated) {
            UpdateMagnet();
        }
    }

    /// <summary>
    /// Rotates about z; for example (1,0) by 90 degrees gives (0,1).
    /// </summary>
    private Vector2 RotateVector(Vector2 v, float degrees) {
        return Quaternion.Euler(0, 0, degrees) * v;
    }
}
