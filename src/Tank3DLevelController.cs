/*
 * Counts the level's enemies and decides whether the mission succeeds or fails. Start sets the
 * music from preferences and waits one fixed-update step. It then finds the player and every
 * object tagged enemy, SAM, air attack or land turret, and subscribes to each HealthController's
 * death event. Each enemy death lowers the remaining count, updates the HUD and completes the
 * level at zero. Player death ends the game. Analytics events mark start, fail, success and each
 * destroyed ship.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tank3DLevelController : MonoBehaviour {

	[SerializeField]
	private HudScript		hudscript;
	
	private int				enemyCount;
	private int 			totalEnemies;
	private GameObject		music;
	
	private HealthController playerHealthController;
	
	public int TotalEnemies {
		get {
			return totalEnemies;
		}
	}
	
	/// <summary>
	/// Setting this changes the remaining count, from which EnemiesEliminated and RemainingEnemies
	/// are both derived.
	/// </summary>
	public int EnemyCountPublic {
		get {return enemyCount;}
		set {enemyCount = value;}
	}
	
	IEnumerator Start(){
		music = GameObject.Find("AudioSource");
		if(PreferenceManager.getMusicStatus()){
			Methods.playMusic(music.GetComponent<AudioSource>());
		}else{
			Methods.stopMusic(music.GetComponent<AudioSource>());
		}
		
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
		
		yield return new WaitForFixedUpdate();
		
		playerHealthController = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).GetComponent<HealthController>();
		playerHealthController.onDeath += new System.Action(playerDied);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);

		GameObject[] sams = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_SAM);

		GameObject[] AirAttack = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_AIRATTACK);
		
		GameObject[] LandTurret = GameObject.FindGameObjectsWithTag("LandTurret");
		
		// Each tagged object counts once. With none found the total falls back to 3, and no deaths
		// are subscribed.
		totalEnemies = enemyCount = enemies.Length+sams.Length+AirAttack.Length+LandTurret.Length;
		
		if(totalEnemies == 0)
		{
			totalEnemies = enemyCount = 3;	
		}
		
		// tCash only feeds the printed XP, a tenth of the summed kill values; e.g. values 100 and
		// 50 print 15.
		var tCash=0;
		for (int i = 0; i < enemies.Length; i++){
			enemies[i].GetComponent<HealthController>().onDeath += new System.Action(enemyDied);
			tCash+=enemies[i].GetComponent<HealthController>().killCashValue;
			}
		for (int i = 0; i < sams.Length; i++) {
			sams[i].GetComponent<HealthController>().onDeath += new System.Action(enemyDied);
			tCash+=sams[i].GetComponent<HealthController>().killCashValue;
			}
		for (int i = 0; i < AirAttack.Length; i++) {
			AirAttack[i].GetComponent<HealthController>().onDeath += new System.Action(enemyDied);
			tCash+=AirAttack[i].GetComponent<HealthController>().killCashValue;
			}

		for (int i = 0; i < LandTurret.Length; i++) {
			LandTurret[i].GetComponent<HealthController>().onDeath += new System.Action(enemyDied);
			tCash+=LandTurret[i].GetComponent<HealthController>().killCashValue;
		}
		print("TOTAL XP: "+(int)(tCash*.1f));

		
		// Shows eliminated against total, which is 0 of N at start.
		hudscript.UpdateEnemyCountAndBar(totalEnemies - enemyCount, totalEnemies);
			
		GAManager.LogDesignEvent("Mission"+Constants.Selected_Level+":Start");
		
		
	}
	
	/// <summary>
	/// E.g. a total of 8 with 3 left gives 5 eliminated, and RemainingEnemies works back to 3.
	/// </summary>
	public int EnemiesEliminated{
		get{ return (totalEnemies - enemyCount); }
	}

	public int EnemiesCount{
		get { return totalEnemies; }
	}

	public int RemainingEnemies(){
		return EnemiesCount-EnemiesEliminated;
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	private void playerDied()
	{
		GAManager.LogDesignEvent("Mission"+Constants.Selected_Level+":Fail");
		
		hudscript.gameOver();
	}
	
	/// <summary>
	/// The ShipDestroyed event carries the running kill number; e.g. with a total of 8, a count
	/// dropping to 7 logs ShipDestroyed1. On the last kill, Success is logged before it.
	/// </summary>
	private void enemyDied()
	{
		enemyCount--;
		
		hudscript.UpdateEnemyCountAndBar(totalEnemies - enemyCount, totalEnemies);

		if(enemyCount <= 0)
		{
			GAManager.LogDesignEvent("Mission"+Constants.Selected_Level+":Success");
			
			hudscript.lvlComplete();
		}
		GAManager.LogDesignEvent("Mission"+Constants.Selected_Level+":ShipDestroyed"+(totalEnemies - enemyCount));
	}
	
}
