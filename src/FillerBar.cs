using UnityEngine;

/// <summary>
/// A bar that shows value between min and max by scaling its fill on x (the whole fill at max,
/// none at min).
/// </summary>
public class FillerBar : MonoBehaviour {

	public float min = 0f;
	public float max = 1f;
	public float value = 1f;
	// The part that is scaled; the bar itself when none is set.
	public Transform fill;

	void Awake () {
		if (fill == null) fill = transform;
	}

	public void updateBar (float newValue) {
		value = newValue;
		Vector3 scale = fill.localScale;
		scale.x = Mathf.Clamp01((value - min) / (max - min));
		fill.localScale = scale;
	}
}
