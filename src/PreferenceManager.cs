using UnityEngine;
using System;

/// <summary>
/// The player's saved choices and progress, kept in PlayerPrefs.
/// </summary>
public class PreferenceManager
{
	static bool GetBool (string key, bool def)
	{
		return PlayerPrefs.GetInt (key, def ? 1 : 0) == 1;
	}

	static void SetBool (string key, bool value)
	{
		PlayerPrefs.SetInt (key, value ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static bool getSoundStatus () { return GetBool ("Sound", true); }
	public static void setSoundStatus (bool on) { SetBool ("Sound", on); }
	public static bool getMusicStatus () { return GetBool ("Music", true); }
	public static void setMusicStatus (bool on) { SetBool ("Music", on); }
	public static bool getNotificationStatus () { return GetBool ("Notification", true); }
	public static void setNotificationStatus (bool on) { SetBool ("Notification", on); }

	/// <summary>
	/// Guns are numbered from 1; the first is selected until another is equipped.
	/// </summary>
	public static int getSelectedGun ()
	{
		return PlayerPrefs.GetInt ("SelectedGun", 1);
	}

	public static void setSelectedGun (int gun)
	{
		PlayerPrefs.SetInt ("SelectedGun", gun);
		PlayerPrefs.Save ();
	}

	// Each gun's stats, indexed from 0: a base that grows with the gun's number, plus a step per
	// upgrade level bought in the store.
	public static int getAirGunStability (int index)
	{
		return 100 + 20 * index + 10 * PlayerPrefs.GetInt ("Stability" + index, 0);
	}

	public static int getAirGunZoom (int index)
	{
		return 5 + index + PlayerPrefs.GetInt ("Zoom" + index, 0);
	}

	public static int getAirGunDamage (int index)
	{
		return 10 + 5 * index + 2 * PlayerPrefs.GetInt ("Damage" + index, 0);
	}

	public static int getAirGunCapacity (int index)
	{
		return 100 * index + 50 * PlayerPrefs.GetInt ("Capacity" + index, 0);
	}

	/// <summary>
	/// One more upgrade level of a gun's stat: "Stability", "Zoom", "Damage" or "Capacity".
	/// </summary>
	public static void addAirGunUpgrade (string stat, int index)
	{
		PlayerPrefs.SetInt (stat + index, PlayerPrefs.GetInt (stat + index, 0) + 1);
		PlayerPrefs.Save ();
	}

	public static int getMinesLevel ()
	{
		return PlayerPrefs.GetInt ("MinesLevel", 1);
	}

	/// <summary>
	/// XP at which a level starts: 60 * level * (level - 1), so level 1 at 0, 2 at 120, 3 at 360,
	/// 10 at 5400, 11 at 6600 and 12 at 7920. A level needs 120 * level XP.
	/// </summary>
	static int LevelStartXP (int level)
	{
		return 60 * level * (level - 1);
	}

	public static int getXP_LEVEL ()
	{
		int into = 0, needs = 0;
		return getXP_LEVEL (ref into, ref needs);
	}

	/// <summary>
	/// Returns the level of the saved XP, and fills the XP into that level and the XP it needs.
	/// </summary>
	public static int getXP_LEVEL (ref int xpIntoLevel, ref int xpLevelNeeds)
	{
		int xp = ServerPreference.GetXP ();
		int level = 1;
		while (LevelStartXP (level + 1) <= xp) {
			level++;
		}
		xpIntoLevel = xp - LevelStartXP (level);
		xpLevelNeeds = LevelStartXP (level + 1) - LevelStartXP (level);
		return level;
	}

	public static bool IsEpisodeTwoUnlocked () { return GetBool ("EpisodeTwo", false); }
	public static void UnlockEpisodeTwo () { SetBool ("EpisodeTwo", true); }

	/// <summary>
	/// The highest level number the player has reached.
	/// </summary>
	public static void setLevelNumber (int level)
	{
		PlayerPrefs.SetInt ("LevelNumber", level);
		PlayerPrefs.Save ();
	}

	public static bool IsCinematicHasplayed () { return GetBool ("CinematicPlayed", false); }
	public static bool IsGameTutorialShown () { return GetBool ("TutorialShown", false); }
	public static void setGameTutorialShown () { SetBool ("TutorialShown", true); }
	public static void setIsPromoShown () { SetBool ("PromoShown", true); }

	/// <summary>
	/// The promo's expiry, DateTime.MinValue when no promo was ever started.
	/// </summary>
	public static DateTime getPromoTimer ()
	{
		return new DateTime (long.Parse (PlayerPrefs.GetString ("PromoTimer", "0")));
	}

	public static void setPromoTimer (DateTime expiry)
	{
		PlayerPrefs.SetString ("PromoTimer", expiry.Ticks.ToString ());
		PlayerPrefs.Save ();
	}

	public static bool HasLogIn {
		get { return GetBool ("HasLogIn", false); }
		set { SetBool ("HasLogIn", value); }
	}

	public static bool HasRatedUs {
		get { return GetBool ("HasRatedUs", false); }
		set { SetBool ("HasRatedUs", value); }
	}

	public static bool AdsRemoved {
		get { return GetBool ("AdsRemoved", false); }
		set { SetBool ("AdsRemoved", value); }
	}
}
