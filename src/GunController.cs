/*
 * Spawns rocket projectiles from a ConstantForce prefab, each with a smoke effect. It aims its
 * small gun model at the player every frame and fires bullets on a 0.2-second cadence while the
 * player stays in its trigger. Each fire method instantiates a rocket and gives it a force, and
 * two of them also give a starting velocity. They then copy damage into the rocket's RocketScript
 * and turn off collisions with the gun's own colliders. fireBullets writes rocketSpeed, which
 * fire() then also uses.
 */
using UnityEngine;
using System.Collections;
        
public class GunController : MonoBehaviour {
    

    public GameObject smoke;
    public ConstantForce rocketConstant;
    ConstantForce rocketPrefab;
    public GameObject ignoreCollision;
    public GameObject ignoreCollisionBody;
    public float rocketSpeed;
    public float damage;
    public float ammoCount;
    RocketScript bullet;
    public bool OverrideDamage = false;
    public GameObject SmallGunModel;
    public Transform GunPos;
    bool isFiring = false;
    
    public float downForce = 30f;

	// Use this for initialization
	void Start () {
	


	}
	
	// Update is called once per frame
	void Update () {
        // Looks up the player every frame; with no object tagged as the player the gun keeps its aim.
        GameObject targetMoving = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER);
        if (targetMoving != null)
            SmallGunModel.transform.LookAt(targetMoving.transform);
	}
    public void fire()
    {

        // The smoke is parented to the gun so it follows the gun's movement.
        GameObject g = Instantiate(smoke, transform.position, transform.rotation) as GameObject;
        g.transform.parent = gameObject.transform;


        rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation) as ConstantForce;
        // relativeForce acts along the rocket's own axes: rocketSpeed keeps pushing it forward,
        // and downForce pulls it down along its local Y for its whole flight.
        rocketPrefab.relativeForce = new Vector3(0, -downForce, rocketSpeed);

        // The starting velocity uses only the yaw angle, so it is always horizontal. Yaw 0 gives
        // about (0, 0, rocketSpeed), and yaw 90 gives about (rocketSpeed, 0, 0).
        float xDir = Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f / 180);
        float zDir = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180);
        rocketPrefab.rigidbody.velocity = new Vector3(xDir * rocketSpeed, 0f, zDir * rocketSpeed);
        // The prefab must carry a Rigidbody, a collider and a RocketScript, since each is used
        // without a null check.
        bullet = rocketPrefab.gameObject.GetComponent<RocketScript>();
        bullet.damage = this.damage;

        // Collisions with the gun's own objects are turned off only when their collider exists and
        // is enabled; both GameObjects must be assigned.
        if (ignoreCollision.collider && ignoreCollision.collider.enabled)
            Physics.IgnoreCollision(rocketPrefab.collider, ignoreCollision.collider);

        if (ignoreCollisionBody.collider && ignoreCollisionBody.collider.enabled)
            Physics.IgnoreCollision(rocketPrefab.collider, ignoreCollisionBody.collider);

    }
    public void fire(Transform player)
    {
        GameObject g = Instantiate(smoke, transform.position, transform.rotation) as GameObject;
        g.transform.parent = gameObject.transform;


        rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation) as ConstantForce;
        // Forward thrust is turned into world space once and applied as a world-space force, with
        // no downward force and no starting velocity.
        Vector3 forceVector = new Vector3(0, 0, rocketSpeed);
        forceVector = transform.TransformDirection(forceVector);

        rocketPrefab.force = forceVector;
        bullet = rocketPrefab.gameObject.GetComponent<RocketScript>();
        bullet.damage = this.damage;


        Physics.IgnoreCollision(rocketPrefab.collider, ignoreCollision.collider);  
  
    }

    public void fireBullets()
    {
        GameObject g = Instantiate(smoke, GunPos.position, GunPos.rotation) as GameObject;
		g.transform.parent = gameObject.transform;
		smoke.gameObject.SetActive(true);
		// Overwrites the shared rocketSpeed, so every later fire() call also uses 20.
		rocketSpeed = 20;
		
        rocketPrefab = Instantiate(rocketConstant, GunPos.position, GunPos.rotation) as ConstantForce;
        rocketPrefab.relativeForce = new Vector3(0, 0,rocketSpeed);

        float xDir = Mathf.Sin(GunPos.rotation.eulerAngles.y * 3.14f / 180);
        float zDir = Mathf.Cos(GunPos.rotation.eulerAngles.y * 3.14f / 180);
        rocketPrefab.rigidbody.velocity = new Vector3(xDir * rocketSpeed, 0f, zDir * rocketSpeed);
        bullet = rocketPrefab.gameObject.GetComponent<RocketScript>();
        bullet.damage = this.damage;
        

        // Unlike fire(), this checks ignoreCollision itself for null, so bullets can be fired
        // without it assigned.
        if (ignoreCollision != null  && ignoreCollision.collider != null  && ignoreCollision.collider.enabled)
            Physics.IgnoreCollision(rocketPrefab.collider, ignoreCollision.collider);

    }

    void OnTriggerStay(Collider other) {


        // isFiring blocks new shots until the coroutine clears it, so a player who stays in the
        // trigger is shot at about five times per second.
        if (other.CompareTag(Constants.TANK3D_TAG_PLAYER) && !isFiring) {
            isFiring = true;
            StartCoroutine(firing());
        }

    }

    IEnumerator firing() {
        fireBullets();
        yield return new WaitForSeconds(0.2f);

        isFiring = false;
    }
}
