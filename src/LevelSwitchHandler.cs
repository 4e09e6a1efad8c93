using UnityEngine;

/// <summary>
/// On the level object: what the level holds back during the intro (the scene keeps it off, e.g.
/// Tank3DLevelController, which looks the player up, and the enemies' movement) is switched on by
/// startMovement, which MoveHeli calls once the player is in place.
/// </summary>
public class LevelSwitchHandler : MonoBehaviour {

	public Behaviour[] scriptsToEnable;
	public GameObject[] objectsToActivate;

	public void startMovement () {
		foreach (Behaviour b in scriptsToEnable)
			b.enabled = true;
		foreach (GameObject g in objectsToActivate)
			g.SetActive(true);
	}
}
