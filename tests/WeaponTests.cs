// Guided rockets, the air strike, mines and the enemies' guns in a ship level.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WeaponTests : GameTest
{
	// A unit the scene could hold: a hull box with its health, tagged.
	static HealthController Unit (string tag, Vector3 at)
	{
		GameObject go = Scenes.Make (tag, null, typeof (HealthController));
		go.tag = tag;
		go.transform.position = at;
		go.AddComponent<BoxCollider> ().size = new Vector3 (6, 4, 10);
		go.GetComponent<HealthController> ().explosionParticle = Scenes.Explosion;
		return go.GetComponent<HealthController> ();
	}

	static T Rocket<T> (Vector3 at) where T : RocketScript
	{
		GameObject go = Scenes.Make ("Guided", null, typeof (Rigidbody), typeof (T));
		go.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 1);
		go.transform.position = at;
		T r = go.GetComponent<T> ();
		r.explosionParticle = Scenes.Explosion;
		r.damage = 15;
		typeof (T).GetField ("homingMissile").SetValue (r, go.rigidbody);
		return r;
	}

	// The cosine of the angle between where t faces and where the target is.
	static float Aim (Transform t, Vector3 target)
	{
		return Vector3.Dot (t.forward, (target - t.position).normalized);
	}

	static List<MineItemScript> Mines ()
	{
		List<MineItemScript> l = new List<MineItemScript> ();
		foreach (MineItemScript m in Object.FindObjectsOfType (typeof (MineItemScript))) l.Add (m);
		return l;
	}

	[Fact] // the ship's guided turret fires a homing rocket that locks on the visible helicopter first and hits it; the enemy's chases the nearest courier
	public void GuidedRocketsLockAndHome ()
	{
		ShipLevel l = ShipLevel1 ();
		HealthController heli = Unit (Constants.TANK3D_TAG_AIRATTACK, new Vector3 (-40, 5, 70));
		l.player.fireGuidedRocket ();
		HealthController courier = Unit (Constants.TANK3D_TAG_COURRIER, new Vector3 (30, 0, 0));
		Rocket<GuidedRocketScriptEnemy> (new Vector3 (25, 1, 25));
		Seconds (1.5f);
		Assert.Equal (90f, heli.health);
		Assert.Equal (85f, courier.health);
		Assert.All (l.enemies, e => Assert.Equal (30f, e.health));
	}

	[Fact] // a helicopter out of range or out of view is passed over for the last visible ship, and a ship set deep is never locked
	public void GuidedRocketLockOnPriority ()
	{
		ShipLevel l = ShipLevel1 ();
		Unit (Constants.TANK3D_TAG_AIRATTACK, new Vector3 (0, 5, 200));
		Unit (Constants.TANK3D_TAG_AIRATTACK, new Vector3 (0, 5, -40));
		GuidedRocketScript r = Rocket<GuidedRocketScript> (new Vector3 (0, 1, 6));
		Frames (5);
		Assert.True (Aim (r.transform, l.enemies [2].transform.position) > 0.999f);
		l.enemies [2].GetComponent<NavMeshAgent> ().baseOffset = -2;
		r = Rocket<GuidedRocketScript> (new Vector3 (0, 1, 6));
		Frames (5);
		Assert.True (Aim (r.transform, l.enemies [1].transform.position) > 0.999f);
	}

	[Fact] // three jets go to the three nearest enemies; each takes the blast once
	public void AirStrikeHitsEachEnemyOnce ()
	{
		ShipLevel l = ShipLevel1 ();
		foreach (HealthController e in l.enemies) e.health = 100;
		l.player.fireAircraft ();
		Frames (1);
		HashSet<GameObject> targets = new HashSet<GameObject> ();
		foreach (AirStrikeJet j in Object.FindObjectsOfType (typeof (AirStrikeJet))) targets.Add (j.targetShip);
		Assert.Equal (3, targets.Count);
		Seconds (6);
		Assert.All (l.enemies, e => Assert.Equal (60, e.health));
	}

	[Fact] // a ring of 15 pooled mines round the player; a recycled mine's slot is refilled in place; reset takes them all back
	public void MinesAreLaidRefilledAndReset ()
	{
		PowerMineScript p = ShipLevel1 ().mines;
		p.deployMines ();
		Frames (1);
		List<MineItemScript> mines = Mines ();
		Assert.Equal (15, mines.Count);
		Assert.All (mines, m => Assert.Equal (10f, m.transform.position.magnitude, 3));
		Assert.All (mines, m => Assert.Equal (13f, m.Damage));
		Vector3 at = mines [4].transform.position;
		mines [4].onRecycle ();
		Seconds (2);
		Assert.Equal (14, Mines ().Count);
		p.deployMines ();
		p.deployMines ();
		Assert.Equal (15, Mines ().Count);
		Assert.Contains (Mines (), m => m.transform.position == at);
		p.resetPower ();
		Frames (2);
		Assert.Empty (Mines ());
		p.deployMines ();
		Assert.Equal (15, Mines ().Count);
	}

	[Fact] // three rings from mines level LV_AIRSTRIKE_2 and five from LV_AIRSTRIKE_3, each 3 units further out and 6 stronger
	public void MineRingsGrowWithTheMinesLevel ()
	{
		PlayerPrefs.SetInt ("MinesLevel", Constants.LV_AIRSTRIKE_2);
		PowerMineScript p = ShipLevel1 ().mines;
		p.deployMines ();
		Assert.Equal (45, Mines ().Count);
		Assert.Equal (15, Mines ().FindAll (m => Mathf.Abs (m.transform.position.magnitude - 16) < 0.01f && m.Damage == 26).Count);
		PlayerPrefs.SetInt ("MinesLevel", Constants.LV_AIRSTRIKE_3);
		p.resetPower ();
		Frames (2);
		p.deployMines ();
		Assert.Equal (75, Mines ().Count);
		Assert.Equal (15, Mines ().FindAll (m => Mathf.Abs (m.transform.position.magnitude - 16) < 0.01f && m.Damage == 27).Count);
		Assert.Equal (15, Mines ().FindAll (m => Mathf.Abs (m.transform.position.magnitude - 22) < 0.01f && m.Damage == 39).Count);
	}

	[Fact] // enemies steer, turn their turrets to the player and hit it; a land turret, a gun and a LookAtScript aim at the player and fire
	public void EnemiesAimAtThePlayerAndFire ()
	{
		ShipLevel l = ShipLevel1 ();
		Vector3 start = l.enemies [0].transform.position;
		Seconds (3);
		HealthController player = l.player.GetComponent<HealthController> ();
		Assert.True (player.health < 100);
		Assert.NotEqual (start, l.enemies [0].transform.position);
		foreach (HealthController e in l.enemies) {
			Transform t = e.GetComponent<ShipController> ().toFollow.transform;
			Assert.True (Aim (t, l.player.transform.position) > 0.998f);
			e.gameObject.SetActive (false);
		}
		player.health = 100;
		LandTurretController land = Scenes.Add<LandTurretController> ("LandTurret");
		land.ROF = 1;
		land.turretDamage = 7;
		land.Barrelrotator = Scenes.Make ("Rotator", land.transform);
		land.Barrels = new[] { Scenes.Make ("Barrel", land.Barrelrotator.transform) };
		land.rocketController_01 = Scenes.Add<RocketController> ("Launcher", land.Barrels [0].transform);
		land.rocketController_01.rocketConstant = Scenes.Rocket.GetComponent<ConstantForce> ();
		land.rocketController_01.transform.localPosition = new Vector3 (0, 1, 2);
		land.transform.position = new Vector3 (20, 0, 0);
		Seconds (1.5f);
		Assert.Equal (93f, player.health);
		Assert.Equal (270f, land.Barrelrotator.transform.eulerAngles.y, 1);
		land.gameObject.SetActive (false);
		GunController gun = Scenes.Add<GunController> ("Gun");
		gun.gameObject.AddComponent<BoxCollider> ().isTrigger = true;
		gun.GetComponent<BoxCollider> ().size = new Vector3 (10, 10, 60);
		gun.SmallGunModel = Scenes.Make ("Model", gun.transform);
		gun.GunPos = Scenes.Make ("Muzzle", gun.SmallGunModel.transform).transform;
		gun.smoke = Scenes.Smoke;
		gun.rocketConstant = land.rocketController_01.rocketConstant;
		gun.damage = 3;
		gun.transform.position = new Vector3 (0, 1, -20);
		LookAtScript look = Scenes.Add<LookAtScript> ("Look");
		look.transform.position = new Vector3 (-10, 4, 0);
		Seconds (1);
		Assert.True (player.health < 93 && (93 - player.health) % 3 == 0);
		Assert.Equal (0f, gun.SmallGunModel.transform.eulerAngles.y, 1);
		Assert.Equal (90f, look.transform.eulerAngles.y, 1);
		// With the player gone the gun and LookAtScript wait, and take up the next player.
		Object.Destroy (l.player.transform.parent.gameObject);
		Frames (2);
		Assert.DoesNotContain (Host.Log, s => s.StartsWith ("ERROR"));
		GameObject next = Scenes.Make ("Player");
		next.tag = "Player";
		next.transform.position = new Vector3 (-10, 0, 10);
		Frames (1);
		Assert.Equal (0f, look.transform.eulerAngles.y, 1);
	}
}
