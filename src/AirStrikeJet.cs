using UnityEngine;

public class AirStrikeJet : MonoBehaviour {

	GameObject[] Ships;
	GameObject player;
	public GameObject targetShip;
	AirCraftExplosion[] StrikeEffect;
	float speed = 70f;
	float distanceThreshold = 100f;
	float AircraftDamage = 40;

	public float Damage {
		get {
			return AircraftDamage;
		}
		set {
			AircraftDamage = value;
		}
	}

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER);
		AudioSource sfx = GetComponent<AudioSource>();
		Methods.playSound(sfx);
		StrikeEffect = targetShip.GetComponentsInChildren<AirCraftExplosion>();
			transform.LookAt(new Vector3(targetShip.transform.position.x,transform.position.y,targetShip.transform.position.z));
	}
	
	// Update is called once per frame
	void Update () {
		// If the target is destroyed, the jet stops moving, and disableAircraft is still scheduled.
		if (targetShip)
		{
			transform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
			float Distance = Vector3.Distance(transform.position,targetShip.transform.position);

			// Within 100 units this runs every frame, and the explosion guard limits damage. Total
			// damage is Damage times the number of explosion children, e.g. 3 × 40 = 120.
			if(Distance<=distanceThreshold)
			{
				foreach(AirCraftExplosion explosion in StrikeEffect)
				{
				explosion.activateExplosion(targetShip.GetComponent<HealthController>(),Damage);	
				// The first scheduled call destroys the jet about 10 s after it first comes in
				// range.
				Invoke("disableAircraft",10);
				}
			}
		}
		else
		{
			// Update stops here, so the removal is scheduled once, not every frame.
			enabled = false;
			Invoke("disableAircraft",10);
		}
	}

	public void disableAircraft()
	{ 
		Destroy(this.gameObject);
	}
}
