using UnityEngine;

/// <summary>
/// A turret: up to three rocket launchers and a gun that fire together with the turret's damage.
/// ShipController and TankController turn it and fire it; LandTurretController is one.
/// </summary>
public class TurretController : MonoBehaviour {

	public RocketController rocketController_01;
	public RocketController rocketController_02;
	public RocketController rocketController_03;
	public BulletController bulletController;
	public float turretDamage = 10f;

	void Start () {
		// The ship's HealthController holds its firing damage (PlayerAttributesLoader sets the
		// player's from the saved gun), so a ship's turret takes it.
		for (Transform t = transform; t != null; t = t.parent)
		{
			HealthController ship = t.GetComponent<HealthController>();
			if (ship != null) { turretDamage = ship.damage; break; }
		}
		// Each assigned launcher is given the turret's damage before any firing.
		foreach (RocketController r in launchers())
			if (r != null) r.damage = turretDamage;
		if (bulletController != null) bulletController.damage = turretDamage;
	}

	public void fire () {
		shoot(false);
	}

	/// <summary>
	/// Aimed fire at a target in the air: the caller turns the turret at it first.
	/// </summary>
	public void arialFire () {
		shoot(true);
	}

	void shoot (bool aimed) {
		// A turret turned off (a wreck's, see HealthControllerHeli) no longer fires.
		if (!enabled) return;
		foreach (RocketController r in launchers())
		{
			if (r == null) continue;
			if (aimed) r.arialFire();
			else r.fire();
		}
		if (bulletController != null) bulletController.fire();
	}

	RocketController[] launchers () {
		return new RocketController[] { rocketController_01, rocketController_02, rocketController_03 };
	}
}
