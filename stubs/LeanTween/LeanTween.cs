// Stand-in for the LeanTween tweening asset: tweens of position and rotation, stepped each frame
// through the engine's frame hook (Host.OnFrame), calling back when done.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuart, easeOutBack }

public static class LeanTween
{
	public static LTDescr move(GameObject go, Vector3 to, float time) { return Add(go, time, t => t.position, (t, v) => t.position = v, to, false); }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return Add(go, time, t => t.localPosition, (t, v) => t.localPosition = v, to, false); }
	public static LTDescr moveY(GameObject go, float to, float time) { return Add(go, time, t => t.position, (t, v) => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, to, 0), false); }
	public static LTDescr moveLocalY(GameObject go, float to, float time) { return Add(go, time, t => t.localPosition, (t, v) => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(0, to, 0), false); }
	public static LTDescr rotate(GameObject go, Vector3 to, float time) { return Add(go, time, t => t.eulerAngles, (t, v) => t.eulerAngles = v, to, true); }
	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) { return Add(go, time, t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, to, true); }
	// Spins by plain values, so a target past 360 turns the object several times.
	public static LTDescr rotateY(GameObject go, float to, float time) { return Add(go, time, t => t.eulerAngles, (t, v) => t.eulerAngles = new Vector3(t.eulerAngles.x, v.y, t.eulerAngles.z), new Vector3(0, to, 0), false); }

	static LTDescr Add(GameObject go, float time, Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 to, bool shortestAngles)
	{
		if (!hooked) { hooked = true; Host.OnFrame += Step; }
		LTDescr d = new LTDescr { go = go, time = time, get = get, set = set, to = to, shortest = shortestAngles };
		tweens.Add(d);
		return d;
	}

	static bool hooked;
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static void Step(float dt)
	{
		foreach (LTDescr d in tweens.ToArray())
			if (d.Step(dt)) tweens.Remove(d);
	}

	internal static float Ease(LeanTweenType type, float t)
	{
		switch (type) {
		case LeanTweenType.easeInQuart: return t * t * t * t;
		case LeanTweenType.easeOutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
		default: return t;
		}
	}
}

// One running tween; the setters return it so calls can be chained.
public class LTDescr
{
	internal GameObject go;
	internal float time, delay, passed;
	internal Func<Transform, Vector3> get;
	internal Action<Transform, Vector3> set;
	internal Vector3 from, to;
	internal bool shortest, started;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	// The start angle moved by whole turns to lie within half a turn of the target.
	static float Near(float a, float b) { return b + ((a - b) % 360 + 540) % 360 - 180; }

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }

	// Advances by dt; true when the tween is over.
	internal bool Step(float dt)
	{
		if (go == null) return true;
		if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; }
		Transform tr = go.transform;
		if (!started) {
			started = true;
			from = get(tr);
			if (shortest) from = new Vector3(Near(from.x, to.x), Near(from.y, to.y), Near(from.z, to.z));
		}
		passed += dt;
		float k = time > 0 ? Mathf.Clamp01(passed / time) : 1;
		set(tr, from + (to - from) * LeanTween.Ease(ease, k));
		if (k < 1) return false;
		if (onComplete != null) onComplete();
		return true;
	}
}
