using UnityEngine;

/// <summary>
/// A rocket. It flies as its launcher set it going (RocketController, GunController give it its
/// velocity, thrust and damage); on its first hit it explodes and hands its damage to what it hit.
/// The guided rockets derive from it and bring their own Start, hit and steering.
/// </summary>
public class RocketScript : MonoBehaviour {

	public float damage = 10f;
	public GameObject explosionParticle;
	// A plain rocket that hits nothing is gone after timeOut seconds.
	public float timeOut = 5f;

	void Start () {
		Destroy(gameObject, timeOut);
	}

	void OnCollisionEnter (Collision target) {
		ContactPoint contact = target.contacts[0];
		Instantiate(explosionParticle, contact.point, Quaternion.FromToRotation(Vector3.up, contact.normal));

		KillObject();

		if (target.gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
		{
			GameObject.FindGameObjectWithTag("cameraholder").GetComponent<CameraEffects>().hitShakeCamera();
		}
		// HealthController and HealthControllerHeli both take hits through getHitWithDamage.
		target.gameObject.SendMessage("getHitWithDamage", damage, SendMessageOptions.DontRequireReceiver);
	}

	public void KillObject () {
		Destroy(gameObject);
	}
}
