// Stand-in for the Upsight ads SDK: no network; every request is logged and kept in requests.
using System.Collections.Generic;
using UnityEngine;

public static class Upsight
{
	public static List<string> requests = new List<string>();

	public static void init(string appToken, string appSecret, string gcmProjectNumber) { Request("init " + appToken); }
	public static void requestAppOpen() { Request("appOpen"); }
	public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> dimensions) { Request("content " + placementID); }

	static void Request(string what)
	{
		requests.Add(what);
		Debug.Log("Upsight: " + what);
	}
}
