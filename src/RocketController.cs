using UnityEngine;

/// <summary>
/// A rocket launcher: fires a copy of rocketConstant from its own transform with its damage, the
/// way GunController fires (a ConstantForce prefab carrying a RocketScript, pushed by relativeForce
/// and started at rocketSpeed).
/// </summary>
public class RocketController : MonoBehaviour {

	public GameObject smoke;
	public ConstantForce rocketConstant;
	public float rocketSpeed = 100f;
	public float damage = 10f;
	// The firer's own body, which its rockets pass through.
	public GameObject ignoreCollision;

	/// <summary>
	/// A level shot along the launcher's heading, as GunController.fire flies its shots level.
	/// </summary>
	public void fire () {
		launch(Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f));
	}

	/// <summary>
	/// An aimed shot along the launcher's whole facing, up or down included, for a target in the air.
	/// </summary>
	public void arialFire () {
		launch(transform.rotation);
	}

	void launch (Quaternion rotation) {
		if (smoke != null)
		{
			GameObject g = Instantiate(smoke, transform.position, transform.rotation) as GameObject;
			g.transform.parent = transform;
		}
		ConstantForce rocket = Instantiate(rocketConstant, transform.position, rotation) as ConstantForce;
		rocket.relativeForce = new Vector3(0, 0, rocketSpeed);
		rocket.rigidbody.velocity = rocket.transform.forward * rocketSpeed;
		rocket.GetComponent<RocketScript>().damage = damage;
		if (ignoreCollision != null)
			Physics.IgnoreCollision(rocket.collider, ignoreCollision.collider);
	}
}
