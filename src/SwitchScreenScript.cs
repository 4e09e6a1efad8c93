using UnityEngine;
using System.Collections;

/// <summary>
/// Script of the loading scene. The menu sets Target to the scene to open next (ShipLevelN or
/// Cinematics) before it loads the loading scene; one frame later this loads Target.
/// </summary>
public class SwitchScreenScript : MonoBehaviour
{
	public static string Target;
	
	IEnumerator Start ()
	{
		yield return null;
		Application.LoadLevel (Target);
	}
}
