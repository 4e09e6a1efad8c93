/*
 * Tracks a unit's hit points and reacts to each hit according to the unit's tag. getHitWithDamage
 * lowers health, updates the slider and bar, may ask same-batch units for help, spawns smoke, and
 * at zero health spawns an explosion and invokes DelayedDestroy 0.2 seconds later. DelayedDestroy
 * pays the kill reward, runs onDeath, plays the tag-specific death tweens, clears the tag, breaks
 * off the gun and turret as physics bodies, and starts DestroyAfterTime to remove the object.
 * Update keeps the health slider over enemy-type units on screen.
 */
using UnityEngine;
using System.Collections;

public class HealthController : MonoBehaviour
{
		public GameObject smoke1;
		public GameObject smoke2;
		public GameObject SmokeEffect1;
		public GameObject SmokeEffect2;
		/// <summary>
		/// Number of hits taken; a kill that took more than two hits raises
		/// Constants.EnemiesThatTookMoreThanTwoHits.
		/// </summary>
		int hits = 0;
		Camera MainCameraObject;
		public AudioClip ac;
		public GameObject HealthBarSlider;

		public float damage = 10f;
		public float health = 100f;
		public GameObject explosionParticle;
		/// <summary>
		/// Starting health captured in Start, used as the denominator of every health ratio, so the
		/// ratios assume a positive starting health.
		/// </summary>
		float totalHealth;

		public FillerBar healthBar;

		public int killGoldValue = 0;

		public int killCashValue = 700;
		/// <summary>
		/// Starts as an empty delegate, so DelayedDestroy can call onDeath() without a null check.
		/// </summary>
		public System.Action onDeath = () => { };
		public Renderer[] toBlackenOnDeath;
		public Color deadColor;
		public GameObject gun;
		public GameObject turret;
		public Vector3 forceVectorGun;
		public Vector3 forceVectorTurret;
		/// <summary>
		/// Seconds DestroyAfterTime waits before removing the object.
		/// </summary>
		private float TimeToReclaim = 5f;
		public GameObject[] ObjectsToDisable;

		public float TotalHealth {
			get { return totalHealth; }
		}

		void Start ()
		{
				// Requires an object tagged MainCamera with a Camera on it or in its children.
				// Update depends on it for screen projection.
				MainCameraObject = GameObject.FindGameObjectWithTag ("MainCamera").GetComponentInChildren<Camera> ();
				totalHealth = health;

				if (healthBar != null) {
						healthBar.min = 0f;
						healthBar.max = 1f;
						healthBar.value = 1f;
				}
		}

		void Update ()
		{
				if (gameObject.CompareTag (Constants.TANK3D_TAG_ENEMY) || gameObject.CompareTag (Constants.TANK3D_TAG_SAM) || gameObject.CompareTag (Constants.TANK3D_TAG_AIRATTACK) || gameObject.CompareTag ("LandTurret") || gameObject.CompareTag (Constants.TANK3D_TAG_COURRIER)) {
						// WorldToScreenPoint gives pixel coordinates. The slider is placed 20 px
						// left of the unit and Screen.height / 40 px above it, an integer
						// division: on an 800-pixel screen that is 20 px.
						Vector3 LookAtPosition = MainCameraObject.WorldToScreenPoint (gameObject.transform.position);
						if (HealthBarSlider != null) {
								
								HealthBarSlider.transform.localPosition = new Vector3 (LookAtPosition.x - 20f, LookAtPosition.y + Screen.height / 40, 0f);
						}
				}
		}

		public void enableHPSlider (bool val)
		{
				HealthBarSlider.SetActive (val);
		}
	
		public void getHitWithDamage (float damage)
		{
				// Once health has reached zero further hits are ignored, so the death handling
				// below runs only on the hit that first brings health to zero or below.
				if (health <= 0)
						return;
				hits++;
				health -= damage;
				AIController aiController = this.GetComponentInChildren<AIController> ();
				if (HealthBarSlider != null) {
						// The slider shows the remaining fraction; 70 of 100 health gives 0.7.
						HealthBarSlider.GetComponent<UISlider> ().value = health / totalHealth;
				}
				if (base.gameObject.CompareTag (Constants.TANK3D_TAG_PLAYER)) {
						GameObject.FindObjectOfType<Tank3DSoundManager> ().Play (Tank3DSoundManager.Sound.HitExplosion);
				}

				if (base.gameObject.CompareTag (Constants.TANK3D_TAG_COURRIER)) {
						if (health <= 0) {
								Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
								Invoke ("DelayedDestroy", 0.2f);
								HudScript hud = GameObject.FindObjectOfType<HudScript> ();
								hud.gameOver ();
						} else if (health <= totalHealth * 0.75 && health > totalHealth * 0.5) {
								if (smoke1 == null) {
										smoke1 = (GameObject)Instantiate (SmokeEffect1, gameObject.transform.position, gameObject.transform.rotation);
										smoke1.transform.parent = gameObject.transform;
								}
						}
				}

				if (base.gameObject.CompareTag (Constants.TANK3D_TAG_ENEMY)) {
						if (health <= 0) {
								if (aiController && GetComponentInChildren<AIController> ().canCallForHelp) {
										Debug.Log ("calling for help");
										callHelpingNPC ();
								}
								Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
								Invoke ("DelayedDestroy", 0.2f);
								if (hits > 2) {
										Constants.EnemiesThatTookMoreThanTwoHits++;
								}
						} else if (aiController) {
								if (health <= GetComponentInChildren<AIController> ().minHealthForHelp && GetComponentInChildren<AIController> ().canCallForHelp) {
										Debug.Log ("calling for help");
										callHelpingNPC ();
								}
						} else {
								if (health <= totalHealth * 0.75 && health > totalHealth * 0.5) {
										if (smoke1 == null) {
												smoke1 = (GameObject)Instantiate (SmokeEffect1, gameObject.transform.position, gameObject.transform.rotation);
												smoke1.transform.parent = gameObject.transform;
										}
								} else if (health <= totalHealth * 0.5 && health > 0) {
										if (smoke2 == null) {
												smoke2 = (GameObject)Instantiate (SmokeEffect2, gameObject.transform.position, gameObject.transform.rotation);
												smoke2.transform.parent = gameObject.transform;
										}
										// Each hit in the lower band schedules DisableSmoke1 4
										// seconds later, so the first smoke hides once the second
										// is showing.
										Invoke ("DisableSmoke1", 4);
								}
						}
				}

				// This chain starts a fresh if, so an enemy-tagged unit handled above also passes
				// through these tag tests, which match none of its tags.
				if (base.gameObject.CompareTag (Constants.TANK3D_TAG_AIRATTACK)) {
						if (health <= 0) {
								if (aiController && GetComponentInChildren<AIController> ().canCallForHelp) {
										Debug.Log ("calling for help");
										callHelpingNPC ();
								}
								Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
								Invoke ("DelayedDestroy", 0.2f);
								if (hits > 2)
										Constants.EnemiesThatTookMoreThanTwoHits++;
								
						} else if (aiController && health <= GetComponentInChildren<AIController> ().minHealthForHelp && GetComponentInChildren<AIController> ().canCallForHelp) {
								Debug.Log ("calling for help");
								callHelpingNPC ();
						}
				} else if (base.gameObject.CompareTag (Constants.TANK3D_TAG_PLAYER)) {// this is player
						// Set once the player falls under 30%, for example 25 of 100. It is never
						// cleared here.
						if (health / totalHealth < 0.3f) {
								Constants.PlayerWasHeavilyDamaged = true;
						}				
						if (health <= 0) {
								Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
								// Turning off the collider at once stops further hits during the
								// 0.2-second delay before DelayedDestroy.
								this.collider.enabled = false;
								Invoke ("DelayedDestroy", 0.2f);
						}
				} else if (base.gameObject.CompareTag (Constants.TANK3D_TAG_SAM)) {
						if (health <= 0) {
								// The SAM and LandTurret branches read AIController without a null
								// check, so these objects need one in their children.
								if (GetComponentInChildren<AIController> ().canCallForHelp) {
										Debug.Log ("calling for help");
										callHelpingNPC ();
								}
								Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
								Invoke ("DelayedDestroy", 0.2f);
								if (hits > 2)
										Constants.EnemiesThatTookMoreThanTwoHits++;
						} else if (health <= GetComponentInChildren<AIController> ().minHealthForHelp && GetComponentInChildren<AIController> ().canCallForHelp) {
								Debug.Log ("calling for help");
								callHelpingNPC ();
						}
				} else if (base.gameObject.CompareTag ("LandTurret")) {
						if (health <= 0) {
								if (GetComponentInChildren<AIController> ().canCallForHelp) {
										Debug.Log ("calling for help");
										callHelpingNPC ();
								}
								Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
								Invoke ("DelayedDestroy", 0.2f);
								if (hits > 2)
										Constants.EnemiesThatTookMoreThanTwoHits++;
						} else if (health <= GetComponentInChildren<AIController> ().minHealthForHelp && GetComponentInChildren<AIController> ().canCallForHelp) {
								Debug.Log ("calling for help");
								callHelpingNPC ();
						}
				}

				// The bar gets the same ratio as the slider; overkill can make it negative, for
				// example health -5 of 100 gives -0.05.
				if (healthBar != null) {
						healthBar.updateBar (health / totalHealth);
				}

				if (health <= 0) {
						// SendMessage reaches every component on this object; DontRequireReceiver
						// means objects without these hook methods are simply skipped.
						SendMessage ("HealthControllerDeathHook", SendMessageOptions.DontRequireReceiver);
				} else {
						SendMessage("HealthControllerHitHook", SendMessageOptions.DontRequireReceiver);
				}
		}

		/// <summary>
		/// Sends every air-attack, enemy and SAM unit marked canGoForHelp in the matching batch
		/// toward the player's current position. The batch is this unit's batchId, or
		/// batchIdForHelp when helperIsDifferentBatch. Help calls happen only after the cinematic
		/// has played. Units without an AIController are passed over.
		/// </summary>
		void callHelpingNPC ()
		{
				if (PreferenceManager.IsCinematicHasplayed ()) {
						GameObject[] agents = GameObject.FindGameObjectsWithTag (Constants.TANK3D_TAG_AIRATTACK);
						foreach (GameObject go in agents) {
								int batch = GetComponentInChildren<AIController> ().batchId;
								if (GetComponentInChildren<AIController> ().helperIsDifferentBatch) {
										batch = GetComponentInChildren<AIController> ().batchIdForHelp;
								}
								if (go.GetComponentInChildren<AIController> () != null && go.GetComponentInChildren<AIController> ().canGoForHelp && go.GetComponentInChildren<AIController> ().batchId == batch) {
										Debug.Log (go.name);
										// The player's position is looked up again for each
										// helper, and the NavMeshAgent is taken from the helper's
										// root object, so helpers need one there.
										Vector3 pos = GameObject.FindGameObjectWithTag (Constants.TANK3D_TAG_PLAYER).transform.position;
										go.GetComponent<NavMeshAgent> ().SetDestination (pos);
								}
						}
			
						agents = GameObject.FindGameObjectsWithTag (Constants.TANK3D_TAG_ENEMY);
						foreach (GameObject go in agents) {
								int batch = GetComponentInChildren<AIController> ().batchId;
								if (GetComponentInChildren<AIController> ().helperIsDifferentBatch) {
										batch = GetComponentInChildren<AIController> ().batchIdForHelp;
								}
								if (go.GetComponentInChildren<AIController> () != null && go.GetComponentInChildren<AIController> ().canGoForHelp && go.GetComponentInChildren<AIController> ().batchId == batch) {
										Debug.Log (go.name);
										Vector3 pos = GameObject.FindGameObjectWithTag (Constants.TANK3D_TAG_PLAYER).transform.position;
										go.GetComponent<NavMeshAgent> ().SetDestination (pos);
								}
						}
			
						agents = GameObject.FindGameObjectsWithTag (Constants.TANK3D_TAG_SAM);
						foreach (GameObject go in agents) {
								int batch = GetComponentInChildren<AIController> ().batchId;
								if (GetComponentInChildren<AIController> ().helperIsDifferentBatch) {
										batch = GetComponentInChildren<AIController> ().batchIdForHelp;
								}
								if (go.GetComponentInChildren<AIController> () != null && go.GetComponentInChildren<AIController> ().canGoForHelp && go.GetComponentInChildren<AIController> ().batchId == batch) {
										Debug.Log (go.name);
										Vector3 pos = GameObject.FindGameObjectWithTag (Constants.TANK3D_TAG_PLAYER).transform.position;
										go.GetComponent<NavMeshAgent> ().SetDestination (pos);
								}
						}
				}
		}

		void DisableSmoke1 ()
		{
				// Hiding rather than destroying keeps smoke1 non-null, so the null checks in
				// getHitWithDamage do not spawn it again.
				if (smoke1 != null) {
						smoke1.SetActive (false);
				}
		}

		IEnumerator showExplosion ()
		{
				// Spawns explosions at 2.0, 2.1 and 2.2 seconds after starting, all before the
				// 2.3-second Destroy that DelayedDestroy sets for air-attack units.
				yield return new WaitForSeconds (2f);
				Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
				yield return new WaitForSeconds (0.1f);
				Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
				yield return new WaitForSeconds (0.1f);
				Instantiate (explosionParticle, this.transform.position, this.transform.rotation);
		}

		void DelayedDestroy ()
		{
				// Every unit but the player adds its cash and gold rewards and plays the blast
				// effect. The player instead becomes kinematic and is tilted and lowered by
				// tweens.
				if (!CompareTag (Constants.TANK3D_TAG_PLAYER)) {
						Constants.currentCash += killCashValue;
						Constants.currentCoin += killGoldValue;
						EffectsManager.GetInstance ().AnimateBlast (gameObject);
				} else {
						rigidbody.isKinematic = true;
						LeanTween.rotateLocal (gameObject, new Vector3 (-19.60388f, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z), 4.5f);
						LeanTween.moveLocalY (gameObject, -2.0226f, 4.9f).setEase (LeanTweenType.easeInQuart);
				}
				onDeath ();

				Destroy (HealthBarSlider);
						
				// A dead enemy loses its AIController child and its NavMeshAgent so it stops
				// acting and moving. It is tipped over and sunk unless it carries
				// buildingDestroyScript.
				if (CompareTag (Constants.TANK3D_TAG_ENEMY)) {	
						Destroy (transform.FindChild ("AIController").gameObject);
						NavMeshAgent agent = GetComponent<NavMeshAgent> ();
						Destroy (agent);
						if (WWIIBossAirControl.GetInstance ()) {
								WWIIBossAirControl.GetInstance ().StopAllCoroutines ();
						}

						if (!GetComponent<buildingDestroyScript> ()) {
								LeanTween.rotateLocal (gameObject, new Vector3 (-19.60388f, -101.5644f, 3.92744f), 4.5f);
								LeanTween.moveLocalY (gameObject, -3.4f, 4.9f).setEase (LeanTweenType.easeInQuart);
						}
				}
						
				if (CompareTag (Constants.TANK3D_TAG_COURRIER)) {	
						NavMeshAgent agent = GetComponent<NavMeshAgent> ();
						Destroy (agent);
						if (WWIIBossAirControl.GetInstance ()) {
								WWIIBossAirControl.GetInstance ().StopAllCoroutines ();
						}
						
						LeanTween.rotateLocal (gameObject, new Vector3 (-19.60388f, -101.5644f, 3.92744f), 4.5f);
						LeanTween.moveLocalY (gameObject, -3.4f, 4.9f).setEase (LeanTweenType.easeInQuart);
				}
						
				if (CompareTag (Constants.TANK3D_TAG_AIRATTACK)) {
						// The tag is cleared before TurretAimScript.UpdateList so the refreshed
						// list leaves this unit out. The tag change also keeps the later tag tests
						// in this method from matching.
						gameObject.tag = "Untagged";
						FindObjectOfType<TurretAimScript> ().UpdateList ();
						LeanTween.rotateY (gameObject, 2080f, 4f);
						LeanTween.moveY (gameObject, -10, 3f);
						StartCoroutine ("showExplosion");
						Destroy (gameObject, 2.3f);
				}
						
				if (CompareTag (Constants.TANK3D_TAG_SAM)) {	
						Destroy (transform.FindChild ("AIController").gameObject);
						NavMeshAgent agent = GetComponent<NavMeshAgent> ();
						Destroy (agent);
						LeanTween.rotateLocal (gameObject, new Vector3 (-19.60388f, -101.5644f, 3.92744f), 4.5f);
						LeanTween.moveLocalY (gameObject, -2.0226f, 4.9f).setEase (LeanTweenType.easeInQuart);
				}
										
				// Each renderer listed in toBlackenOnDeath has all of its materials recoloured to
				// deadColor.
				for (int i = 0; i < toBlackenOnDeath.Length; i++) {
						for (int j = 0; j < toBlackenOnDeath [i].materials.Length; j++) {
								toBlackenOnDeath [i].materials [j].color = deadColor;
						}
				}
						
				// Clearing the tag hides the wreck from later tag checks and tag searches, such as
				// callHelpingNPC and the slider update in Update.
				tag = string.Empty;
				TankController tankController = this.GetComponent<TankController> ();
				if (tankController != null) {
						// Only objects with a TankController are frozen, have their turret
						// colliders turned off, and have their child particle systems, rocket
						// controllers and ObjectsToDisable deactivated.
						rigidbody.constraints = RigidbodyConstraints.FreezeAll;
						if (tankController.shipTurrets != null) {
								for (int i = 0; i < tankController.shipTurrets.Length; i++) {
										GetComponent<TankController> ().shipTurrets [i].collider.enabled = false;
								}
						}
				
						ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem> ();
						foreach (ParticleSystem system in systems) {
								system.gameObject.SetActive (false);
						}
						RocketController[] rcontrollers = GetComponentsInChildren<RocketController> ();
						foreach (RocketController rcontroller in rcontrollers) {
								rcontroller.gameObject.SetActive (false);
						}
						foreach (GameObject go in ObjectsToDisable) {
								go.SetActive (false);
						}
				}

				int xMin = -10;
				int xMax = 10;
				int zMin = -10;
				int zMax = 10;

				// The Rigidbody check keeps a part from being launched twice. The new BoxCollider
				// ignores the body's collider so the part is not pushed back into it. The integer
				// Random.Range excludes its maximum, so x and z fall in -10..9 and the inspector's
				// y is kept: with y 15 the impulse could be (3, 15, -7).
				if (gun != null && gun.GetComponent<Rigidbody> () == null) {
						gun.AddComponent<Rigidbody> ();
						Physics.IgnoreCollision (gun.AddComponent<BoxCollider> (), transform.collider);
						forceVectorGun.Set (Random.Range (xMin, xMax), forceVectorGun.y, Random.Range (zMin, zMax));
						gun.rigidbody.AddForce (forceVectorGun, ForceMode.Impulse);
				}
				if (turret != null && turret.GetComponent<Rigidbody> () == null) {
						turret.AddComponent<Rigidbody> ();
						Physics.IgnoreCollision (turret.AddComponent<BoxCollider> (), transform.collider);
						forceVectorTurret.Set (Random.Range (xMin, xMax), forceVectorTurret.y, Random.Range (zMin, zMax));
						turret.rigidbody.AddForce (forceVectorTurret, ForceMode.Impulse);
				}
				// The final removal comes TimeToReclaim (5) seconds later; air-attack units are
				// already destroyed by the 2.3-second Destroy before then.
				StartCoroutine (DestroyAfterTime ());
		}

		IEnumerator DestroyAfterTime ()
		{
				yield return new WaitForSeconds (TimeToReclaim);
				Destroy (gameObject);
		}
}
