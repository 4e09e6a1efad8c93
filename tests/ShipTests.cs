// The player's ship in a ship level: loadout, keyboard, joysticks and turrets.
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShipTests : GameTest
{
	static WheelCollider[] Wheels (ShipController s)
	{
		return new[] { s.leftFront, s.leftMiddle, s.leftBack, s.rightFront, s.rightMiddle, s.rightBack };
	}

	// The rockets flying away from the ship (the enemies' fly at it).
	static int Rockets (ShipController s)
	{
		int n = 0;
		foreach (RocketScript r in Object.FindObjectsOfType (typeof (RocketScript)))
			if (Vector3.Dot (r.rigidbody.velocity, r.transform.position - s.transform.position) > 0) n++;
		return n;
	}

	static void Touch (params Touch[] touches)
	{
		Host.SetTouches (touches);
		Frames (2);
	}

	// One finger on the single stick: down at (300, 300), dragged by (x, y) of full deflection, the wheel at rpm.
	static void Drag (ShipController s, float x, float y, float rpm = 0)
	{
		s.leftMiddle.rpm = rpm;
		Touch ();
		Touch (new Touch (0, new Vector2 (300, 300), TouchPhase.Began));
		Touch (new Touch (0, new Vector2 (300 + 100 * x, 300 + 100 * y), TouchPhase.Moved));
	}

	[Fact] // the selected ship with its saved stats, the promo ship on a promo retry, the single joystick
	public void LoadoutTurnsOnTheSelectedShipWithItsStats ()
	{
		PreferenceManager.setSelectedGun (3);
		PreferenceManager.addAirGunUpgrade ("Stability", 2);
		ShipLevel l = ShipLevel1 (2);
		ShipController s = l.player;
		Assert.Same (l.ships [2], s.gameObject);
		Assert.Equal (150f, s.GetComponent<HealthController> ().health);
		Assert.All (s.shipTurrets, t => Assert.Equal (20f, t.rocketController_01.damage));
		Assert.Equal (5200f, s.forwardTorque);
		Assert.Equal (7, GameObject.Find ("HUDCamera").GetComponent<tempEvent> ().rateOfFire);
		Assert.True (s.GetComponent<SingleJoyStickController> ().enabled && l.joystick.gameObject.activeSelf);
		Assert.False (s.GetComponent<DoubleJoyStickController> ().enabled || l.driveStick.transform.parent.gameObject.activeSelf);
		Constants.retryWithPromoTank = true;
		Assert.Same (ShipLevel1 ().ships [4], Scenes.Level.player.gameObject);
	}

	[Fact] // arrows set the wheels' torque per side, release idles, A and D turn the turret, Space fires and shakes the camera
	public void KeyboardDrivesTurnsAndFires ()
	{
		ShipController s = ShipLevel1 ().player;
		Host.SetKey (KeyCode.UpArrow, true);
		Frames (2);
		Assert.All (Wheels (s), w => Assert.Equal (5000f, w.motorTorque));
		Host.SetKey (KeyCode.UpArrow, false);
		Host.SetKey (KeyCode.LeftArrow, true);
		Frames (2);
		Assert.Equal (-5000f, s.leftFront.motorTorque);
		Assert.Equal (5775f, s.rightBack.motorTorque, 1);
		Host.SetKey (KeyCode.LeftArrow, false);
		Frames (2);
		Assert.All (Wheels (s), w => Assert.Equal (0f, w.motorTorque));
		Host.SetKey (KeyCode.D, true);
		Frames (10);
		Host.SetKey (KeyCode.D, false);
		Assert.Equal (5f, s.toFollow.transform.eulerAngles.y, 2);
		Host.SetKey (KeyCode.A, true);
		Frames (4);
		Host.SetKey (KeyCode.A, false);
		Assert.Equal (3f, s.toFollow.transform.eulerAngles.y, 2);
		Transform holder = GameObject.FindGameObjectWithTag ("cameraholder").transform;
		Vector3 rest = holder.localPosition;
		int rockets = Rockets (s);
		Tap (KeyCode.Space);
		Assert.Equal (rockets + 1, Rockets (s));
		Assert.NotEqual (rest, holder.localPosition);
	}

	[Fact] // the single stick drives, steers and a second finger turns the turret; the twin sticks drive and turn it
	public void JoysticksDriveAndTurnTheTurret ()
	{
		ShipController s = ShipLevel1 ().player;
		Drag (s, 0, 1);
		Assert.All (Wheels (s), w => Assert.Equal (5000f, w.motorTorque));
		Host.SetTouches (new Touch (0, new Vector2 (350, 300), TouchPhase.Moved), new Touch (1, new Vector2 (900, 300), TouchPhase.Began));
		Frames (1);
		Touch (new Touch (0, new Vector2 (350, 300), TouchPhase.Moved), new Touch (1, new Vector2 (1220, 300), TouchPhase.Moved));
		Assert.Equal (-30f, s.leftBack.steerAngle, 2);
		Assert.Equal (0f, s.leftFront.steerAngle);
		Assert.Equal (0.5f, s.toFollow.transform.eulerAngles.y, 2);
		// The turret finger cancelled by the system is let go like a lifted one.
		Touch (new Touch (0, new Vector2 (350, 300), TouchPhase.Moved), new Touch (1, new Vector2 (1220, 300), TouchPhase.Canceled));
		Assert.DoesNotContain (Host.Log, l => l.StartsWith ("ERROR"));
		typeof (PlayerAttributesLoader).GetField ("isSingleJoystick", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		ShipLevel l = ShipLevel1 ();
		s = l.player;
		Touch (new Touch (0, new Vector2 (256, 306), TouchPhase.Began), new Touch (1, new Vector2 (1064, 216), TouchPhase.Began));
		Assert.All (Wheels (s), w => Assert.Equal (5000f, w.motorTorque));
		Assert.Equal (1f, s.toFollow.transform.eulerAngles.y, 2);
	}

	[Fact] // the twin sticks' dead zones (drive force 20, forward 50, turret 30 across) and the single stick's steering dead zone
	public void JoystickDeadZones ()
	{
		typeof (PlayerAttributesLoader).GetField ("isSingleJoystick", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		ShipController s = ShipLevel1 ().player;
		Touch (new Touch (0, new Vector2 (256, 306), TouchPhase.Began), new Touch (1, new Vector2 (1049, 241), TouchPhase.Began));
		Assert.Equal (5000f, s.leftFront.motorTorque);
		Touch (new Touch (0, new Vector2 (256, 226), TouchPhase.Moved), new Touch (1, new Vector2 (1049, 241), TouchPhase.Moved));
		Assert.Equal (0f, s.leftFront.motorTorque);
		Touch (new Touch (0, new Vector2 (256, 256), TouchPhase.Moved), new Touch (1, new Vector2 (1049, 241), TouchPhase.Moved));
		Assert.Equal (0f, s.leftFront.motorTorque);
		Assert.Equal (0f, s.toFollow.transform.eulerAngles.y);
		typeof (PlayerAttributesLoader).GetField ("isSingleJoystick", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, true);
		s = ShipLevel1 ().player;
		Drag (s, 0.05f, 0.5f);
		Assert.Equal (0f, s.leftBack.steerAngle);
		Assert.InRange (s.leftFront.motorTorque, 2510f, 2515f);
	}

	[Fact] // ControlChanged brakes against the wheels' spin and cuts the torque at top speed forward and half of it in reverse
	public void StickBrakesAgainstSpinAndCutsAtTopSpeed ()
	{
		ShipController s = ShipLevel1 ().player;
		Drag (s, 0, -0.5f, 100);
		Assert.Equal (-2500f, s.leftFront.motorTorque);
		Assert.Equal (2500f, s.rightBack.brakeTorque);
		Drag (s, 0, 0.4f, -100);
		Assert.Equal (2000f, s.leftFront.motorTorque);
		Assert.Equal (2000f, s.rightBack.brakeTorque);
		Drag (s, 0, -0.4f, -100);
		Assert.Equal (0f, s.rightBack.brakeTorque);
		Drag (s, 0, 1, 1000);
		Assert.Equal (0f, s.leftFront.motorTorque);
		Drag (s, 0, -1, -500);
		Assert.Equal (0f, s.leftFront.motorTorque);
	}

	[Fact] // Space fires each turret 0.2 s apart, the rockets fly and hit, the enemies die and their rewards are added
	public void SpaceFiresTurretsThatKillTheEnemiesForRewards ()
	{
		ShipLevel l = ShipLevel1 ();
		ShipController s = l.player;
		int rockets = Rockets (s);
		Host.SetKey (KeyCode.Space, true);
		Frames (1);
		Host.SetKey (KeyCode.Space, false);
		Assert.Equal (rockets + 1, Rockets (s));
		Frames (4);
		Assert.Equal (rockets + 1, Rockets (s));
		Frames (3);
		Assert.Equal (rockets + 2, Rockets (s));
		for (int i = 0; i < 40 && l.enemies.Exists (e => e.health > 0); i++) {
			Tap (KeyCode.Space);
			Seconds (0.5f);
		}
		Frames (10);
		Assert.All (l.enemies, e => Assert.True (e.health <= 0));
		Assert.Equal (3 * 700, Constants.currentCash);
		Assert.Equal (3, Constants.currentCoin);
	}
}
