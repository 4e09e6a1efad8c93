using UnityEngine;

/// <summary>
/// The player's values that the game server keeps: gold and XP, saved in PlayerPrefs.
/// </summary>
public class ServerPreference
{
	public const int START_GOLD = 20;

	public static int GetGold ()
	{
		return PlayerPrefs.GetInt ("Gold", START_GOLD);
	}

	/// <summary>
	/// A negative amount spends gold.
	/// </summary>
	public static void AddGold (int amount)
	{
		PlayerPrefs.SetInt ("Gold", GetGold () + amount);
		PlayerPrefs.Save ();
	}

	public static int GetXP ()
	{
		return PlayerPrefs.GetInt ("XP", 0);
	}

	public static void SetXP (int xp)
	{
		PlayerPrefs.SetInt ("XP", xp);
		PlayerPrefs.Save ();
	}
}
