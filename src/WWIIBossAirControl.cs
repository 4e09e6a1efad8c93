using UnityEngine;

/// <summary>
/// The boss level's air attack control, one per scene. HealthController stops its routines when an
/// enemy or courier dies; levels without it get null from GetInstance.
/// </summary>
public class WWIIBossAirControl : MonoBehaviour {

	static WWIIBossAirControl instance;

	void Awake () {
		instance = this;
	}

	public static WWIIBossAirControl GetInstance () {
		return instance;
	}
}
