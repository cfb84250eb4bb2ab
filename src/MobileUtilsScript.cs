/*
 * A looping coroutine counts frames over each interval of about `frequency` seconds and stores the
 * rounded rate. OnGUI draws that rate in green near the top-right corner.
 */
using UnityEngine;
using System.Collections;

public class MobileUtilsScript : MonoBehaviour {

    private int FramesPerSec;

    private float frequency = 1;

    private string fps;

    // Use this for initialization
    void Start () {
        StartCoroutine(FPS());
    }
	
    private IEnumerator FPS()
    {
        for (; ; )
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            // Real time since startup is used for the measured span; e.g. 58 frames over 1.002 s
            // rounds to 58.
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            fps = string.Format("FPS: {0}", Mathf.RoundToInt(frameCount / timeSpan));
        }
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.fontSize = 20;
        style.normal.textColor = Color.green;
        // The label starts 200 px left of the right edge and 20 px down.
        GUI.Label(new Rect(Screen.width - 200, 20, 600, 100), fps, style);
    }
}
