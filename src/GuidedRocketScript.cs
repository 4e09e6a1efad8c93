/*
 * Homing rocket that, when spawned, picks one lock target from visible objects tagged as air
 * attackers, then from those tagged as enemies and SAMs, steers toward it every physics step, and
 * destroys itself after five seconds. Start fills the target field once, and FixedUpdate reads it
 * on each step. While target is null, this script gives the rocket no velocity and no steering. A
 * collision spawns an explosion at the first contact and calls KillObject. It then applies damage
 * through the hit object's HealthController, chosen by tag, and can send AI-driven targets toward
 * the player tank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GuidedRocketScript : RocketScript {

    public Rigidbody homingMissile;
    public float missileVelocity = 100f;
    public float fuseDelay;
    public float turn = 20f;
    public GameObject missileMod;
    public ParticleSystem SmokePrefab;
    private AudioClip missileClip;
    /// <summary>
    /// Added to the collider bounds' size before the frustum test. The negative defaults shrink
    /// each axis by 3 units, 1.5 per side, so a 10-unit-wide hull is tested as 7 wide and must sit
    /// further inside the view to count as visible.
    /// </summary>
    public float BoundsExpansionX = -3f;
    public float BoundsExpansionY = -3f;
    public float BoundsExpansionZ = -3f;
    private Transform target;

    GameObject[] Helicopters;
    GameObject[] Ships; 
    GameObject[] Submarines;
    /// <summary>
    /// Main camera frustum planes, captured once in Start; they do not follow later camera
    /// movement.
    /// </summary>
    Plane[] planes;
    ArrayList HelicoptersList;
    ArrayList ShipsList;
    ArrayList SubmarinesList;
    bool helicopterFound = false;
    bool ShipFound = false;

    /// <summary>
    /// Needs a collider on go, and Start must fill planes before this is called. It returns true
    /// when the shrunk bounds intersect or lie inside the stored frustum.
    /// </summary>
    private bool IsVisible(GameObject go)
    {
        Bounds b = go.collider.bounds;
	    b.Expand(new Vector3(BoundsExpansionX, BoundsExpansionY, BoundsExpansionZ));
	    return GeometryUtility.TestPlanesAABB(planes,b);
    }

    private void Start()
    {
        if (Constants.IsBossLevel)
        {
            missileVelocity = 100;
            turn = 10f;
        }
	    
	    // Squared lock range, compared with sqrMagnitude so no square root is taken per candidate.
	    // 27950 corresponds to a range of about 167 units, and the zero minimum only rules out a
	    // candidate at exactly the rocket's position.
	    var MaxTargetLockRadiusSquared = 27950f;
	    var MinTargetLockRadiusSquared = 0f;
        var dist = 0.0f;
	    
        // The frustum must be computed here, before any IsVisible call below.
        planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        Helicopters = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_AIRATTACK);
        Ships = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
        Submarines = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_SAM);

        HelicoptersList = new ArrayList();
        ShipsList = new ArrayList();
        SubmarinesList = new ArrayList();

        HelicoptersList.AddRange(Helicopters);
        ShipsList.AddRange(Ships);
        // Submarine-tagged objects are added to ShipsList, so they are checked in the ship pass
        // together with enemy-tagged objects.
        ShipsList.AddRange(Submarines);

        if (HelicoptersList.Count > 0)
        {
            // Every visible helicopter in range overwrites target, so the last qualifying one in
            // search order wins rather than the nearest.
            foreach (GameObject go in HelicoptersList)
            {
                if (IsVisible(go))
                {
                    dist = (go.transform.position - transform.position).sqrMagnitude;
                    if (dist < MaxTargetLockRadiusSquared && dist > MinTargetLockRadiusSquared)
                    {
                        target = go.transform;
                        helicopterFound = true;
                    }
                }
            }
        }

        // Ships are considered only when no helicopter qualified, which gives air attackers
        // priority.
        if (ShipsList.Count > 0 && !helicopterFound)
        {
            foreach (GameObject go in ShipsList)
            {
                if (IsVisible(go))
                {
                    // The ship TurretAimScript reports as targeted and any other ship go through
                    // the same range and baseOffset test. The last qualifying ship in list order
                    // becomes the target, whichever branch it passes through.
                    if (TurretAimScript.getTargettedShip() != null && TurretAimScript.getTargettedShip().Equals(go)) 
                    {
					    dist = (go.transform.position - transform.position).sqrMagnitude;
					    if (dist < MaxTargetLockRadiusSquared && dist > MinTargetLockRadiusSquared)
					    {
						    // The GetComponent result is used without a null check, so every
						    // in-range candidate must carry a NavMeshAgent. Only agents whose
						    // baseOffset is above -1 are locked.
						    var n = go.GetComponent<NavMeshAgent>();
						    if (n.baseOffset > -1f)
						    {
							    target = go.transform;
						    }
					    }
				    } 
				    else 
				    {
					    dist = (go.transform.position - transform.position).sqrMagnitude;
					    if (dist < MaxTargetLockRadiusSquared && dist > MinTargetLockRadiusSquared)
					    {
						    var n = go.GetComponent<NavMeshAgent>();
						    if (n.baseOffset > -1f)
						    {
							    target = go.transform;
						    }
					    }
				    }
                }
            }
        }

        if (SubmarinesList.Count > 0 && !ShipFound)
        {
            foreach (GameObject go in SubmarinesList)
            {
                if (IsVisible(go))
                {
                    dist = (go.transform.position - transform.position).sqrMagnitude;
                    if (dist < MaxTargetLockRadiusSquared && dist > MinTargetLockRadiusSquared)
                    {
                        var n = go.GetComponent<NavMeshAgent>();
                        if (n.baseOffset > -1f)
                        {
                            target = go.transform;
                        }
                    }
                }
            }
        }


	    // The lifetime starts whether or not a lock was found, and the coroutine destroys the
	    // rocket 5 seconds later.
	    StartCoroutine(DestroyAfterDelay());

    }
    IEnumerator DestroyAfterDelay()
    {
		yield return new WaitForSeconds(5);
	    Destroy(gameObject);
    }

    void OnCollisionEnter(Collision target)
    {
        // The parameter hides the target field, so here target means the collision. The
        // explosion's up axis follows the surface normal at the first contact point.
        ContactPoint contact = target.contacts[0];
		Quaternion explotionRotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		Instantiate(explosionParticle, contact.point, explotionRotation);

        // KillObject runs before the damage branches, which still read the collision data
        // afterwards.
        KillObject();
        
        // Tags are tested in order and only the first match applies. A hit with none of these tags
        // gets the explosion and nothing more.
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
            // AIController is read without a presence check here. When canTriggerOnHit is set, the
            // hit object's agent is sent to the current position of the object tagged PlayerTank,
            // which must exist.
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
            // Air attackers may lack an AIController, so it is looked up first and retargeting is
            // skipped when it is absent.
            bool hasAI = target.gameObject.GetComponentInChildren<AIController>() != null;
            if (hasAI && target.gameObject.GetComponentInChildren<AIController>().canTriggerOnHit)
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
        
		// Velocity is reassigned each physics step along the current nose direction, so speed
		// stays at missileVelocity while the heading changes.
		homingMissile.velocity = transform.forward * missileVelocity;
		
		Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
		// RotateTowards caps the turn at turn degrees per physics step. With the default 20, a
		// 90-degree correction takes 5 steps; with the boss-level 10, it takes 9.
		homingMissile.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, turn));
    }
}
