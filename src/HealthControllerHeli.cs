/*
 * Tracks a unit's health and runs its hit and death handling. getHitWithDamage lowers health,
 * rescales the health bar and branches on tag. Enemies may summon helpers and, at zero health,
 * explode and schedule DelayedDestroy. The player does the same. Buildings tagged neither enemy
 * nor player deal splash damage and sink. DelayedDestroy pays cash and coin for non-players, fires
 * onDeath once, runs a per-type teardown and launches gun and turret loose. Every accepted hit
 * also sends a hit or death hook to sibling components.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HealthControllerHeli : MonoBehaviour {
    /// <summary>
    /// AnimateExplosion explodes the bossExplosion entries one per second. Each bossGuns entry
    /// takes 5000 damage when an enemy named AirCarrier dies. ObjectsToDisable are switched off
    /// only for units that have a ShipController.
    /// </summary>
    public GameObject[] bossExplosion, bossGuns, ObjectsToDisable;
    // soldier object
	public GameObject Soldier;
    // set xp of enemy if player kills him
    public int XP = 0;
    //enemy type
    public EnemyType enemyType;

    /// <summary>
    /// Incremented on each hit that arrives while health is above zero, including hits cancelled by
    /// noHit.
    /// </summary>
    private int hits = 0;
    public int DestructionScore = 10; 
    public int BuildingDestructionScore = 10; 
   
    public enum EnemyType
    {
        TANK, SOLDIER, JEEP, LAND_TURRET, SHIP, TOWER, HELICOPTER, BUILDING
    };

    /// <summary>
    /// Used only in the BUILDING death branch, where every non-player HealthController inside this
    /// radius takes splashBombDamage.
    /// </summary>
    public float splashBombRadius = 15;
    public float splashBombDamage = 10;

    // decides damage for the enemy
    public float damage = 10;
    // the health it initially contains
    public float health = 100;
    /// <summary>
    /// When true, each hit subtracts the damage and then adds it back, so health stays the same.
    /// The hit still counts and still sends the hit hook.
    /// </summary>
    public bool noHit = false;
    //callback in run engine when its died
    public Action<HealthControllerHeli> onDeath = delegate
    {
    };
    private Camera MainCameraObject;
    // how much will player wins by killing it
    public int killCashValue = 700;
    // sound to play when dies
    public AudioClip ac;
    // the HP transformer that decides what part of health to show on HP bar
    public Transform healthBar;
    //explode when the enemy dies (main body blast in general)
    public GameObject explosionParticle;
    // total max health at the start point
    float totalHealth;


    // used to dismiss some enemies after some time instead of rewarding more computation to the device
	public bool Dismiss = false;  
    //time to reclaim some of the object
    private float TimeToReclaim = 5;
    //gold to add for the player when it kills this
	public int killGoldValue = 0;
	
    /// <summary>
    /// During DelayedDestroy, every material of each listed renderer is recoloured to deadColor.
    /// </summary>
    public Renderer[] toBlackenOnDeath;
    public Color deadColor;
	// part of the object that might fly off post-destruction for cool aesthetics
    public GameObject gun, turret;
    //gun force vector and others
    public Vector3 forceVectorGun, forceVectorTurret;

    /// <summary>
    /// Player-tagged objects are reset to 100 health before totalHealth is captured. totalHealth is
    /// the denominator for the health bar: an enemy starting at 250 that takes 50 damage shows a
    /// bar at 0.8.
    /// </summary>
    void Start()
	{
        MainCameraObject = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();
        if (this.gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
		{
			// max health for any player may have on any mission
			health = 100;
		}
		totalHealth = health;
	}

	void Update() 
	{
        if (this.gameObject.CompareTag(Constants.TANK3D_TAG_ENEMY))
        {

            Vector3 viewPos = MainCameraObject.WorldToScreenPoint(this.gameObject.transform.position);

        }

	}

    /// <summary>
    /// Returns the starting health captured in Start.
    /// </summary>
    public float TotalHealth{
		get{
			return totalHealth;
		}
	}
	
    public void enableHPSlider(bool val)
    {
      
    }

	
	// decreases health of this one by the damage it got hit with.
	public void getHitWithDamage(float damage)
    {
        // A dead unit ignores later hits completely: nothing is counted, the bar stays as it is
        // and no hook is sent. So the death branches below run only on the killing hit.
        if (health <= 0)
        {
            return;
        }

        ++hits;

        health -= damage;
        if(noHit)
        {
            health += damage;
        }
        if (healthBar != null)
        {
            Vector3 tempHPSize = healthBar.localScale;
            // The bar's x scale is the remaining fraction of health. For example, 50 of 100 left
            // and a 20-damage hit gives x = 0.3.
            tempHPSize.x = health/totalHealth;
				healthBar.localScale =tempHPSize;
        }

		// if this is the enemy or building or some other unit that can have max health at the spawn of object
		if(this.gameObject.CompareTag(Constants.TANK3D_TAG_ENEMY))
        {
            if (health <= 0)
            {
                // Enemies must have an AIController among their children here. A dying enemy that
                // can call for help summons allies before it explodes.
                if (GetComponentInChildren<AIController>().canCallForHelp) 
                {
                    Debug.Log("calling for help");
                    callHelpingNPC();
                }

                // instantiate the explosion particles
                Instantiate(explosionParticle, transform.position, transform.rotation);

                // An enemy named AirCarrier also takes down each boss gun and starts the staggered
                // boss explosions. It still uses the same 0.2 s destroy delay.
                if(gameObject.name.Equals("AirCarrier"))
                {
                    foreach(GameObject t in bossGuns)
                    {
                        t.GetComponent<HealthController>().getHitWithDamage(5000);
                    }
                    StartCoroutine(AnimateExplosion());

                }

                Invoke("DelayedDestroy", 0.2f);//this delay is for the explosive to play;

                if (this.enemyType == EnemyType.SOLDIER)
                {
                    // SOLDIER enemies need Soldier assigned with a SoldierAnimScript.
                    Soldier.GetComponent<SoldierAnimScript> ().setAnimState (10);
                }
            }
            else if(health <= GetComponentInChildren<AIController>().minHealthForHelp && GetComponentInChildren<AIController>().canCallForHelp)
            {
                // The enemy is still alive but at or below the AI's minHealthForHelp. Helpers are
                // summoned again on every such hit, not only the first.
                Debug.Log("calling for help");
                callHelpingNPC();
            }
        }

        else if(this.gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
        {
			// if health goes to 0
			if (health <= 0)
			{
				// instantiate the explosion particles
				Instantiate(explosionParticle, transform.position, transform.rotation);

                // A player named AirCarrier waits 10 s so the one-per-second boss explosions have
                // time to play. Any other player waits 0.2 s.
                if (gameObject.name.Equals("AirCarrier"))
                {
                    StartCoroutine(AnimateExplosion());
                    Invoke("DelayedDestroy", 10.0f);//this delay is for the explosive to play;
                }
                else
                {
                    Invoke("DelayedDestroy", 0.2f);//this delay is for the explosive to play;
                }
			}
        }
		else if(enemyType == EnemyType.BUILDING)
		{
			// This branch is reached only for BUILDING units tagged neither enemy nor player.
			if(health <= 0)
			{
				Instantiate(explosionParticle, transform.position, transform.rotation);
				
				Collider[] hitObjects = Physics.OverlapSphere(
					transform.position, splashBombRadius);
				//other hit colliders.
				foreach(Collider other in hitObjects)
				{
					if(other.CompareTag(Constants.TANK3D_TAG_PLAYER) ) 
					{
						continue;
					}
					
					HealthController HP = other.GetComponent<HealthController>();
					if (HP != null) 
					{
						print("Damaging"+other.name);
						HP.getHitWithDamage(splashBombDamage);
					}
				}

				Invoke("DelayedDestroy", 0.2f);//this delay is for the explosive to play;
				
				// Both tween targets come from the position before the instant 0.2-unit drop
				// below. The building therefore ends 2 units lower, tipped by up to 2 degrees on x
				// and z.
				LeanTween.move  (gameObject, transform.position + new Vector3 (0,-2,0), 0.25f);
                LeanTween.rotate(gameObject, transform.rotation.eulerAngles + new Vector3(UnityEngine.Random.Range(0f, 2f), 0, UnityEngine.Random.Range(0f, 2f)), 0.25f);
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.2f, gameObject.transform.position.z);
			}
		}

        if(health <= 0)
        {
            // SendMessage reaches every component on this object. DontRequireReceiver makes a
            // handler optional.
            SendMessage("HealthControllerDeathHook", SendMessageOptions.DontRequireReceiver);
        }
        else 
        {
            SendMessage("HealthControllerHitHook", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Sends each air-attack, enemy or SAM object to the player's current position through its
    /// NavMeshAgent. An object goes only if its AIController can go for help and its batch matches
    /// the wanted batch. The wanted batch is this unit's batchId, or batchIdForHelp when
    /// helperIsDifferentBatch is set: batchId 2 with batchIdForHelp 5 calls only batch-5 helpers.
    /// This unit is in the enemy list too. The destination is a snapshot, not a chase.
    /// </summary>
    private void callHelpingNPC()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_AIRATTACK);

        foreach (GameObject obj in objs)
        {
            int batchId = this.GetComponentInChildren<AIController>().batchId;

            if (this.GetComponentInChildren<AIController>().helperIsDifferentBatch)
            {
                batchId = this.GetComponentInChildren<AIController>().batchIdForHelp;
            }

            if (obj.GetComponentInChildren<AIController>().canGoForHelp && obj.GetComponentInChildren<AIController>().batchId == batchId)
            {
                Debug.Log(obj.name);
                Vector3 playerPos = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).transform.position;
                obj.GetComponent<NavMeshAgent>().SetDestination(playerPos);
            }
        }

        objs = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
        foreach (GameObject obj in objs)
        {
            int batchId = this.GetComponentInChildren<AIController>().batchId;

            if (this.GetComponentInChildren<AIController>().helperIsDifferentBatch)
            {
                batchId = this.GetComponentInChildren<AIController>().batchIdForHelp;
            }

            if (obj.GetComponentInChildren<AIController>().canGoForHelp && obj.GetComponentInChildren<AIController>().batchId == batchId)
            {
                Debug.Log(obj.name);
                Vector3 playerPos = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).transform.position;
                obj.GetComponent<NavMeshAgent>().SetDestination(playerPos);
            }
        }

        objs = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_SAM);
        foreach (GameObject obj in objs)
        {
            int batchId = this.GetComponentInChildren<AIController>().batchId;

            if (this.GetComponentInChildren<AIController>().helperIsDifferentBatch)
            {
                batchId = this.GetComponentInChildren<AIController>().batchIdForHelp;
            }

            if (obj.GetComponentInChildren<AIController>().canGoForHelp && obj.GetComponentInChildren<AIController>().batchId == batchId)
            {
                Debug.Log(obj.name);
                Vector3 playerPos = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).transform.position;
                obj.GetComponent<NavMeshAgent>().SetDestination(playerPos);
            }
        }
    }

    /// <summary>
    /// Calls Explode on each bossExplosion entry in array order, one second apart. Each entry needs
    /// a BossExplosion component.
    /// </summary>
    IEnumerator AnimateExplosion()
    {
        foreach (GameObject explosion in bossExplosion)
        {
            explosion.GetComponent<BossExplosion>().Explode();
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator showExplosion()
    {
        yield return new WaitForSeconds(2);
    }

	/// <summary>
	/// Non-players add killCashValue and killGoldValue to the shared Constants totals. The player
	/// is made kinematic, its NewHelicopterController is disabled, and it is tweened to tilt and
	/// sink. onDeath then fires and the method returns, skipping the enemy teardown below.
	/// </summary>
	void DelayedDestroy()
    {
        if (!CompareTag(Constants.TANK3D_TAG_PLAYER))
        {
            Constants.currentCash += killCashValue;
            Constants.currentCoin += killGoldValue;
        }
        else
        {
            rigidbody.isKinematic = true;
            GetComponent<NewHelicopterController>().enabled = false;

            LeanTween.rotateLocal(gameObject, new Vector3(-19.60388f, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z), 4.5f);
            LeanTween.moveLocalY(gameObject, -2.0226f, 4.9f).setEase(LeanTweenType.easeInQuart);
            onDeath.Invoke(this);
            // onDeath is swapped for an empty delegate after it runs, so its listeners are called
            // only once.
            onDeath = delegate
            {
            };
            return;
        }

        onDeath.Invoke(this);
        onDeath = delegate
        {
        };

		// TANK and JEEP set this flag so their jumpAndFall motion keeps a free rigidbody. The
		// FreezeAll constraint below skips them.
		bool jumpProcessed = false;
        // Most types remove the child named AIController and the NavMeshAgent. BUILDING has no
        // case and goes straight to the shared teardown.
        switch(enemyType)
        {
            case EnemyType.TANK:
                Destroy(transform.FindChild("AIController").gameObject);
                Destroy(GetComponent<NavMeshAgent>());

                StartCoroutine("showExplosion");

				Debug.Log("TANK Jump");
                gameObject.GetComponent<jumpAndFall>().jump();
				jumpProcessed = true;

				// A dismissed tank is deactivated 5 seconds later instead of staying active.
				if(Dismiss) Invoke("DeactivateTankObject", 5);
                break;

            case EnemyType.HELICOPTER:
                // Spins 2080 degrees around y over 4 s and drops to y = -10 over 3 s. The object
                // is destroyed at 2.3 s, before either tween finishes.
                LeanTween.rotateY(gameObject, 2080, 4);
                LeanTween.moveY(gameObject, -10, 3);
                StartCoroutine("showExplosion");
                Destroy(this.gameObject, 2.30f);
                break;

            case EnemyType.JEEP:
                Destroy(transform.FindChild("AIController").gameObject);
                Destroy(GetComponent<NavMeshAgent>());

				Debug.Log("Jeep Jump");
				gameObject.GetComponent<jumpAndFall>().jump();
				jumpProcessed = true;

                StartCoroutine("showExplosion");

                break;

            case EnemyType.LAND_TURRET:
                StartCoroutine("showExplosion");
                // An AirCarrier keeps its AIController child. Every LAND_TURRET needs a
                // ShipController, whose turrets are disabled along with it.
                if(!gameObject.name.Equals("AirCarrier"))
                {
                    Destroy(transform.FindChild("AIController").gameObject);
                }

                foreach (TurretController tc in gameObject.GetComponent<ShipController>().shipTurrets) 
                {
                    tc.enabled = false;
                }                
                gameObject.GetComponent<ShipController>().enabled = false;
                Destroy(GetComponent<NavMeshAgent>());
                break;

			case EnemyType.SHIP:
                Destroy(transform.FindChild("AIController").gameObject);
                Destroy(GetComponent<NavMeshAgent>());
                // Tilts -25 degrees about local x over 4.5 s and eases down to local y = -3.4 over
                // 4.9 s. The collider is disabled at once.
                LeanTween.rotateLocal(gameObject, gameObject.transform.localRotation.eulerAngles  + new Vector3(-25, 0, 0), 4.5f);
                LeanTween.moveLocalY(gameObject, -3.4f, 4.9f).setEase(LeanTweenType.easeInQuart);
				this.collider.enabled = false;
                break;
            case EnemyType.SOLDIER:
                Destroy(transform.FindChild("AIController").gameObject);
                Destroy(GetComponent<NavMeshAgent>());
				// SOLDIER units need a ShipController on this object and a LookAtScript in a
				// child.
				gameObject.GetComponent<ShipController>().enabled = false;
				gameObject.GetComponentInChildren<LookAtScript>().enabled = false;

                break;

            case EnemyType.TOWER:
                Destroy(transform.FindChild("AIController").gameObject);
                Destroy(GetComponent<NavMeshAgent>());
                StartCoroutine("showExplosion");

                break;
        }

        Debug.Log("^^^^Killed enemy with XP^^^^:" + XP);

        Debug.LogError("H");
        for(int i = 0; i < toBlackenOnDeath.Length; i++)
            for(int j = 0; j < toBlackenOnDeath[i].materials.Length; j++)
                toBlackenOnDeath[i].materials[j].color = deadColor;
			

		// With the tag cleared, tag searches such as the ones in callHelpingNPC no longer find the
		// wreck, and tag checks no longer treat it as an enemy. Only BoxColliders are disabled;
		// other collider types stay active.
		this.tag = string.Empty;
        foreach(BoxCollider c in gameObject.GetComponents<BoxCollider>())
		  c.enabled = false;

        // Only units with a ShipController are frozen (unless they jumped) and lose their child
        // particle systems, rockets and ObjectsToDisable.
        ShipController sc = GetComponent<ShipController>();
        if (sc != null)
        {
			if(!jumpProcessed)
            	rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in particles)
            {
                ps.gameObject.SetActive(false);
            }

            RocketController[] rockets = GetComponentsInChildren<RocketController>();
            foreach (RocketController rocket in rockets)
            {
                rocket.gameObject.SetActive(false);
            }
            foreach (GameObject go in ObjectsToDisable)
            {
                go.SetActive(false);
            }
        }
        // The integer Random.Range excludes its maximum, so each horizontal impulse axis is picked
        // from -10 to 9 while the configured y is kept. For example, y = 15 can give (3, 15, -7).
        // The Rigidbody check launches each part only once, and the new BoxCollider ignores the
        // body's collider.
        int xMin = -10;
        int xMax = 10;
        int zMin = -10;
        int zMax = 10;
        if(gun != null && gun.GetComponent<Rigidbody>() == null)
        {
            gun.AddComponent<Rigidbody>();
            Physics.IgnoreCollision(gun.AddComponent<BoxCollider>(), transform.collider);
            forceVectorGun.Set(UnityEngine.Random.Range(xMin, xMax), forceVectorGun.y, UnityEngine.Random.Range(zMin, zMax));
            gun.rigidbody.AddForce(forceVectorGun, ForceMode.Impulse);
        }
        if(turret != null && turret.GetComponent<Rigidbody>() == null)
        {
            turret.AddComponent<Rigidbody>();
            Physics.IgnoreCollision(turret.AddComponent<BoxCollider>(), transform.collider);
            forceVectorTurret.Set(UnityEngine.Random.Range(xMin, xMax), forceVectorTurret.y, UnityEngine.Random.Range(zMin, zMax));
            turret.rigidbody.AddForce(forceVectorTurret, ForceMode.Impulse);
        }
	}

	/// <summary>
	/// Called 5 s after death for tanks with Dismiss set.
	/// </summary>
	private void DeactivateTankObject()
	{
		this.gameObject.SetActive(false);
    }

    IEnumerator DestroyAfterTime()
    {
        yield return new WaitForSeconds(TimeToReclaim);
        Destroy(this.gameObject);
    }
}
