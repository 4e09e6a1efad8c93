using UnityEngine;
using Xunit;

public class DamageTests : GameTest
{
	ShipLevel L;

	HealthController Player { get { return L.player.GetComponent<HealthController> (); } }

	static HealthControllerHeli Unit (string name, string tag, HealthControllerHeli.EnemyType type, Vector3 at)
	{
		GameObject go = Scenes.Make (name, null, typeof (Rigidbody), typeof (BoxCollider), typeof (NavMeshAgent), typeof (HealthControllerHeli));
		go.tag = tag;
		go.transform.position = at;
		if (tag == Constants.TANK3D_TAG_ENEMY) {
			AIController ai = Scenes.Add<AIController> ("AIController", go.transform);
			ai.tankObject = go;
			ai.BossRocketControllers = new RocketController[0];
		}
		HealthControllerHeli h = go.GetComponent<HealthControllerHeli> ();
		h.enemyType = type;
		h.explosionParticle = Scenes.Explosion;
		h.bossExplosion = h.bossGuns = h.ObjectsToDisable = new GameObject[0];
		h.toBlackenOnDeath = new Renderer[0];
		return h;
	}

	[Fact] // an enemy's hits move its slider and bar; its death pays cash and coins, blackens, strips and removes the wreck
	public void G9_EnemyHitAndDeath ()
	{
		L = ShipLevel1 (3);
		HealthController e = L.enemies [0];
		GameObject slider = e.HealthBarSlider;
		Hit (e, 10);
		Assert.Equal (2f / 3, slider.GetComponent<UISlider> ().value, 3);
		Assert.Equal (2f / 3, e.healthBar.transform.localScale.x, 3);
		Hit (e, 20);
		Assert.Equal (0, Constants.currentCash);
		Seconds (0.5f);
		Assert.Equal (700, Constants.currentCash);
		Assert.Equal (1, Constants.currentCoin);
		Assert.Equal (Color.black, e.toBlackenOnDeath [0].materials [0].color);
		Assert.Equal ("", e.tag);
		Assert.True (slider == null && e.GetComponent<NavMeshAgent> () == null && e.transform.FindChild ("AIController") == null);
		Seconds (5);
		Assert.True (e == null);
	}

	[Fact] // rule: hits per tag: an enemy without AI smokes (light, heavy, light hidden 4 s later), one with AI does not; the player is flagged under 30% and loses its collider at death
	public void HitsPerTag ()
	{
		L = ShipLevel1 (3);
		HealthController p = Player, plain = L.enemies [1], withAi = L.enemies [0];
		Hit (p, 75);
		Assert.True (Constants.PlayerWasHeavilyDamaged);
		Hit (p, 100);
		Assert.False (p.collider.enabled);
		Object.Destroy (plain.GetComponentInChildren<AIController> ().gameObject);
		Frames (1);
		Hit (plain, 10);
		Assert.True (plain.smoke1 != null && plain.smoke2 == null);
		Hit (plain, 5);
		Assert.True (plain.smoke2 != null && plain.smoke1.activeSelf);
		Seconds (4.1f);
		Assert.False (plain.smoke1.activeSelf);
		Hit (withAi, 20);
		Assert.True (withAi.smoke1 == null && withAi.smoke2 == null);
	}

	[Fact] // rule: a help call sends the caller's batch (or its batchIdForHelp) to the player, only after the cinematic
	public void HelpCallReachesItsBatch ()
	{
		L = ShipLevel1 (3);
		AIController caller = Ai (0);
		caller.canCallForHelp = true;
		caller.minHealthForHelp = 25;
		Ai (1).canGoForHelp = Ai (2).canGoForHelp = true;
		Ai (2).batchId = 1;
		Assert.Equal (new[] { false, false }, CallForHelp (5));
		// A unit of a helping tag without an AIController is passed over.
		Scenes.Make ("Helicopter").tag = Constants.TANK3D_TAG_AIRATTACK;
		PlayerPrefs.SetInt ("CinematicPlayed", 1);
		Assert.Equal (new[] { true, false }, CallForHelp (5));
		caller.helperIsDifferentBatch = true;
		Assert.Equal (new[] { false, true }, CallForHelp (5));
	}

	AIController Ai (int i)
	{
		return L.enemies [i].GetComponentInChildren<AIController> ();
	}

	bool[] CallForHelp (float damage)
	{
		for (int i = 1; i < 3; i++) L.enemies [i].GetComponent<NavMeshAgent> ().SetDestination (L.enemies [i].transform.position);
		Hit (L.enemies [0], damage);
		Vector3 p = L.player.transform.position;
		return new[] { L.enemies [1].GetComponent<NavMeshAgent> ().destination == p, L.enemies [2].GetComponent<NavMeshAgent> ().destination == p };
	}

	[Fact] // rule: hits on a dead unit are ignored, so its rewards and the level's kill come once
	public void DeathRewardsPaidOnce ()
	{
		L = ShipLevel1 (3);
		HealthControllerHeli ship = Unit ("Gunboat", Constants.TANK3D_TAG_ENEMY, HealthControllerHeli.EnemyType.SHIP, new Vector3 (0, 0, -40));
		Frames (1);
		Hit (L.enemies [0], 30);
		Hit (L.enemies [0], 30);
		Hit (ship, 100);
		Hit (ship, 100);
		Seconds (1);
		Assert.Equal (1400, Constants.currentCash);
		Assert.Equal (1, Constants.currentCoin);
		Assert.Equal ("1/3", L.hud.enemyCountText.text);
		Assert.False (ship.collider.enabled);
	}

	[Fact] // the AirCarrier boss kills its guns, explodes its parts a second apart, pays and stops firing; the heli player's death
	public void G10_AirCarrierAndPlayerDeath ()
	{
		L = ShipLevel1 (3);
		HealthControllerHeli boss = Unit ("AirCarrier", Constants.TANK3D_TAG_ENEMY, HealthControllerHeli.EnemyType.LAND_TURRET, new Vector3 (0, 0, -60));
		ShipController guns = boss.gameObject.AddComponent<ShipController> ();
		guns.shipTurrets = new[] { Scenes.Add<TurretController> ("Turret", boss.transform) };
		boss.bossGuns = new[] { Scenes.Make ("BossGun", boss.transform, typeof (HealthController)) };
		boss.bossExplosion = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			boss.bossExplosion [i] = Scenes.Make ("Part" + i, boss.transform, typeof (BossExplosion));
			boss.bossExplosion [i].GetComponent<BossExplosion> ().explosionParticle = Scenes.Explosion;
		}
		boss.killGoldValue = 5;
		HealthControllerHeli heli = Unit ("Heli", Constants.TANK3D_TAG_PLAYER, HealthControllerHeli.EnemyType.HELICOPTER, new Vector3 (0, 20, -90));
		heli.gameObject.AddComponent<NewHelicopterController> ();
		int deaths = 0;
		heli.onDeath = h => deaths++;
		Frames (1);
		Hit (boss, 100);
		Hit (heli, 100);
		Seconds (0.8f);
		Assert.True (boss.bossGuns [0].GetComponent<HealthController> ().health <= 0);
		Assert.Equal (new[] { false, true }, new[] { boss.bossExplosion [0].activeSelf, boss.bossExplosion [1].activeSelf });
		Assert.Equal (700, Constants.currentCash);
		Assert.Equal (5, Constants.currentCoin);
		Assert.False (guns.enabled || guns.shipTurrets [0].enabled);
		Assert.Equal (1, deaths);
		Assert.False (heli.GetComponent<NewHelicopterController> ().enabled);
		Assert.True (heli.rigidbody.isKinematic);
		Seconds (1);
		Assert.False (boss.bossExplosion [1].activeSelf);
	}

	[Fact] // rule: noHit undoes the damage, so the unit neither loses health nor dies
	public void NoHitKeepsHealth ()
	{
		L = ShipLevel1 (3);
		HealthControllerHeli tower = Unit ("Tower", Constants.TANK3D_TAG_ENEMY, HealthControllerHeli.EnemyType.TOWER, new Vector3 (0, 0, -40));
		tower.healthBar = Scenes.Make ("Bar", tower.transform).transform;
		tower.noHit = true;
		Frames (1);
		Hit (tower, 150);
		Seconds (1);
		Assert.Equal (100f, tower.health);
		Assert.Equal (1f, tower.healthBar.localScale.x);
		Assert.Equal (0, Constants.currentCash);
		Assert.Equal (Constants.TANK3D_TAG_ENEMY, tower.tag);
	}

	[Fact] // rule: a destroyed building splashes its damage on the units in its radius, not on the player, and sinks
	public void BuildingSplash ()
	{
		L = ShipLevel1 (3);
		HealthControllerHeli building = Unit ("Building", "Untagged", HealthControllerHeli.EnemyType.BUILDING, new Vector3 (0, 0, -10));
		L.enemies [0].transform.position = new Vector3 (12, 0, -10);
		Frames (1);
		float playerHealth = Player.health;
		Hit (building, 100);
		Assert.Equal (new[] { 20f, 30f, playerHealth }, new[] { L.enemies [0].health, L.enemies [1].health, Player.health });
		Seconds (0.5f);
		Assert.Equal (700, Constants.currentCash);
		Assert.True (building.transform.position.y < -1.9f);
	}

	[Fact] // the player's pooled bullet damages all within 10 units and goes back to the pool on a hit or its timeout; an enemy gun fires it again and it hits the player
	public void G11_Bullets ()
	{
		L = ShipLevel1 (3);
		HealthController e = L.enemies [0];
		L.enemies [1].transform.position = e.transform.position + new Vector3 (0, 0, 6);
		BulletController enemyGun = Gun (L.enemies [2].gameObject, new Vector3 (8, 1, -8), false);
		BulletController gun = Gun (L.player.gameObject, e.transform.position + new Vector3 (0, 1, -10), true);
		Frames (1);
		gun.fire ();
		BulletScript bullet = Object.FindObjectOfType<BulletScript> ();
		Frames (1);
		Assert.Equal (new[] { 28f, 28f, 30f }, new[] { e.health, L.enemies [1].health, L.enemies [2].health });
		Assert.False (bullet.gameObject.activeSelf);
		gun.transform.rotation = Quaternion.Euler (0, 180, 0);
		gun.fire ();
		Seconds (2.9f);
		Assert.True (bullet.gameObject.activeSelf);
		Seconds (0.2f);
		Assert.False (bullet.gameObject.activeSelf);
		float health = Player.health;
		enemyGun.fire ();
		Assert.Same (bullet, Object.FindObjectOfType<BulletScript> ());
		Seconds (0.5f);
		Assert.Equal (health - 1, Player.health);
		Assert.False (bullet.gameObject.activeSelf);
		Assert.DoesNotContain (Host.Log, l => l.StartsWith ("ERROR"));
	}

	static BulletController Gun (GameObject owner, Vector3 at, bool player)
	{
		BulletController gun = Scenes.Add<BulletController> ("Gun", owner.transform);
		gun.transform.position = at;
		gun.bulletConstant = Scenes.Bullet.GetComponent<ConstantForce> ();
		gun.ignoreCollision = owner;
		gun.isFiredByPlayer = player;
		return gun;
	}
}
