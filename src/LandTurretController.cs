/*
 * Aims a turret at the object tagged as player and fires at a fixed interval. Start copies
 * turretDamage into whichever rocket and bullet controllers are assigned, then starts RepeatFire.
 * RepeatFire waits ROF seconds before each call to the inherited fire method. Update searches for
 * the target again while it is null, points every barrel straight at it and turns Barrelrotator
 * level toward it.
 */
using UnityEngine;
using System.Collections;


public class LandTurretController : TurretControllerHeli
{

	public GameObject[] Barrels;
	public GameObject Barrelrotator = null;

	public float ROF = 5;
	GameObject target;
    void Start()
    {

        if (rocketController_01 != null)
        {
            rocketController_01.damage = this.turretDamage;
        }

        if (rocketController_02 != null)
        {
            rocketController_02.damage = this.turretDamage;
        }

        if (rocketController_03 != null)
        {
            rocketController_03.damage = this.turretDamage;
        }

        if (bulletController != null)
        {
            bulletController.damage = this.turretDamage;
        }
        StartCoroutine(RepeatFire());
    }

	
	void Update () 
	{
		if(target == null)
			target = GameObject.FindGameObjectWithTag (Constants.TANK3D_TAG_PLAYER);
		
		foreach (GameObject g in Barrels) {
			if(target != null)
			g.transform.LookAt (target.transform.position);
		}

        if (target != null)
        {
            // Using the rotator's own height keeps its turn horizontal. Barrelrotator must be
            // assigned once a target is found.
            Vector3 toLook = new Vector3(target.transform.position.x, Barrelrotator.transform.position.y, target.transform.position.z);
            Barrelrotator.transform.LookAt(toLook);
        }
	}


	IEnumerator RepeatFire()
	{
		
		while(true)
		{
			yield return new WaitForSeconds(ROF);
			fire();
		}
	}


}
