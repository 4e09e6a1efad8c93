/*
 * Plays a delayed explosion on a hit object and applies damage once per cycle. The damage lands at
 * once, the effect appears after one second, and after four seconds disableExplosion hides it and
 * clears demaged so another hit can register.
 */
using UnityEngine;

public class AirCraftExplosion : MonoBehaviour {
	public GameObject explosionPrefab;
	bool demaged=false;
	// Use this for initialization
	void Start () {
		AudioSource effect =explosionPrefab.GetComponent<AudioSource> () ;
		// Muted unless sound is enabled in preferences.
		effect.volume =0;

		if (PreferenceManager.getSoundStatus())
		{
			effect.volume =1.0f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void activateExplosion(HealthController hcEnemy, float damage)
	{
		if (!explosionPrefab.activeInHierarchy && !demaged) {
			demaged = true;
		Invoke("enableExplosion",1.0f);
		hcEnemy.getHitWithDamage(damage);	
		Invoke("disableExplosion",4.0f);
		}
	}

	public void enableExplosion()
	{
		explosionPrefab.SetActive (true);	
	}
	
	public void disableExplosion ()
	{
		demaged = false;
		explosionPrefab.SetActive (false);	
	}
}
