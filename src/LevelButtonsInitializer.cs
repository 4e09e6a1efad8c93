using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on one episode's group of level buttons and opens or locks each by the saved XP.
/// </summary>
public class LevelButtonsInitializer : MonoBehaviour
{
	/// <summary>
	/// Every group's Awake runs before any Start, so the highest open level is counted afresh
	/// over all groups of the menu.
	/// </summary>
	void Awake ()
	{
		LevelButtonController.MaxUnlockedLevel = 1;
	}
	
	void Start ()
	{
		StartPublic ();
	}
	
	public void StartPublic ()
	{
		int xp = ServerPreference.GetXP ();
		foreach (LevelButtonController button in GetComponentsInChildren<LevelButtonController> ()) {
			button.SetUnlocked (xp >= button.unlockXP);
		}
	}
}
