// Each test starts from a fresh engine, a fresh player and fresh game statics, with the example's
// scenes registered as the game's levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest
{
	protected const float Dt = 1f / 30f;
	static Dictionary<FieldInfo, object> firstValues;

	protected GameTest ()
	{
		Environment.SetEnvironmentVariable ("PLAYERPREFS_PATH", Path.Combine (Path.GetTempPath (), "game-tests-prefs-" + Environment.ProcessId + ".txt"));
		Host.Quiet = true;
		Host.Reset ();
		// The game's own statics (and the services' test switches) back to their first values,
		// their kept lists emptied; the tween assets keep their frame hooks.
		if (firstValues == null) {
			firstValues = new Dictionary<FieldInfo, object> ();
			foreach (Type t in typeof (MainMenu).Assembly.GetTypes ()) {
				if (t.Namespace != null || t.IsGenericTypeDefinition || t == typeof (LeanTween) || t == typeof (iTween) || t == typeof (ObjectPool))
					continue;
				RuntimeHelpers.RunClassConstructor (t.TypeHandle);
				foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral)
						firstValues [f] = f.GetValue (null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> v in firstValues) {
			if (!v.Key.IsInitOnly)
				v.Key.SetValue (null, v.Value);
			if (v.Value is IList && !(v.Value is Array))
				((IList)v.Value).Clear ();
			else if (v.Value is IDictionary)
				((IDictionary)v.Value).Clear ();
		}
		Scenes.RegisterAll ();
	}

	protected static void Frames (int count)
	{
		Host.Frames (count, Dt);
	}

	protected static void Seconds (float seconds)
	{
		Host.Frames ((int)Math.Ceiling (seconds / Dt), Dt);
	}

	// Loads a level as the engine would and runs its first frames.
	protected static void Load (string level, int frames = 30)
	{
		Application.LoadLevel (level);
		Frames (frames);
	}

	// The ship level as its scene holds it, after its first frames.
	protected static ShipLevel ShipLevel1 (int frames = 30)
	{
		Load ("ShipLevel1", frames);
		return Scenes.Level;
	}

	// A menu button pressed, then time for its panels to move.
	protected static void Press (string button, float seconds = 1.5f)
	{
		Scenes.Menu.Press (button);
		Seconds (seconds);
	}

	protected static bool Shown (AnimateTweenUsingPositionArray panel)
	{
		return panel.transform.localPosition == panel.positionTarget [0];
	}

	// A hit as a rocket delivers it.
	protected static void Hit (Component unit, float damage)
	{
		unit.gameObject.SendMessage ("getHitWithDamage", damage);
	}

	// A key pressed for one frame, then released.
	protected static void Tap (KeyCode key)
	{
		Host.SetKey (key, true);
		Frames (1);
		Host.SetKey (key, false);
		Frames (1);
	}
}
