using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the list of enemies the player's turrets may aim at; ShipController turns the player's
/// turrets at the one getTargettedShip picks and GuidedRocketScript favours it. The list is rebuilt
/// from the enemy tags at Start and by UpdateList (HealthController calls it when an air unit dies).
/// </summary>
public class TurretAimScript : MonoBehaviour {

	static readonly string[] targetTags = { Constants.TANK3D_TAG_ENEMY, Constants.TANK3D_TAG_SAM, Constants.TANK3D_TAG_AIRATTACK, "LandTurret" };
	static List<GameObject> targets = new List<GameObject>();

	void Start () {
		UpdateList();
	}

	public void UpdateList () {
		targets.Clear();
		foreach (string t in targetTags)
			targets.AddRange(GameObject.FindGameObjectsWithTag(t));
	}

	/// <summary>
	/// The listed enemy nearest to the player; a dead one (its tag cleared, destroyed later) is
	/// passed over. Null when none is left.
	/// </summary>
	public static GameObject getTargettedShip () {
		GameObject player = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER);
		if (player == null) return null;
		GameObject nearest = null;
		float nearestSqr = float.PositiveInfinity;
		foreach (GameObject ship in targets)
		{
			if (ship == null || System.Array.IndexOf(targetTags, ship.tag) < 0) continue;
			float sqr = (ship.transform.position - player.transform.position).sqrMagnitude;
			if (sqr < nearestSqr)
			{
				nearestSqr = sqr;
				nearest = ship;
			}
		}
		return nearest;
	}
}
