/*
 * Homing rocket that, on start, locks onto the nearest object tagged as a courier or as the
 * player, then steers toward it every physics step. chooseTarget sets the target field, and
 * FixedUpdate reads it. While target is null, FixedUpdate gives no velocity or steering. Collision
 * handling matches GuidedRocketScript: an explosion at the first contact, a call to KillObject,
 * then damage by tag. Unlike that rocket, it starts no self-destruct timer of its own.
 */
using UnityEngine;
using System.Collections;

public class GuidedRocketScriptEnemy : RocketScript {

	
    public Rigidbody homingMissile;
    public float missileVelocity = 100f;
    public float fuseDelay;
    public float turn = 20f;
    public GameObject missileMod;
    public ParticleSystem SmokePrefab;
    private AudioClip missileClip;
    /// <summary>
    /// Set only by chooseTarget; it stays null when no courier or player exists.
    /// </summary>
    private Transform target;

	

	// Use this for initialization
	void Start () {

        chooseTarget();
	
	}

    /// <summary>
    /// Public, so it can be called again to retarget. Each call rebuilds the candidates from the
    /// scene and keeps the one with the smallest squared distance, with no range or visibility
    /// limit.
    /// </summary>
    public void chooseTarget()
    {
        var nearestSqrDistance = float.PositiveInfinity;
        // find courriers trucks
        var courriers = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_COURRIER);
        var _players = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_PLAYER);
        
        // Couriers are added first, and the strict less-than below keeps the earlier candidate on
        // a tie. So with a courier and a player both at squared distance 400, the courier is
        // chosen.
        System.Collections.ArrayList _list = new System.Collections.ArrayList(courriers.Length + _players.Length);
        foreach( GameObject go in courriers) {
            _list.Add(go);
        }
        foreach(GameObject go in _players) {
            _list.Add(go);
        }
        
        foreach (GameObject go in _list)
        {
            float distanceSquared = (go.transform.position - transform.position).sqrMagnitude;
            if (distanceSquared < nearestSqrDistance)
            {
                nearestSqrDistance = distanceSquared;
                target = go.transform;
            }
        }


        
    }

    void OnCollisionEnter(Collision target)
    {
        ContactPoint contact = target.contacts[0];
		Quaternion explotionRotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		Instantiate(explosionParticle, contact.point, explotionRotation);

        KillObject();
        
        if (target.gameObject.CompareTag("PlayerTank"))
        {
            GameObject.FindGameObjectWithTag("cameraholder").GetComponent<CameraEffects>().hitShakeCamera();
            target.gameObject.GetComponent<HealthController>().getHitWithDamage(this.damage);
        }

        else if (target.gameObject.CompareTag(Constants.TANK3D_TAG_COURRIER))
        {
            target.gameObject.GetComponent<HealthController>().getHitWithDamage(this.damage);
        }

        else if (target.gameObject.CompareTag("EnemyTank"))
        {
            target.gameObject.GetComponent<HealthController>().getHitWithDamage(this.damage);
            if (target.gameObject.GetComponentInChildren<AIController>().canTriggerOnHit)
            {
                Vector3 goalPosition = GameObject.FindGameObjectWithTag("PlayerTank").transform.position;
                target.gameObject.GetComponent<NavMeshAgent>().SetDestination(goalPosition);
            }
        }

        else if (target.gameObject.CompareTag("Submarine"))
        {
            target.gameObject.GetComponent<HealthController>().getHitWithDamage(this.damage);
            if (target.gameObject.GetComponentInChildren<AIController>().canTriggerOnHit)
            {
                Vector3 goalPosition = GameObject.FindGameObjectWithTag("PlayerTank").transform.position;
                target.gameObject.GetComponent<NavMeshAgent>().SetDestination(goalPosition);
            }
        }

        else if (target.gameObject.CompareTag(Constants.TANK3D_TAG_AIRATTACK))
        {
            target.gameObject.GetComponent<HealthController>().getHitWithDamage(this.damage);
            // AIController is read without a presence check here, so air attackers hit by this
            // rocket need one in their hierarchy.
            if (target.gameObject.GetComponentInChildren<AIController>().canTriggerOnHit)
            {
                Vector3 goalPosition = GameObject.FindGameObjectWithTag("PlayerTank").transform.position;
                target.gameObject.GetComponent<NavMeshAgent>().SetDestination(goalPosition);
            }
        }
    }

    void FixedUpdate()
    {
        if (target == null || homingMissile == null) {
            return;
        }
		homingMissile.velocity = transform.forward * missileVelocity;
		
		Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
		// Turns at most turn degrees per physics step toward the target's current position, so a
		// moving target is followed continuously.
		homingMissile.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, turn));
    }
}
