/*
 * Swings an Image's colour back and forth between color1 and color2 along a sine wave over time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelGlow : MonoBehaviour {

    public Color color1 = Color.white;
    public Color color2 = Color.black;

    public float speed = 1;

    private int curCol = 0;

    private Image panel;

    // Use this for initialization
    void Start () {
        panel = GetComponent<Image>();
        panel.color = color1;
    }
	
	// Update is called once per frame
	void Update () {
        UpdateGlow();
    }

    private void UpdateGlow() {
        // Maps sin's −1..1 range to 0..1; one full cycle takes 2π/speed seconds, about 6.3 s at
        // speed 1.
        float sinAlong = (1 + Mathf.Sin(Time.time * speed)) / 2f;

        panel.color = Color.Lerp(color1, color2, sinAlong);
    }
}
