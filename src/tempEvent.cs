using UnityEngine;

/// <summary>
/// On the HUD camera (object "HUDCamera"): holds the selected ship's rate of fire, which
/// PlayerAttributesLoader sets from the saved fire speed.
/// </summary>
public class tempEvent : MonoBehaviour {

	public int rateOfFire;
}
