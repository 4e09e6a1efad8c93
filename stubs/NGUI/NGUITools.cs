// Stand-in for the NGUI asset's NGUITools helpers: switching a widget object on or off.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
