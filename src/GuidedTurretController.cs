/*
 * Fires its RocketController array as a timed salvo and rotates about its vertical axis on
 * request. Start copies turretDamage into every controller, so shots fired after Start use that
 * value.
 */
using UnityEngine;
using System.Collections;

public class GuidedTurretController : MonoBehaviour {


    public RocketController[] rocketControllers;
    public float turretDamage = 10f;
    public float delayBetweenFires = 0.2f;

	// Use this for initialization
	void Start () {

        foreach (RocketController r in rocketControllers)
        {
            r.damage = turretDamage;
        }
		
	}

    public void fire()
    {
        StartCoroutine(fireCorutine());
           
    }

    /// <summary>
    /// Fires the controllers in array order, waiting delayBetweenFires after each one. Four rockets
    /// at 0.2 fire at 0, 0.2, 0.4 and 0.6 seconds. Calling fire again mid-salvo starts a second,
    /// overlapping salvo.
    /// </summary>
    IEnumerator fireCorutine()
    {
        foreach (RocketController r in rocketControllers)
        {
            r.fire();
            yield return new WaitForSeconds(delayBetweenFires);
                   
        }
        yield return null;
    }

    /// <summary>
    /// Rotates by turretTorque degrees about the local Y axis on each call, with no limit or
    /// damping.
    /// </summary>
    public void turnTurret(float turretTorque)
    {
        gameObject.transform.Rotate(new Vector3(0, turretTorque, 0));            
    }
}
