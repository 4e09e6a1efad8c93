// The game's scenes, built in code as the scene files would hold them (objects, components and the
// inspector's wiring), and registered with the engine stand-in as levels and resources.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the parts of one built main menu so the driver can read its views and press its buttons;
/// BuildMenu fills it.
/// </summary>
public class MenuScene
{
	public MainMenu menu;
	public NewStoreScript store;
	public PromoScreenScript promo;
	public IAPScreenHandler iap;
	public ItemUpgradePanel upgrades;
	public LevelButtonsInitializer episode1, episode2;
	// The scene's buttons by the message they send (level buttons as "Level1", "Level2", ...).
	public Dictionary<string, tk2dButton> buttons = new Dictionary<string, tk2dButton> ();
	/// <summary>
	/// The name is looked up as registered by Button; a name never registered throws
	/// KeyNotFoundException.
	/// </summary>
	public void Press (string button) { buttons [button].Press (); }
}

/// <summary>
/// The parts of one built ship level that the driver reads or that other builders wire together;
/// BuildShipLevel fills it.
/// </summary>
public class ShipLevel
{
	/// <summary>
	/// The number the level was built for, -1 for the random hunt.
	/// </summary>
	public int number;
	public PlayerAttributesLoader loader;
	public GameObject[] ships;
	public Tank3DLevelController level;
	public CalculateLevelXP xp;
	public HudScript hud;
	public CNJoystick joystick;
	public UMJDemo_Joystick driveStick, turretStick;
	public Camera mainCamera;
	public PoolingSystem pool;
	public PowerMineScript mines;
	/// <summary>
	/// The three enemies' health holders in build order; the HUD sliders are attached in the same
	/// order.
	/// </summary>
	public List<HealthController> enemies = new List<HealthController> ();
	// The ship that PlayerAttributesLoader turned on (after the first frame).
	public ShipController player { get { foreach (GameObject s in ships) if (s.activeSelf) return s.GetComponent<ShipController> (); return null; } }
}

/// <summary>
/// Builds the shared prefabs once, then rebuilds a level's objects each time that level loads; Menu
/// and Level point at the latest built ones.
/// </summary>
public static class Scenes
{
	public static MenuScene Menu;
	public static ShipLevel Level;
	/// <summary>
	/// Made once in RegisterAll and referenced by every level built afterwards.
	/// </summary>
	public static GameObject Rocket, GuidedRocket, Bullet, Mine, Explosion, Smoke, Jet;
	/// <summary>
	/// Eight player ships, which also means eight store guns; twenty levels, each with a menu
	/// button and a ShipLevel scene.
	/// </summary>
	public const int Ships = 8, Levels = 20;

	public static void RegisterAll ()
	{
		// Made first because the rockets, the bullet and every hull point at it.
		Explosion = Make ("Explosion", null, typeof (ParticleSystem), typeof (AudioSource), typeof (PooledExplosion));
		Host.Prefab (Explosion);
		Smoke = Make ("Smoke", null, typeof (ParticleSystem));
		Host.Prefab (Smoke);
		Rocket = Make ("Rocket", null, typeof (Rigidbody), typeof (ConstantForce), typeof (RocketScript));
		Rocket.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 1f);
		Rocket.GetComponent<RocketScript> ().explosionParticle = Explosion;
		Host.Prefab (Rocket);
		GuidedRocket = Make ("GuidedRocket", null, typeof (Rigidbody), typeof (ConstantForce), typeof (GuidedRocketScript));
		GuidedRocket.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 1f);
		// The guided rocket's homing body is its own rigidbody.
		GuidedRocket.GetComponent<GuidedRocketScript> ().homingMissile = GuidedRocket.rigidbody;
		GuidedRocket.GetComponent<GuidedRocketScript> ().explosionParticle = Explosion;
		Host.Prefab (GuidedRocket);
		Bullet = Make ("Bullet", null, typeof (Rigidbody), typeof (ConstantForce), typeof (BulletScript), typeof (BoxCollider));
		Bullet.GetComponent<BulletScript> ().explosionParticle = Explosion;
		Host.Prefab (Bullet);
		Mine = Make ("Mine", null, typeof (MeshRenderer), typeof (BoxCollider), typeof (MineItemScript));
		Mine.GetComponent<BoxCollider> ().isTrigger = true;
		Mine.GetComponent<MineItemScript> ().particles = Add<ParticleEmitter> ("Blast", Mine.transform);
		Host.Prefab (Mine);
		Jet = Make ("Jet", null, typeof (AirStrikeJet), typeof (AudioSource));
		Host.Prefab (Jet);
		// Jet is also reachable by the resource path "Prefabs/Jet".
		Host.RegisterResource ("Prefabs/Jet", Jet);
		// The delegate runs when the level loads, so Menu is replaced by a fresh scene on each
		// load.
		Host.RegisterLevel ("MainMenu", delegate { Menu = BuildMenu (); });
		Host.RegisterLevel ("LoadingScene", delegate { Add<SwitchScreenScript> ("Loading"); });
		// No script of the project belongs to the cinematic's scene: it is registered empty.
		Host.RegisterLevel ("Cinematics", delegate { Make ("Cinematic"); });
		for (int i = 1; i <= Levels; i++) {
			// A copy per pass, so each delegate keeps its own number; capturing i would leave
			// every delegate with the loop's final value, 21.
			int n = i;
			Host.RegisterLevel ("ShipLevel" + n, delegate { Level = BuildShipLevel (n); });
		}
		// The random hunt's scene: the menu marks a random hunt with Selected_Level -1.
		Host.RegisterLevel ("ShipLevel-1", delegate { Level = BuildShipLevel (-1); });
	}

	// ---- helpers: an object with components, a component on a new object ----
	public static GameObject Make (string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject (name);
		// The parent is set before any component is added.
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent (t);
		return go;
	}

	public static T Add<T> (string name, Transform parent = null, string tag = null) where T : Component
	{
		GameObject go = Make (name, parent);
		// The tag is set before the component is added.
		if (tag != null) go.tag = tag;
		return go.AddComponent<T> ();
	}

	static GameObject At (GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	// A sliding panel: stop 0 shown, stop 1 (where it starts) hidden, more stops if asked.
	public static AnimateTweenUsingPositionArray Panel (string name, Transform parent, int stops = 2)
	{
		AnimateTweenUsingPositionArray p = Add<AnimateTweenUsingPositionArray> (name, parent);
		p.positionTarget = new Vector3[stops];
		// Stop i lies 20 * i up; with five stops y runs 0, 20, 40, 60, 80, and the panel starts at
		// stop 1, y = 20. Fewer than two stops fails on index 1.
		for (int i = 0; i < stops; i++) p.positionTarget [i] = new Vector3 (0, 20 * i, 0);
		p.transform.localPosition = p.positionTarget [1];
		return p;
	}

	// The inspector's part for a menu script: every unset object field gets its own child object
	// (panels slide, scripts are wired the same way), every unset array an empty one.
	static void Wire (Component script, Transform parent)
	{
		// Only public instance fields are filled; private ones stay as they are.
		foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			Type t = f.FieldType;
			object v = f.GetValue (script);
			// A null array becomes an empty one of its element type, whatever that element type
			// is.
			if (t.IsArray && v == null) f.SetValue (script, Array.CreateInstance (t.GetElementType (), 0));
			// Fields holding a live object are left alone (a destroyed one tests false and is
			// refilled), as are fields whose type is neither GameObject nor a Component.
			if ((v is UnityEngine.Object && (UnityEngine.Object)v) || !(typeof (GameObject) == t || typeof (Component).IsAssignableFrom (t))) continue;
			// GameObject fields get a child named after the field, Transform fields that child's
			// transform, panel fields a two-stop sliding panel.
			if (t == typeof (GameObject)) f.SetValue (script, Make (f.Name, parent));
			else if (t == typeof (Transform)) f.SetValue (script, Make (f.Name, parent).transform);
			else if (t == typeof (AnimateTweenUsingPositionArray)) f.SetValue (script, Panel (f.Name, parent));
			else {
				Component c = Make (f.Name, parent).AddComponent (t);
				f.SetValue (script, c);
				// Only MonoBehaviours are wired in turn, their own fields going under their new
				// object; other components, such as a TextMesh, stay as added.
				if (c is MonoBehaviour) Wire (c, c.transform);
			}
		}
	}

	static tk2dButton Button (string message, GameObject target, Transform parent, MenuScene scene, string key = null)
	{
		// The key defaults to the message; a later button with the same key replaces the earlier
		// one in the dictionary, though both objects stay in the scene.
		tk2dButton b = Add<tk2dButton> ((key ?? message) + "Button", parent);
		b.targetObject = target;
		b.messageName = message;
		scene.buttons [key ?? message] = b;
		return b;
	}

	// ---- the main menu ----
	static readonly string[] menuMessages = { "OnPlayButtonPressed", "OnBackButtonPressed", "OnStoreButtonPressed", "OnUpgradePressed", "UnlockEpisode",
		"OnLoginPressed", "OnAchievementsPressed", "OnOptionsPressed", "OnOffersPressed", "OnAdCoinsPressed", "OnAdCashPressed",
		"OnSoundsPressed", "OnMusicPressed", "OnNotificationPressed", "OnRemoveAdsPressed", "OnFBLikePressed", "OnRestorePressed",
		"OnEnergyPressed", "OnHealthPressed", "OnLeaderboardPressed", "OnEnergyRefillPressed", "OnHealthRefillPressed",
		"OnEnergyRefillCanceled", "OnHealthRefillCanceled", "OnLeaderboardBack", "OnRandomHuntPressed", "OnSerialHuntPressed1",
		"OnSerialHuntPressed2", "OnSerialHuntPressed3", "OnSerialHuntPressed4", "OnLevelUpContinuePressed", "UpgradeNow",
		"OnMoreGamePressed", "OnStarterPressed", "OnSpecialHuntPressed" };
	/// <summary>
	/// These messages go to the store object rather than the menu controller.
	/// </summary>
	static readonly string[] storeMessages = { "Rifle1", "Rifle2", "Rifle3", "Rifle4", "Rifle5", "Rifle6", "Rifle7", "Rifle8",
		"OnBuyGunPressed", "OnEquipPressed", "OnSelectedGunUpgrade", "upgradeDamage", "upgradeStability", "upgradeZoom", "upgradeClipSize" };
	/// <summary>
	/// These messages go to the promo screen.
	/// </summary>
	static readonly string[] promoMessages = { "Hide", "ConfirmHide", "ConfirmDontHide", "OnBuyPressed_Old" };

	public static MenuScene BuildMenu ()
	{
		MenuScene s = new MenuScene ();
		Transform root = Make ("MainMenu").transform;
		// At the scene's top, outside the menu root, where AdManager finds it by type.
		Add<UpsightAdmanager> ("UpsightAdmanager");
		MainMenu m = s.menu = Add<MainMenu> ("MenuController", root);
		m.BG = Panel ("BG", root);
		m.BG.gameObject.AddComponent<AudioSource> ();
		// The store camera gets five stops where the other panels get two.
		m.storeCamera = Panel ("StoreCamera", root, 5).gameObject;
		m.storeCamera.AddComponent<Camera> ();
		m.IAPScreen = Panel ("IAPScreen", root);
		s.iap = m.IAPScreen.gameObject.AddComponent<IAPScreenHandler> ();
		s.iap.mainMenu = m;
		// Level select: two episodes of level buttons named by their numbers.
		m.LevelsMain = Panel ("LevelsMain", root);
		// Each episode is stored both on the menu controller and on the scene.
		m.Episode1 = s.episode1 = Add<LevelButtonsInitializer> ("Episode1", m.LevelsMain.transform);
		m.Episode2 = s.episode2 = Add<LevelButtonsInitializer> ("Episode2", m.LevelsMain.transform);
		for (int n = 1; n <= Levels; n++) {
			// Levels 1 to 10 go under Episode1 and 11 to 20 under Episode2, each object named by
			// its number.
			LevelButtonController b = Add<LevelButtonController> (n.ToString (), (n <= 10 ? m.Episode1 : m.Episode2).transform);
			// Episode one grows as 60 n (n - 1): level 1 needs 0, level 2 120, level 10 5400.
			// Episode two starts at 6625 and adds 700 a level, so level 20 needs 12925.
			b.unlockXP = n <= 10 ? 60 * n * (n - 1) : 6625 + 700 * (n - 11);
			b.lockIcon = Make ("Lock", b.transform);
			// Every level button sends OnLevelPressed to its own object and is registered as
			// "Level" plus its number.
			Button ("OnLevelPressed", b.gameObject, b.transform, s, "Level" + n);
		}
		// Energy and health bars; an energy bar's first child is its spending effect.
		m.energyBars = new GameObject[EnergyManager.MAX_ENERGY];
		m.healthBars = new GameObject[10];
		// Ten bars of each kind are made.
		for (int i = 0; i < 10; i++) {
			m.energyBars [i] = Make ("EnergyBar" + i, root);
			Make ("Spend", m.energyBars [i].transform).SetActive (false);
			m.healthBars [i] = Make ("HealthBar" + i, root);
		}
		m.fire = new ParticleEmitter[] { Add<ParticleEmitter> ("Fire1", root), Add<ParticleEmitter> ("Fire2", root) };
		// The gun store, its upgrade panel and the promo screen.
		s.store = Add<NewStoreScript> ("Store", root);
		// The store prefab field points at the live store object.
		m.StorePrefab = s.store.gameObject;
		s.store.mainMenu = m;
		s.store.IAPScreen = m.IAPScreen;
		s.store.guns = new GameObject[Ships];
		// Named Gun1 to Gun8 under the store.
		for (int i = 0; i < Ships; i++) s.store.guns [i] = Make ("Gun" + (i + 1), s.store.transform);
		m.UpgradePanel = s.upgrades = Add<ItemUpgradePanel> ("UpgradePanel", root);
		s.upgrades.store = s.store;
		m.Leaderboard = Panel ("Leaderboard", root);
		Wire (m.Leaderboard.gameObject.AddComponent<LeaderboardViewHandler> (), m.Leaderboard.transform);
		// Wired after the fields set above, so only the still unset ones get children; sparks and
		// the error screen come from here and are turned off at once, making the sparks'
		// appearance the sign of an accepted mission start.
		Wire (m, root);
		m.sparks.SetActive (false);
		m.errorScreen.gameObject.SetActive (false);
		// Read after the menu's wiring has made equipButton, and before the store is wired, so
		// this field is not given an object of its own.
		s.store.ButtonquipGun = m.equipButton;
		Wire (s.store, s.store.transform);
		Wire (s.iap, s.iap.transform);
		// The purchase screen's back button starts hidden.
		s.iap.backButton.SetActive (false);
		s.promo = Add<PromoScreenScript> ("PromoScreen", root);
		s.promo.mainmenu = m;
		s.promo.store = s.store;
		// Made by hand, not through Button, so wiring the promo screen leaves it as it is.
		s.promo.promoButton = Make ("PromoButton", s.promo.transform, typeof (tk2dButton));
		s.promo.promoButton.GetComponent<tk2dButton> ().messageName = "PromoButtonPressed";
		Add<TextMesh> ("Countdown", s.promo.promoButton.transform);
		s.promo.promoButton.SetActive (false);
		Wire (s.promo, s.promo.transform);
		s.promo.label.SetActive (false);
		// Registered under its message so Press can reach it like the other buttons.
		s.buttons ["PromoButtonPressed"] = s.promo.promoButton.GetComponent<tk2dButton> ();
		Transform ui = Make ("Buttons", root).transform;
		foreach (string msg in menuMessages) Button (msg, m.gameObject, ui, s);
		foreach (string msg in storeMessages) Button (msg, s.store.gameObject, ui, s);
		foreach (string msg in promoMessages) Button (msg, s.promo.gameObject, ui, s);
		// The purchase screen's back message goes to the IAP handler, and retry goes to the error
		// screen.
		Button ("onBACK", s.iap.gameObject, ui, s);
		Button ("OnRetryPressed", m.errorScreen.gameObject, ui, s);
		return s;
	}

	// ---- a ship level ----
	public static ShipLevel BuildShipLevel (int number)
	{
		ShipLevel l = new ShipLevel ();
		l.number = number;
		// The root is named by the number, so the random hunt's is "ShipLevel-1".
		Transform root = Make ("ShipLevel" + number).transform;
		// This audio source sits at the scene's top, not under the level root.
		Add<AudioSource> ("AudioSource");
		Add<TurretAimScript> ("TurretAim", root);
		Add<EffectsManager> ("EffectsManager", root).blast = Explosion;
		l.pool = Add<PoolingSystem> ("PoolingSystem", root);
		// The pool is given the bullet and explosion prefabs to reuse.
		l.pool.prefabs.AddRange (new GameObject[] { Bullet, Explosion });
		Tank3DSoundManager sound = Add<Tank3DSoundManager> ("SoundManager", root);
		// All six sound slots share one audio source.
		sound.TurretFire = sound.TankFire = sound.HitExplosion = sound.Garage = sound.TankMove = sound.Purchase = sound.gameObject.AddComponent<AudioSource> ();
		// The camera follows the player, the holder shakes, the camera inside looks.
		Transform player = Make ("Player", root).transform;
		// What the enemies' guns and LookAtScript aim at by the tag "Player".
		player.gameObject.tag = "Player";
		SmoothFollow follow = Add<SmoothFollow> ("CameraFollow", root);
		follow.target = player;
		// A low chase camera, 3 up and 12 behind.
		follow.height = 3;
		follow.distance = 12;
		// Tagged "cameraholder" for the shakes, and the camera tagged MainCamera, the tag Unity's
		// Camera.main looks up.
		CameraEffects holder = Add<CameraEffects> ("CameraHolder", follow.transform, "cameraholder");
		l.mainCamera = Add<Camera> ("Main Camera", holder.transform, "MainCamera");
		// Placed after its children are made at its origin, so the holder and the camera sit where it is.
		follow.transform.position = new Vector3 (0, 3, -12);
		// The HUD.
		GameObject hudCamera = Make ("HUDCamera", null, typeof (tempEvent), typeof (Camera));
		l.hud = Add<HudScript> ("HUD", hudCamera.transform);
		l.hud.enemyCountText = Add<TextMesh> ("EnemyCount", l.hud.transform);
		l.hud.enemyBar = Add<FillerBar> ("EnemyBar", l.hud.transform);
		l.hud.gameOverPanel = Make ("GameOver", l.hud.transform);
		l.hud.levelCompletePanel = Make ("LevelComplete", l.hud.transform);
		// Both end panels start hidden.
		l.hud.gameOverPanel.SetActive (false);
		l.hud.levelCompletePanel.SetActive (false);
		l.joystick = Add<CNJoystick> ("SingleJoystick", hudCamera.transform);
		GameObject sticks = Make ("DoubleJoystick", hudCamera.transform);
		l.driveStick = Add<UMJDemo_Joystick> ("DriveStick", sticks.transform);
		l.turretStick = Add<UMJDemo_Joystick> ("TurretStick", sticks.transform);
		// The twin sticks' places on the screen (as fractions): driving on the left, the turret on the right.
		l.driveStick.transform.position = new Vector3 (0.2f, 0.3f, 0);
		l.turretStick.transform.position = new Vector3 (0.8f, 0.3f, 0);
		// The twin sticks start off; the loader gets both stick objects.
		sticks.SetActive (false);
		// The player's ships, all off until the loader turns on the selected one.
		l.ships = new GameObject[Ships];
		// Every ship is built under the Player object at its position.
		for (int i = 0; i < Ships; i++) l.ships [i] = BuildPlayerShip (l, i, player);
		l.mines = Add<PowerMineScript> ("PowerMines", root);
		l.mines.minePrefab = Mine.GetComponent<MineItemScript> ();
		l.mines.player = player.gameObject;
		l.loader = Add<PlayerAttributesLoader> ("PlayerAttributesLoader", root);
		l.loader.Ships = l.ships;
		l.loader.SingleJoystick = l.joystick.gameObject;
		l.loader.DoubleJoystick = sticks;
		// The enemies, in an arc ahead of the player.
		for (int i = 0; i < 3; i++) {
			// The angles are -0.35, 0 and 0.35 radians; at radius 40 that puts the enemies near x
			// -13.7, 0 and 13.7, with z about 37.6, 40 and 37.6.
			float a = (i - 1) * 0.35f;
			l.enemies.Add (BuildEnemy ("Enemy" + (i + 1), root, new Vector3 (40 * Mathf.Sin (a), 0, 40 * Mathf.Cos (a))));
			l.enemies [i].HealthBarSlider = Add<UISlider> ("HealthSlider" + (i + 1), hudCamera.transform).gameObject;
		}
		// The level controller's private HUD field is set just below.
		l.level = Add<Tank3DLevelController> ("LevelController", root);
		// A private field set in the scene's inspector.
		typeof (Tank3DLevelController).GetField ("hudscript", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (l.level, l.hud);
		// The XP counter shares the level controller's object.
		l.xp = l.level.gameObject.AddComponent<CalculateLevelXP> ();
		return l;
	}

	static GameObject Hull (string name, Transform parent, string tag, Vector3 position)
	{
		// The body shared by player and enemy ships; each gets its own tag and place.
		GameObject go = Make (name, parent, typeof (Rigidbody), typeof (HealthController), typeof (ShipController));
		go.tag = tag;
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider> ();
		// A 3 by 2 by 5 box centred one unit up, so it spans from the hull's origin to two units
		// above.
		box.center = new Vector3 (0, 1, 0);
		box.size = new Vector3 (3, 2, 5);
		HealthController h = go.GetComponent<HealthController> ();
		h.explosionParticle = Explosion;
		// Both smoke slots use the same prefab.
		h.SmokeEffect1 = h.SmokeEffect2 = Smoke;
		// The hull's own renderer is the one turned black on death.
		h.toBlackenOnDeath = new Renderer[] { go.AddComponent<MeshRenderer> () };
		h.deadColor = Color.black;
		h.ObjectsToDisable = new GameObject[0];
		h.healthBar = Add<FillerBar> ("HealthBar", go.transform);
		return go;
	}

	// A turret on the hull's turret guide, with one launcher at hull height.
	static TurretController Turret (string name, Transform guide, GameObject hull, float x)
	{
		TurretController t = Add<TurretController> (name, guide);
		// Turrets are offset sideways on the guide by x.
		At (t.gameObject, x, 0, 0);
		t.rocketController_01 = Launcher (t.transform, hull, Rocket);
		return t;
	}

	// A launcher of the rocket prefab, in front of its turret, its rockets passing through the hull.
	static RocketController Launcher (Transform turret, GameObject hull, GameObject rocket)
	{
		RocketController r = Add<RocketController> ("Launcher", turret);
		// Three units forward of the turret, so rockets start clear of it.
		At (r.gameObject, 0, 0, 3);
		// The force is taken from the rocket prefab's ConstantForce.
		r.rocketConstant = rocket.GetComponent<ConstantForce> ();
		r.ignoreCollision = hull;
		return r;
	}

	static GameObject BuildPlayerShip (ShipLevel l, int index, Transform parent)
	{
		// Tagged as a player ship and placed at the Player object, which carries the tag "Player"
		// itself.
		GameObject go = Hull ("Ship" + (index + 1), parent, Constants.TANK3D_TAG_PLAYER, parent.position);
		go.AddComponent<AudioSource> ();
		ShipController ship = go.GetComponent<ShipController> ();
		GameObject wheels = Make ("Wheels", go.transform);
		WheelCollider[] w = new WheelCollider[6];
		// Six wheel colliders on one Wheels object, assigned left front, middle and back, then
		// right front, middle and back.
		for (int i = 0; i < 6; i++) w [i] = wheels.AddComponent<WheelCollider> ();
		ship.leftFront = w [0]; ship.leftMiddle = w [1]; ship.leftBack = w [2];
		ship.rightFront = w [3]; ship.rightMiddle = w [4]; ship.rightBack = w [5];
		// The turret guide is one unit up and carries both turrets, at x -0.8 and 0.8, and the
		// guided turret.
		ship.toFollow = At (Make ("TurretGuide", go.transform), 0, 1, 0);
		ship.shipTurrets = new TurretController[] { Turret ("TurretLeft", ship.toFollow.transform, go, -0.8f), Turret ("TurretRight", ship.toFollow.transform, go, 0.8f) };
		ship.guidedTurret = Add<GuidedTurretController> ("GuidedTurret", ship.toFollow.transform);
		// Its launcher fires the guided rocket prefab.
		ship.guidedTurret.rocketControllers = new RocketController[] { Launcher (ship.guidedTurret.transform, go, GuidedRocket) };
		// Each ship carries the keyboard, single-stick and twin-stick controls, all driving the
		// same ShipController.
		go.AddComponent<KeyBoardController> ().Tank = ship;
		SingleJoyStickController single = go.AddComponent<SingleJoyStickController> ();
		single.Tank = ship;
		single.joystick = l.joystick;
		single.TankBody = go;
		DoubleJoyStickController twin = go.AddComponent<DoubleJoyStickController> ();
		twin.Tank = ship;
		twin.TankControlJoyStick = l.driveStick;
		twin.TurretControlJoyStick = l.turretStick;
		// Off until the loader turns on the selected ship.
		go.SetActive (false);
		return go;
	}

	static HealthController BuildEnemy (string name, Transform parent, Vector3 position)
	{
		GameObject go = Hull (name, parent, Constants.TANK3D_TAG_ENEMY, position);
		// LookRotation (-position) points from the enemy's place toward the origin, where the
		// player starts.
		go.transform.rotation = Quaternion.LookRotation (-position);
		NavMeshAgent agent = go.AddComponent<NavMeshAgent> ();
		agent.speed = 2f;
		HealthController health = go.GetComponent<HealthController> ();
		// 30 health, worth one gold when killed.
		health.health = 30f;
		health.killGoldValue = 1;
		ShipController ship = go.GetComponent<ShipController> ();
		// One gun at the centre of a turret one unit up.
		ship.toFollow = At (Make ("Turret", go.transform), 0, 1, 0);
		ship.shipTurrets = new TurretController[] { Turret ("Gun", ship.toFollow.transform, go, 0) };
		// The AI's sight: a trigger around the hull wide enough to see the whole field.
		AIController ai = Add<AIController> ("AIController", go.transform);
		BoxCollider sight = ai.gameObject.AddComponent<BoxCollider> ();
		sight.isTrigger = true;
		// 300 by 300 across, while the enemies stand 40 from the origin.
		sight.size = new Vector3 (300, 20, 300);
		ai.tankObject = go;
		ai.tankController = ship;
		ai.turret = ship.toFollow;
		// An empty array: these enemies fire no boss rockets.
		ai.BossRocketControllers = new RocketController[0];
		// Where an air strike's blast shows on this enemy.
		AirCraftExplosion blast = Add<AirCraftExplosion> ("AirStrikeBlast", go.transform);
		blast.explosionPrefab = Make ("Blast", blast.transform, typeof (AudioSource));
		// The blast object starts off.
		blast.explosionPrefab.SetActive (false);
		return health;
	}
}
