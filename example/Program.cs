// The engine's part of a game start: loads the main menu, presses through to a mission as a
// player would, then drives and fires in the ship level until it completes.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each Run step advances the engine by this much, so 30 frames make one second of game time
	/// and Run (300) allows ten seconds.
	/// </summary>
	const float Dt = 1f / 30f;
	/// <summary>
	/// The level name Run last reported; Play compares it with "ShipLevel1" to tell when the
	/// mission has loaded.
	/// </summary>
	static string scene = "";

	static void Say (string line)
	{
		Console.WriteLine ("== " + line);
	}

	// Runs frames; reports each level load.
	static void Run (int frames, Func<bool> until = null)
	{
		// The condition is checked before every frame, so an until that is already true runs no
		// frame at all, and otherwise the loop stops at the first frame after which it holds.
		for (int i = 0; i < frames && (until == null || !until ()); i++) {
			Host.Frame (Dt);
			// Checked after each frame, so each change of the loaded level is reported once, in
			// the frame where it happens.
			if (Application.loadedLevelName != scene) {
				scene = Application.loadedLevelName;
				Say ("level loaded: " + scene);
			}
		}
	}

	static void Press (string button)
	{
		Say ("press " + button);
		Scenes.Menu.Press (button);
		// 45 frames is a second and a half, long enough for a panel slide (0.5 seconds by default)
		// and the callbacks the menu's flow waits on before the view is read.
		Run (45);
		Say ("view: " + Scenes.Menu.menu.currentView);
	}

	// A fresh player: saved state in a temp file of this run, unless PLAYERPREFS_PATH says otherwise.
	static int Main ()
	{
		string prefs = null;
		// An unset path gets a new file named by a fresh GUID, so each run starts with no saved
		// state; a path set from outside is used as given and kept.
		if (Environment.GetEnvironmentVariable ("PLAYERPREFS_PATH") == null) {
			prefs = Path.Combine (Path.GetTempPath (), "example-prefs-" + Guid.NewGuid ().ToString ("N") + ".txt");
			Environment.SetEnvironmentVariable ("PLAYERPREFS_PATH", prefs);
		}
		int result = Play ();
		// Only the file this run chose is deleted.
		if (prefs != null) File.Delete (prefs);
		return result;
	}

	static int Play ()
	{
		// Levels and prefabs must be registered before the first level is loaded.
		Scenes.RegisterAll ();
		// The cinematic's scene has no script in the project, so this player has already seen it.
		PlayerPrefs.SetInt ("CinematicPlayed", 1);
		Application.LoadLevel ("MainMenu");
		Run (30);
		MainMenu m = Scenes.Menu.menu;
		Say ("view: " + m.currentView + ", level " + m.levelNumber.text + ", coins " + m.coinCurrency.text + ", cash " + m.cashCurrency.text + ", energy " + EnergyManager.EnergyValue);
		Press ("OnPlayButtonPressed");
		// The counter starts at 0 while the store's guns are named from Gun1, so one is added.
		Say ("gun shown: " + (Scenes.Menu.store.gunMoveCounter + 1) + ", damage " + Scenes.Menu.store.damageText.text);
		Press ("OnPlayButtonPressed");
		Press ("Level1");
		Say ("selected level " + Constants.Selected_Level);
		// Pressed directly rather than through Press, whose 45 frames could pass the moment the
		// sparks show; Run (10, ...) then waits at most ten frames for them.
		Scenes.Menu.Press ("OnPlayButtonPressed");
		Say ("press OnPlayButtonPressed: mission start sent to the server");
		Run (10, () => m.sparks.activeSelf);
		Say (m.sparks.activeSelf ? "server accepted the mission start: energy spent with its animation" : "server did not accept the mission start");
		Run (300, () => scene == "ShipLevel1");
		// Two more frames let PlayerAttributesLoader turn on the selected ship, which level.player
		// looks for.
		Run (2);
		if (scene != "ShipLevel1") return Fail ("ShipLevel1 did not load");
		Say ("energy now " + EnergyManager.EnergyValue);

		ShipLevel level = Scenes.Level;
		ShipController player = level.player;
		HealthController playerHealth = player.GetComponent<HealthController> ();
		Say ("player ship " + player.name + ": armour " + playerHealth.health + ", torque " + player.forwardTorque + ", enemies " + level.level.TotalEnemies + ", HUD " + level.hud.enemyCountText.text);
		// The last health printed for each enemy and for the player, so only changes are reported.
		Dictionary<HealthController, float> seen = new Dictionary<HealthController, float> ();
		foreach (HealthController h in level.enemies) seen [h] = h.health;
		seen [playerHealth] = playerHealth.health;
		int cash = Constants.currentCash, coins = Constants.currentCoin;
		KeyCode[] drive = { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow };
		for (int f = 0; f < 3000 && !level.hud.isLevelComplete && !level.hud.isGameOver; f++) {
			if (f % 60 == 0) {
				// Every 60 frames the previous key is released and the next held, cycling Up,
				// Left, Up, Right; at f = 60, index (1 + 3) % 4 = 0 releases Up and index 1 holds
				// Left.
				Host.SetKey (drive [(f / 60 + 3) % 4], false);
				Host.SetKey (drive [(f / 60) % 4], true);
				Say ("drive: " + drive [(f / 60) % 4]);
			}
			// Space is held on one frame in 30, one shot a second.
			Host.SetKey (KeyCode.Space, f % 30 == 0);
			if (f % 30 == 0) Say ("Space: fire at " + (TurretAimScript.getTargettedShip () ? TurretAimScript.getTargettedShip ().name : "nothing"));
			Run (1);
			// The keys are copied into a list, so writing seen [h] inside the loop does not change
			// the collection being enumerated; a destroyed object tests false and is skipped.
			foreach (HealthController h in new List<HealthController> (seen.Keys))
				if (h && h.health != seen [h]) {
					Say ("hit: " + h.name + " health " + seen [h] + " -> " + h.health);
					seen [h] = h.health;
				}
			if (Constants.currentCash != cash || Constants.currentCoin != coins) {
				cash = Constants.currentCash;
				coins = Constants.currentCoin;
				Say ("reward: cash " + cash + ", coins " + coins + ", HUD " + level.hud.enemyCountText.text);
			}
		}
		Run (1);
		Say ("result: " + (level.hud.isLevelComplete ? "level complete" : level.hud.isGameOver ? "game over" : "not finished")
			+ ", eliminated " + level.level.EnemiesEliminated + "/" + level.level.TotalEnemies + ", cash " + Constants.currentCash
			+ ", coins " + Constants.currentCoin + ", level XP " + level.xp.TotalXP);
		// Exit code 0 only for a completed level; game over or 3000 frames (100 seconds) without
		// an end gives 1.
		return level.hud.isLevelComplete ? 0 : Fail ("the mission did not complete");
	}

	static int Fail (string why)
	{
		Say ("FAILED: " + why);
		return 1;
	}
}
