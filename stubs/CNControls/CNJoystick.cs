// Stand-in for the CN Controls asset's joystick: a finger that comes down on the left half of the
// screen grabs it; its drag from where it came down, over 100 pixels to full deflection, is sent
// each frame as a vector of length at most 1.
using System;
using UnityEngine;

public class CNJoystick : MonoBehaviour
{
	const float Radius = 100f;

	public event Action<Vector3> JoystickMovedEvent;
	public event Action FingerTouchedEvent;
	public event Action FingerLiftedEvent;
	public event Action<Touch> FingerTouchedRefEvent;

	int finger = -1;
	Vector3 origin;

	void Update()
	{
		bool held = false;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			Vector3 p = t.position;
			if (finger == -1 && t.phase == TouchPhase.Began && p.x < Screen.width / 2f) {
				finger = t.fingerId;
				origin = p;
				if (FingerTouchedEvent != null) FingerTouchedEvent();
				if (FingerTouchedRefEvent != null) FingerTouchedRefEvent(t);
			}
			if (t.fingerId != finger) continue;
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) break;
			held = true;
			Vector3 drag = (p - origin) / Radius;
			drag.z = 0;
			if (drag.magnitude > 1) drag = drag.normalized;
			if (JoystickMovedEvent != null) JoystickMovedEvent(drag);
		}
		if (!held && finger != -1) {
			finger = -1;
			if (FingerLiftedEvent != null) FingerLiftedEvent();
		}
	}
}
