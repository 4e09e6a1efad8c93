using UnityEngine;

/// <summary>
/// Shows an ad placement through the scene's UpsightAdmanager, unless ads were removed.
/// </summary>
public class AdManager
{
	public static void ShowPHContent (string placement)
	{
		if (PreferenceManager.AdsRemoved) {
			return;
		}
		UpsightAdmanager upsight = Object.FindObjectOfType<UpsightAdmanager> ();
		if (upsight != null) {
			upsight.SendContentRequest (placement);
		}
	}
}
