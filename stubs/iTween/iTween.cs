// Stand-in for the iTween animation asset: MoveBy and RotateBy (optionally ping-ponging forever)
// and ScaleTo, each run by an iTween component added to the animated object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { pingPong }
	public enum EaseType { easeInOutSine }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Moves by x, y, z in the object's own axes.
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, 0, 1); }
	// Rotates by x, y, z whole turns about the object's own axes.
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, 1, 360); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = 2; t.amount = scale; t.time = time;
	}

	static void Launch(GameObject target, Hashtable args, int kind, float unit)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.amount = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z")) * unit;
		if (args.ContainsKey("time")) t.time = Get(args, "time");
		t.pingPong = Equals(args["looptype"], LoopType.pingPong);
		t.sine = Equals(args["easetype"], EaseType.easeInOutSine);
	}

	static float Get(Hashtable h, string key) { return h.ContainsKey(key) ? Convert.ToSingle(h[key]) : 0; }

	int kind;
	Vector3 amount, applied, start;
	float time = 1, passed;
	bool pingPong, sine, started;

	void Update()
	{
		if (!started) { started = true; start = transform.localScale; }
		passed += Time.deltaTime;
		float k = time > 0 ? passed / time : 1;
		bool done = !pingPong && k >= 1;
		if (done) k = 1;
		else if (pingPong) { k %= 2; if (k > 1) k = 2 - k; }
		// easeInOutSine when asked, else iTween's default easeOutExpo.
		float e = sine ? -0.5f * (Mathf.Cos(Mathf.PI * k) - 1) : (k >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * k));
		if (kind == 2) transform.localScale = start + (amount - start) * e;
		else {
			Vector3 v = amount * e, d = v - applied;
			applied = v;
			if (kind == 0) transform.Translate(d); else transform.Rotate(d);
		}
		if (done) Destroy(this);
	}
}
