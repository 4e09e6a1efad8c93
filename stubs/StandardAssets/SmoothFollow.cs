// Stand-in for the Standard Assets camera script SmoothFollow: keeps the camera distance behind
// and height above its target, easing into the target's heading and height, looking at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;

	void LateUpdate()
	{
		if (!target) return;
		float angle = transform.eulerAngles.y, wanted = target.eulerAngles.y;
		angle += (((wanted - angle) % 360 + 540) % 360 - 180) * Mathf.Clamp01(rotationDamping * Time.deltaTime);
		float y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
		Vector3 pos = target.position - Quaternion.Euler(0, angle, 0) * Vector3.forward * distance;
		transform.position = new Vector3(pos.x, y, pos.z);
		transform.LookAt(target);
	}
}
