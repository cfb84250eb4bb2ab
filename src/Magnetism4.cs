/*
 * Makes a 2D rigidbody cling to and travel along colliders on the "Magnet" layer. While Activated,
 * each FixedUpdate turns gravity off and casts numCasts rays around the body out to radius. The
 * hit normals are averaged and turned into a tangent that follows the current velocity, or is
 * reversed after FlipDirection. That tangent is then nudged toward hoverHeight from the mean hit
 * point, and velocity is lerped toward the result. With no hits the body counts as airborne and
 * falls under gravityScale. speedStore keeps the highest speed reached so the body does not slow
 * down along the surface.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Magnetism4 : MonoBehaviour {

    public bool debug = false;

    public float speed = 1;
    public float radius = 5;
    public int numCasts = 8;
    public float gravityScale = 0.5f;
    public float hoverHeight = 3;

    /// <summary>
    /// Scales how strongly the gap between the actual distance and hoverHeight pushes along the
    /// surface normal.
    /// </summary>
    public float hoverCorrectFactor = 0.25f;

    public float accelerationFactor = 1;

    /// <summary>
    /// Set by FlipDirection and held until the tangent no longer points the same way as prevDir.
    /// </summary>
    protected bool reverseDir = false;

    protected bool activated = false;

    protected bool airBorn = false;

    protected Rigidbody2D rb;

    public virtual bool Activated {
        get { return activated; }
        set {   activated = value; }
    }

    protected Vector2 prevDir = Vector2.zero;

    protected Vector2 velCorrection = Vector2.zero;

    /// <summary>
    /// Ratchets upward in UpdateMagnet; it is cleared by FlipDirection and deactivation, and raised
    /// by BoostSpeed.
    /// </summary>
    protected float speedStore = 0;

    public virtual void Start() {
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = gravityScale;
    }

    public virtual void FlipDirection() {
        if (!activated || airBorn)
            return;
        // The flip is ignored in the air or when inactive; velocity is rescaled to the base speed,
        // keeping its direction.
        reverseDir = true;
        speedStore = 0;
        rb.velocity = rb.velocity.normalized * speed;
    }

    public virtual void UpdateMagnet() {
        airBorn = true;

        // For example, 8 casts are spaced 45° apart, starting from straight up.
        float angleOffset = 360f / numCasts;
        Vector2 avgNormal = Vector2.zero;
        Vector2 avgCastPoint = Vector2.zero;
        velCorrection = Vector2.zero;
        int numValid = 0;
        LayerMask lm = LayerMask.GetMask("Magnet");

        List<GameObject> touchedObjs = new List<GameObject>();

        for (int i = 0; i < numCasts; i++) {
            Vector2 dir = RotateVector(Vector2.up, angleOffset * i);

            if(debug)
                Debug.DrawRay(transform.position, dir * radius, Color.red);

            RaycastHit2D hit;
            if (hit = Physics2D.Raycast(transform.position, dir, radius, lm)) {
                airBorn = false;

                if (!touchedObjs.Contains(hit.transform.gameObject)) {
                    Rigidbody2D hitRB = hit.transform.gameObject.GetComponent<Rigidbody2D>();
                    if (hitRB) {
                        touchedObjs.Add(hit.transform.gameObject);
                    }
                }
                    

                // Every hit counts toward the averages, including several hits on the same
                // collider.
                avgNormal += hit.normal;
                avgCastPoint += hit.point;
                numValid++;
            }
        }

        // A zero sum also occurs when opposite normals cancel exactly, and that case is treated
        // like having no contact.
        if (avgNormal == Vector2.zero) {
            rb.gravityScale = gravityScale;
            return;
        }

        avgNormal = avgNormal.normalized;
        avgCastPoint /= numValid;

        Vector2 normToAvg = avgNormal;
        // Rotating the normal by 90° gives a surface tangent, which is flipped if it opposes the
        // velocity so the body keeps its travel direction.
        avgNormal = RotateVector(avgNormal, 90);

        if (Vector2.Dot(avgNormal, rb.velocity.normalized) < 0)
            avgNormal = RotateVector(avgNormal, 180);

        if (avgNormal == Vector2.zero)
            avgNormal = prevDir;

        // prevDir stores the unreversed tangent, so the reverse test below compares like with
        // like.
        Vector2 prevStore = avgNormal;

        if (reverseDir) {
            //If it hasn't finished, keep trying to go the reverse dir
            if (Vector2.Dot(avgNormal, prevDir) > 0) {
                avgNormal = RotateVector(avgNormal, 180);
            } else {
                reverseDir = false;
            }
        }

        prevDir = prevStore;

        // Example: hoverHeight 3, distance 2, factor 0.25 gives 0.1 × 1 × 0.25 = 0.025 along the
        // normal, away from the surface; beyond 3 the sign flips and it pulls toward the surface.
        normToAvg = 0.1f * ((hoverHeight - Vector2.Distance(transform.position, avgCastPoint)) * hoverCorrectFactor * (normToAvg));

        if(debug)
            Debug.DrawRay(transform.position, avgNormal, Color.green);

        // The target speed is never below speed or the stored value.
        speedStore = Mathf.Max(rb.velocity.magnitude, speed, speedStore);

        float speedToSet = speedStore;

        // Inside FixedUpdate, Time.deltaTime is the fixed step; e.g. 0.02 × 1 closes 2% of the gap
        // per step.
        rb.velocity = Vector2.Lerp(rb.velocity, (normToAvg + avgNormal).normalized * speedToSet,
            Time.deltaTime * accelerationFactor);
    }

    public void BoostSpeed(float amount) {
        // Sets the stored speed directly; the Max in the next UpdateMagnet keeps it unless the
        // body is already faster.
        speedStore = rb.velocity.magnitude + amount;
    }

    public virtual void FixedUpdate() {
        if (activated) {
            rb.gravityScale = 0;
            UpdateMagnet();
        } else {
            // Deactivating clears the speed ratchet and any pending flip and restores gravity.
            speedStore = 0;
            reverseDir = false;
            rb.gravityScale = gravityScale    ;
        }
    }

    protected Vector2 RotateVector(Vector2 v, float degrees) {
        // Rotates about the z axis; positive degrees turn counterclockwise.
        return Quaternion.Euler(0, 0, degrees) * v;
    }
}
