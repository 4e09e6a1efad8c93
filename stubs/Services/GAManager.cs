// Stand-in for the analytics service (plain stand-in, no network): keeps each design event in a
// list and logs it.

using System.Collections.Generic;
using UnityEngine;

public class GAManager
{
	public static List<string> DesignEvents = new List<string> ();

	public static void LogDesignEvent (string eventName)
	{
		DesignEvents.Add (eventName);
		Debug.Log ("GA design event: " + eventName);
	}
}
