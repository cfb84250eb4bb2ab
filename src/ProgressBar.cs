using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Circular fill on this Image, with the percent shown by a Text on the first child.
/// </summary>
public class ProgressBar : MonoBehaviour {
    private Image circle;
    private Text text;

    void Start() {
        circle = GetComponent<Image>();
        text = transform.GetChild(0).GetComponent<Text>();
    }
        
    void Update() {
    
    }

    /// <summary>
    /// Input is clamped to 0..1, so out-of-range progress never overfills or underfills.
    /// </summary>
    public void SetValue(float value) {
        // #NOTE:
        // Because we are dealing with an Async operation, sometimes Unity will call SetValue when an object is
        // not completely instantiated, which will cause a really odd error where the text component is null.
        // This seems to happen only rarely, and at specific points in the loading, so the components are
        // fetched again here if they are missing.
        if (circle == null) circle = GetComponent<Image>();
        if (text == null) text = transform.GetChild(0).GetComponent<Text>();

        // Clamp the value for safety.
        float val = Mathf.Max(Mathf.Min(value, 1), 0);

        // Get the app loading progress in decimal percentage.
        int disp = (int)Mathf.Floor(val * 100f);
        
        // Sets the fill amount of our circle to the value set.
        circle.fillAmount = val;
        // The percentage is floored, so 0.999 shows 99 and only 1 shows 100.
        text.text = disp.ToString();
    }
}
