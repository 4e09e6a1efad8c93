/*
 * Handles a fired projectile's lifetime and impact. Fired schedules KillObject after timeOut
 * seconds. On a collision, a pooled impact effect spawns at the first contact point, turned so its
 * up axis follows the surface normal; damage is applied and KillObject runs at once. KillObject
 * stops child particles, cancels the pending timeout so it cannot fire later, and returns the
 * object to the pool.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour 
{
    public float damage = 1.0f;
    public float timeOut = 3.0f;
    public bool isFiredByPlayed = false;
    public GameObject explosionParticle;
    public GameObject explosionParticle_Water;

    void Fired()
    {
        Invoke("KillObject", timeOut);
    }

    void OnCollisionEnter(Collision target)
    {
        ContactPoint contact = target.contacts[0];
        Quaternion rotateParticle = Quaternion.FromToRotation(Vector3.up, contact.normal);

        // The water effect is used only for the collider named Water00 and only when one is
        // assigned. Every other hit uses explosionParticle.
        if(target.collider.name.Equals ("Water00") && explosionParticle_Water != null)
        {
            PoolingSystem.Instance.InstantiateAPS(explosionParticle_Water.name, contact.point, rotateParticle).SendMessage("Awake");
        }
        else 
        {
            PoolingSystem.Instance.InstantiateAPS(explosionParticle.name, contact.point, rotateParticle).SendMessage("Awake"); 
        }

        // Hitting the player deals direct damage whoever fired. Player shots that hit anything
        // else damage every HealthController within 10 units except player-tagged ones. Enemy
        // shots that hit non-player objects deal no damage.
        if (target.gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
        {
            target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
        }
        else if (isFiredByPlayed)
        {
            Collider[] objectsToDamage = Physics.OverlapSphere(this.transform.position, 10.0f);

            foreach(Collider c in objectsToDamage)
            {
                if(c.CompareTag(Constants.TANK3D_TAG_PLAYER))
                {
                    continue;
                }

                HealthController HP = c.GetComponent<HealthController>();

                if (HP != null) 
                {
                    print("Damaging"+c.name);
                    HP.getHitWithDamage(damage);
                }
            }
        }
        KillObject();
    }

    void KillObject()
    {
        if(this.gameObject.GetComponentInChildren<ParticleEmitter>() != null)
        {
           this.gameObject.GetComponentInChildren<ParticleEmitter>().emit = false;
        }

        if(this.gameObject.GetComponentInChildren<ParticleAnimator>() != null)
        {
            this.gameObject.GetComponentInChildren<ParticleAnimator>().autodestruct = true;
        }
        
        CancelInvoke("KillObject");
        PoolingSystem.DestroyAPS(this.gameObject);
    }
}
