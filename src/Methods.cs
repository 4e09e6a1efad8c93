using UnityEngine;

/// <summary>
/// Shared helpers: the sound and music switches, the pause flag, sounds that honour the switches,
/// and level data loading.
/// </summary>
public class Methods
{
	public static bool isPausedVar;

	/// <summary>
	/// Kept in the saved preference, so every scene agrees with the options menu.
	/// </summary>
	public static bool isSoundEnabled {
		get { return PreferenceManager.getSoundStatus (); }
		set { PreferenceManager.setSoundStatus (value); }
	}

	public static bool isMusicEnabled {
		get { return PreferenceManager.getMusicStatus (); }
		set { PreferenceManager.setMusicStatus (value); }
	}

	public static void playSound (AudioSource source)
	{
		if (isSoundEnabled && source != null) {
			source.Play ();
		}
	}

	/// <summary>
	/// Music that is already playing goes on without restarting.
	/// </summary>
	public static void playMusic (AudioSource source)
	{
		if (isMusicEnabled && source != null && !source.isPlaying) {
			source.Play ();
		}
	}

	public static void stopMusic (AudioSource source)
	{
		if (source != null) {
			source.Stop ();
		}
	}

	/// <summary>
	/// Level is counted from 1 within the episode.
	/// </summary>
	public static LevelData loadAndGetLevelData (int episode, int level)
	{
		return LevelDataLoader.Instance.getLevelData (episode, level - 1);
	}
}
