/*
 * Snaps a horizontal ScrollRect to the nearest step when a drag ends, using a step size derived
 * from the number of content children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelScrollView : MonoBehaviour {

    public RectTransform content;
    public float discreteSpacing;
    public float centerOffset;

    private ScrollRect thisRect;
    private float spacing;
    
    // Use this for initialization
    void Start () {
        thisRect = GetComponent<ScrollRect>();

        // For example, 5 children give 1/5 + 0.0645 = 0.2645.
        spacing = 1 / (float)content.childCount + 0.0645f;

        Debug.Log(spacing);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Draggin() {

    }

    public void EndDrag() {
        Debug.Log(Mathf.RoundToInt(thisRect.horizontalNormalizedPosition / spacing));
        // Rounds position/spacing to a whole step and adds a fixed offset; e.g. 0.6 / 0.2645 ≈
        // 2.27 → 2, giving 0.129 + 0.529 = 0.658.
        thisRect.horizontalNormalizedPosition = 0.129f + spacing * Mathf.RoundToInt(thisRect.horizontalNormalizedPosition / spacing);
    }
}
