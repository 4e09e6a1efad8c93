/*
 * Drives the ship level and pieces added to it through the GameTest harness. Each test loads a
 * scene, changes or adds components, runs simulated frames at Dt, then checks HUD text, flags,
 * transforms and Host.Log entries. Kill and Logged are thin helpers over Hit and the host log that
 * the flow tests share.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// Sends 1000 damage through the same getHitWithDamage message a rocket uses; the tests rely on
	/// it to bring any unit down.
	/// </summary>
	static void Kill (Component unit)
	{
		Hit (unit, 1000f);
	}

	/// <summary>
	/// Checks Host.Log for an entry equal to the whole given line.
	/// </summary>
	static bool Logged (string line)
	{
		return Host.Log.Contains (line);
	}

	[Fact] // the ship level counts its enemies, shows kills on the HUD, fails when the player dies and succeeds when all are dead
	public void G12_ShipLevelFlow ()
	{
		// Only 3 frames run, so the counter still reads 0/3 before any kill.
		Load ("ShipLevel1", 3);
		ShipLevel l = Scenes.Level;
		Assert.Equal (3, l.level.TotalEnemies);
		Assert.Equal ("0/3", l.hud.enemyCountText.text);
		Assert.Equal (210f, l.xp.TotalXP);
		Kill (l.enemies [0]);
		Kill (l.enemies [1]);
		Seconds (0.5f);
		Assert.Equal ("2/3", l.hud.enemyCountText.text);
		// Two of three enemies dead scales the bar to 2/3, about 0.667, compared to 3 decimal
		// places.
		Assert.Equal (2f / 3, l.hud.enemyBar.transform.localScale.x, 3);
		Assert.False (l.hud.isLevelComplete);
		// The player's death sets game over, yet the third kill below still completes the level,
		// so both flags end up set together.
		Kill (l.player);
		Seconds (0.5f);
		Assert.True (l.hud.isGameOver && Logged ("GA design event: Mission1:Fail"));
		Kill (l.enemies [2]);
		Seconds (0.5f);
		Assert.Equal ("3/3", l.hud.enemyCountText.text);
		Assert.True (l.hud.isLevelComplete && Logged ("GA design event: Mission1:Success"));
	}

	[Fact] // rule: a level with no tagged enemies counts 3 and is completed by MoveTowardsTargets at its route's end
	public void NoEnemiesCountThreeAndRouteCompletes ()
	{
		Load ("ShipLevel1", 0);
		ShipLevel l = Scenes.Level;
		// With every enemy untagged, the level still reports 3 enemies and nothing can raise the
		// count.
		foreach (HealthController e in l.enemies) e.tag = "Untagged";
		GameObject route = Scenes.Make ("Route");
		route.transform.position = new Vector3 (0, 0, -30);
		Scenes.Make ("Waypoint", route.transform).transform.position = new Vector3 (30, 0, -30);
		// The courier needs a NavMeshAgent at creation because MoveTowardsTargets drives it
		// towards the route's waypoint.
		GameObject courier = Scenes.Make ("Courier", null, typeof (NavMeshAgent));
		courier.GetComponent<NavMeshAgent> ().speed = 10;
		courier.AddComponent<MoveTowardsTargets> ().TargetGO = route;
		// After three seconds the courier has not yet reached the route's end; after six it has,
		// and the level completes.
		Seconds (3);
		Assert.Equal (3, l.level.TotalEnemies);
		Assert.Equal ("0/3", l.hud.enemyCountText.text);
		Assert.False (l.hud.isLevelComplete);
		Seconds (3);
		Assert.True (l.hud.isLevelComplete && Logged ("GA design event: Mission1:Success"));
		// Reaching the route's end also disables the courier's agent.
		Assert.False (courier.GetComponent<NavMeshAgent> ().enabled);
	}

	[Fact] // the intro helicopter circles, flies to the player, lowers the camera, then turns on the player and the level
	public void G13_IntroHandsOverToLevel ()
	{
		Load ("ShipLevel1", 0);
		ShipLevel l = Scenes.Level;
		// The player object is the first ship's parent; it and the level script are switched off
		// so the handler has something to turn back on.
		GameObject player = l.ships [0].transform.parent.gameObject;
		player.SetActive (false);
		l.level.enabled = false;
		LevelSwitchHandler sw = l.level.gameObject.AddComponent<LevelSwitchHandler> ();
		sw.scriptsToEnable = new Behaviour[] { l.level };
		sw.objectsToActivate = new GameObject[0];
		MoveHeli heli = Scenes.Add<MoveHeli> ("IntroHeli");
		heli.player = player;
		heli.level = l.level.gameObject;
		heli.cam = l.mainCamera.gameObject;
		heli.origin = Scenes.Make ("Origin");
		// 300 frames is 10 seconds; the heli is circling at 65 units from the origin's axis and 25
		// high.
		Frames (300);
		Vector3 p = heli.transform.position;
		Assert.Equal (new Vector2 (65, 25), new Vector2 (new Vector2 (p.x, p.z).magnitude, p.y));
		Frames (350 + 95);
		Assert.True ((heli.transform.position - new Vector3 (-5, 20, 0)).magnitude < 0.1f);
		Assert.False (player.activeSelf);
		Seconds (5.5f);
		// A destroyed heli compares equal to null in Unity, so this checks it removed itself.
		Assert.True (heli == null && player.activeSelf && l.level.enabled);
		Assert.Equal (-15f, l.mainCamera.transform.localPosition.y, 2);
		Assert.Equal ("0/3", l.hud.enemyCountText.text);
	}

	[Fact] // sounds play and stop by the sound switch; the arrows show one more at each step, then all hide
	public void G14_SoundAndArrows ()
	{
		Load ("ShipLevel1", 1);
		Tank3DSoundManager sound = Object.FindObjectOfType<Tank3DSoundManager> ();
		sound.Play (Tank3DSoundManager.Sound.TankMove);
		Assert.True (sound.TankMove.isPlaying);
		sound.Stop (Tank3DSoundManager.Sound.TankMove);
		Assert.False (sound.TankMove.isPlaying);
		PreferenceManager.setSoundStatus (false);
		sound.Play (Tank3DSoundManager.Sound.TankMove);
		Assert.False (sound.TankMove.isPlaying);
		GameObject go = Scenes.Make ("Arrows");
		go.SetActive (false);
		Tank3DAnimator arrows = go.AddComponent<Tank3DAnimator> ();
		arrows.ArrowsPerSecond = 2;
		arrows.Arrows = new Transform[3];
		for (int i = 0; i < 3; i++) arrows.Arrows [i] = Scenes.Make ("Arrow" + i, go.transform).transform;
		go.SetActive (true);
		List<int> shown = new List<int> ();
		// Records each change in the number of lit arrows over 50 frames, about 1.67 seconds at
		// two arrows per second.
		for (int f = 0; f < 50; f++) {
			Frames (1);
			int n = System.Array.FindAll (arrows.Arrows, a => a.gameObject.activeSelf).Length;
			if (shown.Count == 0 || shown [shown.Count - 1] != n) shown.Add (n);
		}
		Assert.Equal (new[] { 0, 1, 2, 0 }, shown);
		go.SetActive (false);
		Frames (1);
		// Deactivating the object leaves the third arrow still active.
		Assert.True (arrows.Arrows [2].gameObject.activeSelf);
	}

	[Fact] // the tank's skid steering gives each side its torque, halves it past top speed, and fires its turrets
	public void G15_TankSteersAndFires ()
	{
		Load ("ShipLevel1", 1);
		GameObject go = Scenes.Make ("Tank", null, typeof (Rigidbody), typeof (AudioSource));
		go.tag = Constants.TANK3D_TAG_PLAYER;
		go.transform.position = new Vector3 (0, 0, -30);
		TankController tank = go.AddComponent<TankController> ();
		WheelCollider[] w = new WheelCollider[6];
		for (int i = 0; i < 6; i++) w [i] = go.AddComponent<WheelCollider> ();
		tank.leftFront = w [0]; tank.leftMiddle = w [1]; tank.leftBack = w [2];
		tank.rightFront = w [3]; tank.rightMiddle = w [4]; tank.rightBack = w [5];
		tank.toFollow = Scenes.Make ("Turret", go.transform);
		TurretController turret = Scenes.Add<TurretController> ("Gun", tank.toFollow.transform);
		turret.rocketController_01 = Scenes.Add<RocketController> ("Launcher", turret.transform);
		turret.rocketController_01.rocketConstant = Scenes.Rocket.GetComponent<ConstantForce> ();
		tank.shipTurrets = new[] { turret };
		Frames (1);
		tank.moveLeft ();
		Frames (1);
		// Turning left drives the left wheels backwards at -500 and the right wheels forwards at
		// 577.5.
		Assert.Equal (new[] { -500f, -500f, 577.5f, 577.5f }, new[] { w [0].motorTorque, w [2].motorTorque, w [3].motorTorque, w [5].motorTorque });
		w [1].rpm = 80;
		Frames (2);
		// Once the left middle wheel reports 80 rpm, the middle wheels carry a quarter of those
		// torques, -125 and 144.375.
		Assert.Equal (new[] { -125f, 144.375f }, new[] { w [1].motorTorque, w [4].motorTorque });
		tank.fireRocket ();
		Assert.True (go.GetComponent<AudioSource> ().isPlaying);
		// One fire plays the tank's own AudioSource and leaves exactly one RocketScript in the
		// scene.
		Assert.Single (Object.FindObjectsOfType (typeof (RocketScript)));
	}

	[Fact] // the menu's Upsight manager starts the ad service; AdManager.ShowPHContent sends placements unless ads were removed
	public void G16_Ads ()
	{
		Load ("MainMenu");
		Assert.True (Logged ("Upsight: init ") && Logged ("Upsight: appOpen"));
		AdManager.ShowPHContent ("level_end");
		Assert.True (Logged ("Upsight: content level_end"));
		// With AdsRemoved set, ShowPHContent logs no content line.
		PreferenceManager.AdsRemoved = true;
		AdManager.ShowPHContent ("after_removal");
		Assert.False (Logged ("Upsight: content after_removal"));
	}
}
