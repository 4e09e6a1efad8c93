/*
 * Places a pooled mine at a grid slot and later removes it, raising a static event with that
 * slot's row and column so a listener can free the slot. Call onSpawn before either recycle
 * method. onRecycle hides the mine and keeps particles emitting for 1.5 seconds before it is
 * removed, while onSimpleRecycle removes it with no delay.
 */
using UnityEngine;
using System;
using System.Collections;

public class MineItemScript : MonoBehaviour {
	
	public static event Action<int, int> OnMineRecycled;
	
	public ParticleEmitter	particles;
		
	private int row;
	private int col;
	private float damage;

	private float recycleWait;
	
	public void onSpawn(int pRow, int pCol, float pDamage, Vector3 pos){
		transform.position=pos;
		row = pRow;
		col = pCol;
		damage = pDamage;
		name="Mine";
		renderer.enabled = true;
		collider.enabled = true;
	}
	
	
	public void onRecycle(){
		renderer.enabled = false;
		collider.enabled = false;
		particles.emit = true;
		recycleWait = 1.5f;
		StartCoroutine("disableItem");
	}

	public void onSimpleRecycle(){
		recycleWait = 0;
		StartCoroutine("disableItem");

	}
	
	/// <summary>
	/// Both recycle paths share this coroutine and read recycleWait, which each sets just before
	/// starting it.
	/// </summary>
	IEnumerator disableItem(){
		yield return new WaitForSeconds(recycleWait);
		if(OnMineRecycled != null){
			OnMineRecycled(row, col);
		}
		particles.emit = false;
		this.Recycle();
	}
	
	public float Damage{
		get { return damage; }
		set { damage = value; }
	}
	
}
