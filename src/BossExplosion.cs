using UnityEngine;
using System.Collections;

/// <summary>
/// One part of a boss: Explode sets off a chain of blasts around it, then the burnt-out part is
/// turned off. HealthControllerHeli explodes the boss's parts one second apart.
/// </summary>
public class BossExplosion : MonoBehaviour {

	public GameObject explosionParticle;
	public int blasts = 3;
	public float interval = 0.2f;
	public float spread = 3f;

	public void Explode () {
		StartCoroutine(Blasts());
	}

	IEnumerator Blasts () {
		for (int i = 0; i < blasts; i++)
		{
			Instantiate(explosionParticle, transform.position + Random.insideUnitSphere * spread, transform.rotation);
			yield return new WaitForSeconds(interval);
		}
		gameObject.SetActive(false);
	}
}
