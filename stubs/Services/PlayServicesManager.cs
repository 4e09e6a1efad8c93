// Stand-in for the sign-in and achievements service (plain stand-in, no network): goes through
// UnityEngine.Social, which answers signed in, and keeps the unlocked achievement ids.

using System.Collections.Generic;
using UnityEngine;

public class PlayServicesManager
{
	public static List<string> UnlockedAchievements = new List<string> ();

	public static void ShowAchievement ()
	{
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Debug.Log ("Achievements unlocked: " + string.Join (", ", UnlockedAchievements.ToArray ()));
			}
		});
	}

	public static void UnlockAchievement (string id)
	{
		Social.localUser.Authenticate ((bool success) => {
			if (success && !UnlockedAchievements.Contains (id)) {
				UnlockedAchievements.Add (id);
				Debug.Log ("Achievement unlocked: " + id);
			}
		});
	}
}
