using UnityEngine;
using System;

/// <summary>
/// Energy for missions: ten units, one spent per mission, one coming back every ten minutes.
/// Saved in PlayerPrefs as the value at a moment; the time since then adds the units regained.
/// </summary>
public class EnergyManager
{
	public const int MAX_ENERGY = 10;
	public const float SECONDS_PER_ENERGY = 600f;

	public static Action<float> onEnergyUpdate;

	public static float EnergyValue {
		get {
			double next;
			return Current ("Energy", MAX_ENERGY, SECONDS_PER_ENERGY, out next);
		}
	}

	/// <summary>
	/// Exactly 1 when full.
	/// </summary>
	public static float EnergyPercentage {
		get { return EnergyValue / MAX_ENERGY; }
	}

	/// <summary>
	/// Seconds until the next unit comes back, 0 when full.
	/// </summary>
	public static float TimeTillNextEnergy {
		get {
			double next;
			Current ("Energy", MAX_ENERGY, SECONDS_PER_ENERGY, out next);
			return (float)next;
		}
	}

	public static bool HasEnoughEnergyToPlay ()
	{
		return EnergyValue >= 1;
	}

	public static void UseEnergy ()
	{
		Set ("Energy", MAX_ENERGY, SECONDS_PER_ENERGY, Mathf.Max (0, EnergyValue - 1));
		if (onEnergyUpdate != null) {
			onEnergyUpdate (EnergyValue);
		}
	}

	public static void FillEnergy ()
	{
		Set ("Energy", MAX_ENERGY, SECONDS_PER_ENERGY, MAX_ENERGY);
		if (onEnergyUpdate != null) {
			onEnergyUpdate (EnergyValue);
		}
	}

	/// <summary>
	/// The saved value plus one unit per whole interval since it was saved, up to max. The saved
	/// moment moves on by the units regained, so a part interval is kept. Also used for health.
	/// </summary>
	internal static float Current (string key, float max, float interval, out double secondsToNext)
	{
		float value = PlayerPrefs.GetFloat (key, max);
		DateTime now = DateTime.Now;
		DateTime since = new DateTime (long.Parse (PlayerPrefs.GetString (key + "Time", now.Ticks.ToString ())));
		int regained = (int)((now - since).TotalSeconds / interval);
		if (value + regained >= max) {
			if (value < max) {
				PlayerPrefs.SetFloat (key, max);
			}
			secondsToNext = 0;
			return max;
		}
		if (regained > 0) {
			value += regained;
			since = since.AddSeconds (regained * interval);
			PlayerPrefs.SetFloat (key, value);
			PlayerPrefs.SetString (key + "Time", since.Ticks.ToString ());
		}
		secondsToNext = interval - (now - since).TotalSeconds;
		return value;
	}

	/// <summary>
	/// Saves a new value. A bar that was full starts regaining from now; otherwise the part of an
	/// interval already waited is kept.
	/// </summary>
	internal static void Set (string key, float max, float interval, float value)
	{
		double next;
		if (Current (key, max, interval, out next) >= max) {
			PlayerPrefs.SetString (key + "Time", DateTime.Now.Ticks.ToString ());
		}
		PlayerPrefs.SetFloat (key, value);
		PlayerPrefs.Save ();
	}
}
