using UnityEngine;

/// <summary>
/// The player helicopter's controls; HealthControllerHeli turns them off when the player dies.
/// </summary>
public class NewHelicopterController : MonoBehaviour {
}
