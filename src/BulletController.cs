/*
 * Spawns and launches a pooled projectile each time fire is called. Optional muzzle smoke is
 * parented to this object, and the projectile's motion is zeroed before a forward relative force
 * of bulletSpeed is set. Player shots also start with full forward velocity, while other shots are
 * turned to face the object tagged Player. The projectile's BulletScript then receives the damage
 * and the shooter flag, collisions with ignoreCollision are disabled, and the Fired message starts
 * its timeout.
 */
using UnityEngine;

public class BulletController : MonoBehaviour 
{
    public GameObject smoke;
    public ConstantForce bulletConstant;
    public float bulletSpeed = 300.0f;
    public float damage = 1.0f;
    private ConstantForce bulletPrefab;
    private BulletScript bullet;
    public bool isFiredByPlayer = true;
    public GameObject ignoreCollision;

    void Start () 
    {
        if (isFiredByPlayer)
        {
            // Player-fired bullets get 2 damage whatever the Inspector value, and fire passes this
            // on to each projectile.
            damage = 2.0f;
        }
    }

    public void fire()
    {
        if(smoke != null)
        {
            GameObject new_smoke = Instantiate(smoke, this.transform.position, this.transform.rotation) as GameObject;
            new_smoke.transform.parent = this.gameObject.transform;
        }        
        
        this.bulletPrefab = PoolingSystem.Instance.InstantiateAPS(this.bulletConstant.name, this.transform.position, this.transform.rotation).GetComponent<ConstantForce>();
        bulletPrefab.rigidbody.velocity = Vector3.zero;
        bulletPrefab.rigidbody.angularVelocity = Vector3.zero;
        bulletPrefab.relativeForce = new Vector3(0, 0, bulletSpeed);

        if(isFiredByPlayer)
        {
            bulletPrefab.rigidbody.velocity = bulletPrefab.transform.forward * bulletSpeed;
        }
        else 
        {
            // Only the facing changes here. Because relativeForce acts along local z, the bullet
            // is pushed toward the player's position at the moment of firing.
            bulletPrefab.transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform);
        }
        this.bullet = bulletPrefab.gameObject.GetComponent<BulletScript>();
        this.bullet.damage = this.damage;
        this.bullet.isFiredByPlayed = isFiredByPlayer;
        Physics.IgnoreCollision(bulletPrefab.collider, ignoreCollision.collider);
        bulletPrefab.SendMessage("Fired");
    }
}
