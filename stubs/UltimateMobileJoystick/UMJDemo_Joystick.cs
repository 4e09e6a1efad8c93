// Stand-in for the Ultimate Mobile Joystick asset's demo joystick: the stick sits at its
// transform's x, y taken as screen fractions (as a GUI texture does); a finger that comes down on
// the same half of the screen holds it. JSK_Direction is the finger's offset from the stick in
// pixels, at most 100 long, and JSK_TouchForce that length (0 when untouched).
using UnityEngine;

public class UMJDemo_Joystick : MonoBehaviour
{
	const float Radius = 100f;

	public Vector3 JSK_Direction;
	public float JSK_TouchForce;

	int finger = -1;

	void Update()
	{
		Vector3 centre = new Vector3(transform.position.x * Screen.width, transform.position.y * Screen.height, 0);
		bool left = centre.x < Screen.width / 2f, held = false;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			Vector3 p = t.position;
			if (finger == -1 && t.phase == TouchPhase.Began && (p.x < Screen.width / 2f) == left) finger = t.fingerId;
			if (t.fingerId != finger) continue;
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) break;
			held = true;
			Vector3 d = p - centre;
			d.z = 0;
			JSK_Direction = d.magnitude > Radius ? d.normalized * Radius : d;
		}
		if (!held) { finger = -1; JSK_Direction = Vector3.zero; }
		JSK_TouchForce = JSK_Direction.magnitude;
	}
}
