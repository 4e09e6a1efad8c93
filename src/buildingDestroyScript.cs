using UnityEngine;

/// <summary>
/// Marks an enemy that is a building: HealthController leaves its wreck standing instead of tipping
/// and sinking it.
/// </summary>
public class buildingDestroyScript : MonoBehaviour {
}
