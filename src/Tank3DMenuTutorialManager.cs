using UnityEngine;
using System.Collections;

/// <summary>
/// State of the menu tutorial. A player coming from the gameplay tutorial is led through the
/// store to the level select (the pre-play part); starting that first mission saves the tutorial
/// as shown, so the part after play is done from then on.
/// </summary>
public class Tank3DMenuTutorialManager : MonoBehaviour
{
	public static bool IsPrePlayTutorialDone ()
	{
		return !Constants.isComingFromTutorial || PreferenceManager.IsGameTutorialShown ();
	}
	
	public static bool IsPostPlayTutorialDone ()
	{
		return PreferenceManager.IsGameTutorialShown ();
	}
}
