/*
 * A simpler track-drive controller. The move and setIdle methods store a torque for each track,
 * and FixedUpdate applies them to three wheels per side on objects tagged PlayerTank, halving them
 * while a middle wheel spins faster than 70 rpm. There is no stick drive, braking or steering
 * angle; turns come only from the difference between the tracks. Each LateUpdate, every turret
 * copies the rotation of the pivot toFollow.
 */
using UnityEngine;

public class TankController : MonoBehaviour {

    private const float steerTorque = 1f;
    private const float steerBiasHigh = 1.05f;
    private const float steerBiasLow = 1f;
    private const float tireDispTorque = 10f;

    public float forwardTorque = 500f;
    private float backwardTorque = 40f;
    
    private const float turretTorque = 0.5f;

    private const float speedMax = 70;

    private const float chainBias = 0.1f;

    // Variables to be used in character movement
    private float speedLeft = 0;
	private float speedRight = 0;
    private bool backward;

    public WheelCollider leftFront;
	public WheelCollider leftMiddle;
	public WheelCollider leftBack;
	public WheelCollider rightFront;
	public WheelCollider rightMiddle;
	public WheelCollider rightBack;

    public GameObject toFollow;
    public TurretController[] shipTurrets;
	//                               Called at loading of Scene
	void Start () {
        rigidbody.centerOfMass = new Vector3(0,-1.8f,0);
        // The default 500 gives 333.33 for reverse.
        backwardTorque = forwardTorque * 2 / 3;
        speedLeft = 0;
        speedRight = 0;
        backward = false;
	}

    public void setIdle()
    {
        speedLeft = 0;
        speedRight = 0;
    }

    public void followTurret()
    {
        float toMove = (transform.rotation.eulerAngles.y + 360) % (360);
        float toFollowNew = (toFollow.transform.rotation.eulerAngles.y + 360) % (360);
        // Makes the hull yaw relative to the pivot and wraps it to -180..180; toFollowNew ends up
        // as 0. A hull at 10 and a pivot at 200 give -190, which becomes 170. That is over 5, so
        // the first turning branch runs with -500 and 577.5.
        toMove -= toFollowNew;
        toFollowNew-=toFollowNew;

        if (toMove < -180)
        {
            toMove += 360;
        }
        if (toMove > 180)
        {
            toMove -= 360;
        }

        if (toFollowNew + 5 > Mathf.Abs(toMove))
        {
            moveForward();
        }
        else if (toMove > toFollowNew)
        {
            speedLeft = -forwardTorque * steerTorque * steerBiasLow;
            speedRight = forwardTorque * steerTorque * steerBiasHigh * 1.1f;
        }
        else if (toMove < toFollowNew)
        {
            speedLeft = forwardTorque * steerTorque * steerBiasHigh;
            speedRight = -forwardTorque * steerTorque * steerBiasLow;
        }

    }

    public void moveForward()
	{
        speedLeft = forwardTorque;
        speedRight = forwardTorque;
     }

    public void moveBackward()
    {
        speedLeft = -backwardTorque;
        speedRight = -backwardTorque;
    }

    /// <summary>
    /// Going forward this gives -500 left and 577.5 right; backward flips both signs.
    /// </summary>
    public void moveLeft()
    {
        if (!backward)
        {
            speedLeft = -forwardTorque * steerTorque * steerBiasLow;
            speedRight = forwardTorque * steerTorque * steerBiasHigh * 1.1f;
        }
        else
        {
            speedLeft = forwardTorque * steerTorque * steerBiasLow;
            speedRight = -forwardTorque * steerTorque * steerBiasHigh * 1.1f;
        }
    }

    /// <summary>
    /// Going forward this gives 525 left and -500 right; backward flips both signs.
    /// </summary>
    public void moveRight()
    {
        if (!backward)
        {
            speedLeft = forwardTorque * steerTorque * steerBiasHigh;
            speedRight = -forwardTorque * steerTorque * steerBiasLow;
        }
        else
        {
            speedLeft = -forwardTorque * steerTorque * steerBiasHigh;
            speedRight = forwardTorque * steerTorque * steerBiasLow;
        }
    }

    public void turnTurretLeft()
    {
        toFollow.transform.Rotate(new Vector3(0f, -turretTorque, 0f));
    }

    public void turnTurretRight()
    {
        toFollow.transform.Rotate(new Vector3(0f, turretTorque, 0f));
    }

    void LateUpdate()
    {
        foreach (TurretController turret in shipTurrets)
        {
            turret.transform.rotation = toFollow.transform.rotation;
        }
    }

    public void fireRocket()
    {
        if (gameObject.CompareTag("PlayerTank"))
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
        // All turrets fire within the same call, with no delay between them.
        foreach (TurretController turret in shipTurrets)
        {
            turret.fire();
        }
    }


    // Method to handle physics and internal/external forces
    void FixedUpdate () {
        if (CompareTag("PlayerTank"))
        {
            // The halving is kept in the fields, so above 70 rpm the torques shrink 500, 250, 125
            // on each step until a move method sets them again.
            if (Mathf.Abs(rightMiddle.rpm) > speedMax || Mathf.Abs(leftMiddle.rpm) > speedMax)
            {
                speedLeft /= 2;
                speedRight /= 2;
            }

            leftFront.motorTorque = speedLeft;
            leftMiddle.motorTorque = speedLeft;
            leftBack.motorTorque = speedLeft;
            rightFront.motorTorque = speedRight;
            rightMiddle.motorTorque = speedRight;
            rightBack.motorTorque = speedRight;

            // moveLeft and moveRight read this flag; it is true only when both middle wheels spin
            // below -2 rpm.
            backward = false;
            if (rightMiddle.rpm < -2 && leftMiddle.rpm < -2)
            {
                backward = true;
            }
        }

    }
    
	

}
