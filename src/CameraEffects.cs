using UnityEngine;
using System.Collections;

/// <summary>
/// On the camera holder (tag "cameraholder"): shakes it briefly, hard when the player is hit and
/// lightly when the player fires, then puts it back where it was.
/// </summary>
public class CameraEffects : MonoBehaviour {

	public float hitShake = 1f;
	public float fireShake = 0.3f;
	public float shakeTime = 0.3f;

	Vector3 restPosition;
	bool shaking;

	public void hitShakeCamera () {
		shake(hitShake);
	}

	public void fireShakeCamera () {
		shake(fireShake);
	}

	void shake (float amount) {
		// A new shake replaces a running one, around the same resting place.
		if (!shaking) restPosition = transform.localPosition;
		StopAllCoroutines();
		StartCoroutine(Shake(amount));
	}

	IEnumerator Shake (float amount) {
		shaking = true;
		for (float t = 0; t < shakeTime; t += Time.deltaTime)
		{
			transform.localPosition = restPosition + Random.insideUnitSphere * amount;
			yield return null;
		}
		transform.localPosition = restPosition;
		shaking = false;
	}
}
