/*
 * Makes the main camera follow this object's x and y, keeping its starting depth.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraProto : MonoBehaviour {
    private float camZ;

    public float speed = 1.0f;

    private void Start() {
        camZ = Camera.main.transform.position.z;
    }

    private void Update() {

    }

    private void FixedUpdate() {
        Vector3 targetPos = new Vector3(transform.position.x, transform.position.y, camZ);
        // Moving a speed-scaled fraction of the gap each step makes the camera trail smoothly.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position,
            targetPos, Time.deltaTime * speed);
    }
}
