using UnityEngine;

/// <summary>
/// The player's health between missions, on ten bars: one bar comes back every five minutes, or
/// all at once bought with coins. Saved as energy is (EnergyManager).
/// </summary>
public class HealthManager
{
	public const int MAX_HEALTH = 10;
	public const float SECONDS_PER_HEALTH = 300f;

	/// <summary>
	/// Setting it spends or gives health, saved.
	/// </summary>
	public static float HealthValue {
		get {
			double next;
			return EnergyManager.Current ("Health", MAX_HEALTH, SECONDS_PER_HEALTH, out next);
		}
		set { EnergyManager.Set ("Health", MAX_HEALTH, SECONDS_PER_HEALTH, Mathf.Clamp (value, 0, MAX_HEALTH)); }
	}

	/// <summary>
	/// Exactly 1 when full.
	/// </summary>
	public static float HealthPercentage {
		get { return HealthValue / MAX_HEALTH; }
	}

	/// <summary>
	/// Seconds until health is full again, 0 when full.
	/// </summary>
	public static float RemainingSeconds {
		get {
			double next;
			float value = EnergyManager.Current ("Health", MAX_HEALTH, SECONDS_PER_HEALTH, out next);
			if (value >= MAX_HEALTH) {
				return 0;
			}
			return (float)next + (MAX_HEALTH - 1 - Mathf.Floor (value)) * SECONDS_PER_HEALTH;
		}
	}

	public static void FillHealth ()
	{
		EnergyManager.Set ("Health", MAX_HEALTH, SECONDS_PER_HEALTH, MAX_HEALTH);
	}
}
