/*
 * Adds up the cash and gold rewards of every enemy, SAM, air-attack and LandTurret object present
 * when the scene starts. XP is then derived from the cash total.
 */
using UnityEngine;

public class CalculateLevelXP : MonoBehaviour {

	public float TotalXP;
	public int tCash;
	public int tGold;
	// Use this for initialization
	void Start () {
		// The tags are searched only once here, so objects spawned after Start are not counted.
		GameObject[] targets = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
		GameObject[] samtargets = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_SAM);
		GameObject[] planetargets = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_AIRATTACK);
		GameObject[] landtargets = GameObject.FindGameObjectsWithTag("LandTurret");
		for(int i = 0; i < targets.Length; i++)
		{
			tCash += targets[i].GetComponent<HealthController>().killCashValue;
			tGold += targets[i].GetComponent<HealthController>().killGoldValue;
		}

		for(int i = 0; i < samtargets.Length; i++)
		{
			tCash += samtargets[i].GetComponent<HealthController>().killCashValue;
			tGold += samtargets[i].GetComponent<HealthController>().killGoldValue;
		}

		for(int i = 0; i < planetargets.Length; i++)
		{
			tCash += planetargets[i].GetComponent<HealthController>().killCashValue;
			tGold += planetargets[i].GetComponent<HealthController>().killGoldValue;
		}

		for(int i = 0; i < landtargets.Length; i++)
		{
			tCash += landtargets[i].GetComponent<HealthController>().killCashValue;
			tGold += landtargets[i].GetComponent<HealthController>().killGoldValue;
		}
		// XP is a tenth of the cash, so 250 cash gives 25 XP. Gold does not feed into it.
		TotalXP = tCash * 0.1f;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
