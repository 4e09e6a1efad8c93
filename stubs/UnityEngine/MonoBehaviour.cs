// Part of the plain stand-in for the Unity 4 engine: MonoBehaviour (coroutines, Invoke, print) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal int kind, frame; // kind: 0 next frame, 1 fixed step, 2 end of frame, 3 seconds, 4 another coroutine
		internal double until;
		internal List<Coroutine> waiters = new List<Coroutine>();

		internal void Step()
		{
			if (done) return;
			object cur;
			try
			{
				if (!routine.MoveNext()) { Finish(); return; }
				cur = routine.Current;
			}
			catch (Exception e) { Host.LogException(e); Finish(); return; }
			frame = Time.frameCount;
			kind = 0;
			if (cur is WaitForSeconds) { kind = 3; until = Host.time + ((WaitForSeconds)cur).seconds; }
			else if (cur is WaitForFixedUpdate) kind = 1;
			else if (cur is WaitForEndOfFrame) kind = 2;
			else if (cur is Coroutine && !((Coroutine)cur).done) { kind = 4; ((Coroutine)cur).waiters.Add(this); }
		}

		internal void Finish()
		{
			if (done) return;
			done = true;
			owner.routines.Remove(this);
			foreach (Coroutine w in waiters) if (!w.done && w.kind == 4) w.Step();
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator it = Host.Call(this, methodName, value, false) as IEnumerator;
			if (it == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Run(it, methodName);
		}
		internal Coroutine Run(IEnumerator routine, string method)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine, method = method };
			routines.Add(c);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.ToArray()) if (c.method == methodName) c.Finish(); }
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Finish(); }

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Pending { target = this, method = methodName, at = Host.time + time }); }
		public void CancelInvoke() { Host.invokes.RemoveAll(p => p.target == (object)this); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(p => p.target == (object)this && p.method == methodName); }
	}
}
