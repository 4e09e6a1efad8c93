/*
 * Plants rings of pooled mines around the player and tracks which ring slots are filled. mineInit
 * reads the mines level to choose 1, 3 or 5 rings of 15 slots, and Start sizes the pool for all of
 * them. deployMines fills only empty slots, so a repeat call tops up the rings instead of doubling
 * them. Each mine's recycle event clears its slot through onMineDestroyed. resetPower recycles the
 * active mines and rebuilds the state.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerMineScript : MonoBehaviour
{
	private const int TOTAL_MINES 			= 15;
	private const float MINE_DEFAULT_RADIUS = 10f;
	private const float MINE_POS_STEP		= 3.0f; 
	private const float BASE_MINE_DAMAGE	= 12;
	private const float MINE_DAMAGE_STEP	= 6.0f;
	
	public MineItemScript minePrefab;
	public GameObject player;
	
	private int minePowerLevel;
	
	private float mineRadius	= MINE_DEFAULT_RADIUS;
	
	private int rows;
	private bool[,] minesStatus;
	
	private float angleStep;
	
	private float mpX;
	private float mpZ;

	private List<MineItemScript> plantedMinesList;
	
	void OnEnable(){
		MineItemScript.OnMineRecycled += onMineDestroyed;
	}
	
	void OnDisable(){
		MineItemScript.OnMineRecycled -= onMineDestroyed;
	}
	
	void Start(){
		mineInit();
		ObjectPool.CreatePool<MineItemScript>(minePrefab, rows * TOTAL_MINES);
	}
	
	public void deployMines(){
		float angle = 0.0f;
		
		Vector3 _playerPos = player.transform.position;
		float rad = 0.0f;
		mineRadius = MINE_DEFAULT_RADIUS;
		float damage = BASE_MINE_DAMAGE;
		// Each ring is 3 units wider, deals 6 more base damage and starts half a step further
		// round. With a 24-degree step, ring 0 covers 0 to 336 and ring 1 starts at 372, which is
		// 12 degrees; radii run 10, 13, 16 and damage 12, 18, 24 plus the level.
		for (int rowCount = 0; rowCount < rows; rowCount++){
			for (int cellCount = 0; cellCount < TOTAL_MINES; cellCount++){
				if(!minesStatus[rowCount, cellCount]){
					minesStatus[rowCount, cellCount] = true;
					
					rad = angle * (Mathf.PI / 180);
					mpX = _playerPos.x + mineRadius * Mathf.Cos (rad);
					mpZ = _playerPos.z  + mineRadius * Mathf.Sin (rad);
						
					Vector3 pos = new Vector3(mpX, _playerPos.y, mpZ);
					
					MineItemScript mine = ObjectPool.Spawn<MineItemScript>(minePrefab);
					mine.onSpawn(rowCount, cellCount, damage + minePowerLevel, pos);
					plantedMinesList.Add(mine);
				}
				// The angle advances for filled slots too, so each slot keeps a fixed position
				// across deploys.
				angle += angleStep;
			}
			damage += MINE_DAMAGE_STEP;
			angle += angleStep / 2.0f;
			mineRadius += MINE_POS_STEP;
		}
	}

	public void resetPower(){
		for (int i = 0; i < plantedMinesList.Count; i++) {
			if(plantedMinesList[i].gameObject != null && plantedMinesList[i].gameObject.activeSelf)
			{
				Debug.Log ("simple recycle");
				plantedMinesList[i].onSimpleRecycle();
			}
		}
		mineInit();
	}

	void mineInit()
	{
		plantedMinesList = new List<MineItemScript>();
		minePowerLevel = PreferenceManager.getMinesLevel();
		if(minePowerLevel >= Constants.LV_AIRSTRIKE_3){
			rows = 5;
		} else if(minePowerLevel >= Constants.LV_AIRSTRIKE_2){
			rows = 3;
		} else {
			rows = 1;
		}
		minesStatus = new bool[rows, TOTAL_MINES];
		angleStep	= 360f / TOTAL_MINES;
	}

	private void onMineDestroyed(int row, int col){
		minesStatus[row, col] = false;
	}
}
