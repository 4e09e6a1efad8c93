/*
 * Drives a six-wheeled vehicle through WheelColliders and runs its turrets, rocket fire and air
 * strikes. Input arrives two ways. The move and setIdle methods store a torque for each track.
 * ControlChanged turns a stick vector into a shared drive torque, a brake torque and a steering
 * angle for the rear wheels. For objects tagged PlayerTank, FixedUpdate adds these together and
 * applies them to the wheels. The turret pivot toFollow is turned by the turnTurret methods, and
 * LateUpdate copies its rotation onto the turrets unless a player-tagged ship has a target. Start
 * sets backwardTorque and the center of mass, which the later methods rely on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ShipController : MonoBehaviour
{

    /// <summary>
    /// Steering multipliers for pivot turns: the track driven forward gets steerBiasHigh and the
    /// reversed track gets steerBiasLow.
    /// </summary>
    private const float steerTorque = 1f;
    private const float steerBiasHigh = 1.05f;
    private const float steerBiasLow = 1f;
    private const float tireDispTorque = 10f;

    /// <summary>
    /// Wheel rpm above which FixedUpdate halves the stored track torques on every physics step.
    /// </summary>
    private const float speedMax = 70;

    /// <summary>
    /// Dead zone for DriftValue in Drift: stick x within ±0.1 brings the hull roll back to level.
    /// </summary>
    private const float chainBias = 0.1f;

    public float forwardTorque = 5000f;
    /// <summary>
    /// Start overwrites this with two thirds of forwardTorque.
    /// </summary>
    private float backwardTorque = 40f;

    public float turretTorque = 0.5f;

    /// <summary>
    /// Rate for the roll Lerp in Drift; it is multiplied by Time.deltaTime on each frame.
    /// </summary>
    private float DriftSpeed = 1;

    // Variables to be used in character movement
    private float speedLeft = 0;
    /// <summary>
    /// Torque for each track, set by the move methods and added to t_speed in FixedUpdate.
    /// </summary>
    private float speedRight = 0;
    /// <summary>
    /// FixedUpdate sets this when both middle wheels spin backward, and moveLeft and moveRight flip
    /// their signs while it is true.
    /// </summary>
    private bool backward;
    GameObject _SteeringWheel;

    public WheelCollider leftFront;
    public WheelCollider leftMiddle;
    public WheelCollider leftBack;
    public WheelCollider rightFront;
    public WheelCollider rightMiddle;
    public WheelCollider rightBack;

    /// <summary>
    /// Pivot whose rotation the turrets copy; the turnTurret methods rotate it and followTurret
    /// uses it as the heading to match.
    /// </summary>
    public GameObject toFollow;
    public TurretController[] shipTurrets;
    public GuidedTurretController guidedTurret;
    // Stream speed =>start

    private ArrayList StreamSpray;
    private Vector3 pos1;

    private float movementThreshold = 0.05f;
    // Stream speed => end

    public bool IsLandTurret;
    private SmoothFollow CameraObject;
    private GameObject player;
    GameObject[] Ships;

    GameObject targetShip;
    /// <summary>
    /// Limits for stick driving: t_speed_max is the middle-wheel rpm cap (half of it in reverse),
    /// and t_streerAngle is the rear-wheel angle in degrees at full stick.
    /// </summary>
    public float t_speed_max = 1000f;
    public float t_streerAngle = 60f;

    /// <summary>
    /// ControlChanged computes the drive and brake torques and FixedUpdate applies them; DriftValue
    /// is the stick's x, read by Drift.
    /// </summary>
    float t_speed = 0f;
    float t_brake = 0f;
    float DriftValue;
    void Start()
    {
		// Only land turrets that are not air-attack units get this motion. The turret's parent
		// bobs up by 0.15 and tilts in a 1.5 s ping-pong loop, and Drift rolls the same parent;
		// the length and null checks keep shipTurrets[0] usable there.
		if (shipTurrets.Length>0 && shipTurrets [0] && !gameObject.CompareTag (Constants.TANK3D_TAG_AIRATTACK) && IsLandTurret) {
			iTween.MoveBy (shipTurrets [0].transform.parent.gameObject, iTween.Hash ("y", 0.15f, "looptype", iTween.LoopType.pingPong, "time", 1.5f, "easetype", iTween.EaseType.easeInOutSine));
			iTween.RotateBy (shipTurrets [0].transform.parent.gameObject, iTween.Hash ("x", -0.005f, "looptype", iTween.LoopType.pingPong, "time", 1.5f, "easetype", iTween.EaseType.easeInOutSine));
			StartCoroutine ("Drift");
		}

        if (gameObject.CompareTag(Constants.TANK3D_TAG_AIRATTACK))
        {
            // Air-attack units sit 5 units lower on their NavMeshAgent offset.
            GetComponent<NavMeshAgent>().baseOffset -= 5f;
        }
        CameraObject = FindObjectOfType<SmoothFollow>();

        // Stream speed => Start
        Transform[] allChildren = GetComponentsInChildren<Transform>();
        // Collects every child object named SteamSpray.
        StreamSpray = new ArrayList();
        foreach (Transform child in allChildren)
        {
            if (child.gameObject.name.Equals("SteamSpray"))
            {
                StreamSpray.Add(child.gameObject);
            }
        }
        ////Stream speed => End
        player = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER);
        pos1 = transform.position;
        // Puts the center of mass 1.8 units below the origin, which makes the body harder to tip
        // over.
        rigidbody.centerOfMass = new Vector3(0, -1.8f, 0);
        // With the default 5000 this gives 3333.33: forwardTorque * 2 is a float before the
        // division, so no integer 2 / 3 is ever formed.
        backwardTorque = forwardTorque * 2 / 3;
        speedLeft = 0;
        speedRight = 0;
        backward = false;
        _SteeringWheel = GameObject.FindWithTag("SteeringWheel");

    }

    void Update()
    {

    }

    /// <summary>
    /// Clears only the stored track torques; the stick's t_speed and t_brake stay as they are.
    /// </summary>
    public void setIdle()
    {
        speedLeft = 0;
        speedRight = 0;
    }

    /// <summary>
    /// Sets both tracks to the larger value, which ends a pivot turn: moveLeft's -5000 and 5775
    /// become 5775 each.
    /// </summary>
    public void setIdleRotation()
    {
        if (speedLeft > speedRight)
        {
            speedRight = speedLeft;
        }
        else
        {
            speedLeft = speedRight;
        }
    }

    public void followTurret()
    {
        float toMove = (transform.rotation.eulerAngles.y + 360) % (360);
        float toFollowNew = (toFollow.transform.rotation.eulerAngles.y + 360) % (360);

        // Both yaws were normalised to 0–360, and the hull yaw now becomes relative to the pivot.
        // After the second subtraction toFollowNew is 0, so the tests below compare the difference
        // with zero.
        toMove -= toFollowNew;
        toFollowNew -= toFollowNew;
        // Wraps into -180..180: a hull at 350 and a pivot at 20 give 330, which becomes -30.
        if (toMove < -180)
        {
            toMove += 360;
        }
        if (toMove > 180)
        {
            toMove -= 360;
        }

        // Within 5 degrees the vehicle drives straight; otherwise it pivots. For -30 the last
        // branch runs, giving left 5250 and right -5000 with the default torque.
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

    /// <summary>
    /// Reverse uses backwardTorque, which is two thirds of the forward torque.
    /// </summary>
    public void moveBackward()
    {
        speedLeft = -backwardTorque;
        speedRight = -backwardTorque;
    }

    /// <summary>
    /// Pivots with the left track reversed and the right track driven 1.155 times harder (1.05 ×
    /// 1.1), e.g. -5000 and 5775. When backward is set, both signs flip.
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
    /// Mirror of moveLeft without the extra 1.1: 5250 and -5000 going forward, with both signs
    /// flipped when backward.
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

    /// <summary>
    /// Each call rotates the pivot by turretTorque degrees about its own y. The overloads that take
    /// a factor scale that step, and Up and Down turn about x instead.
    /// </summary>
    public void turnTurretLeft()
    {
        toFollow.transform.Rotate(new Vector3(0f, -turretTorque, 0f));
    }

    public void turnTurretRight()
    {
        toFollow.transform.Rotate(new Vector3(0f, turretTorque, 0f));
    }

    public void turnTurretLeft(float factor)
    {
        toFollow.transform.Rotate(new Vector3(0f, -turretTorque * factor, 0f));
    }

    public void turnTurretRight(float factor)
    {
        toFollow.transform.Rotate(new Vector3(0f, turretTorque * factor, 0f));
    }

    public void turnTurretUp(float factor)
    {
        toFollow.transform.Rotate(new Vector3(-turretTorque * factor, 0f, 0f));
    }

    public void turnTurretDown(float factor)
    {
        toFollow.transform.Rotate(new Vector3(turretTorque * factor, 0f, 0f));
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the rotations set here are final for the frame. A
    /// player-tagged ship aims each turret at TurretAimScript's target when there is one; in every
    /// other case the turret copies the pivot's rotation.
    /// </summary>
    void LateUpdate()
    {
        foreach (TurretController turret in shipTurrets)
        {
            GameObject target = null;
            if (gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
            {
                target = TurretAimScript.getTargettedShip();

            }
            if (target == null)
            {
                turret.transform.rotation = toFollow.transform.rotation;
            }
            else
            {
                turret.transform.LookAt(target.transform);
            }
        }
    }

    public void fireRocket()
    {
        StartCoroutine(fireRocketCoroutine());
    }


    /// <summary>
    /// Fires the turrets one at a time, 0.2 s apart, so with three turrets the last shot comes 0.4
    /// s after the first. Sound and camera shake happen only on objects tagged PlayerTank, and the
    /// sound also needs Methods.isSoundEnabled.
    /// </summary>
    IEnumerator fireRocketCoroutine()
    {
        foreach (TurretController turret in shipTurrets)
        {
            if (gameObject.CompareTag("PlayerTank"))
            {
                if (Methods.isSoundEnabled)
                    gameObject.GetComponent<AudioSource>().Play();
            }
            // On boss levels, enemy ships point each turret at the player and use arialFire; every
            // other case uses fire.
            if (Constants.IsBossLevel && gameObject.CompareTag(Constants.TANK3D_TAG_ENEMY))
            {
                turret.transform.LookAt(player.transform);
                turret.arialFire();
            }
            else
            {
                turret.fire();
            }
            if (gameObject.CompareTag("PlayerTank"))
            {
                GameObject.FindGameObjectWithTag("cameraholder").GetComponent<CameraEffects>().fireShakeCamera();
            }

            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }

    /// <summary>
    /// Follows the same sound rule as fireRocket, then fires guidedTurret once.
    /// </summary>
    public void fireGuidedRocket()
    {
        if (gameObject.CompareTag("PlayerTank"))
        {
            if (Methods.isSoundEnabled)
                gameObject.GetComponent<AudioSource>().Play();
        }

        guidedTurret.fire();
    }


    /// <summary>
    /// Spawns three Jet prefabs behind the camera's view direction. The first is 100 units back and
    /// 40 up; the second is higher and to the right, and the third lower and to the left, both a
    /// random amount farther back.
    /// </summary>
    public void fireAircraft()
    {
        Ships = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
        float height = 40f;
        GameObject aircraft = Instantiate(
            Resources.Load("Prefabs/Jet"),
            this.transform.position + CameraObject.transform.forward * -100f + Vector3.up * height,
            this.transform.rotation) as GameObject;


        GameObject aircraft2 = Instantiate(
            Resources.Load("Prefabs/Jet"),
            transform.position + CameraObject.transform.forward * (-100 + UnityEngine.Random.Range(-10, -20)) + Vector3.up * (height + UnityEngine.Random.Range(10, 20)) + UnityEngine.Vector3.right * UnityEngine.Random.Range(10, 20),
            this.transform.rotation) as GameObject;

        GameObject aircraft3 = Instantiate(
            Resources.Load("Prefabs/Jet"),
            transform.position + CameraObject.transform.forward * (-100 + UnityEngine.Random.Range(-10, -20)) + Vector3.up * (height + UnityEngine.Random.Range(-10, -20)) + UnityEngine.Vector3.right * UnityEngine.Random.Range(-10, -20),
            this.transform.rotation) as GameObject;

        // Sorts the enemies nearest first by distance to this ship. With two enemies, jets one and
        // three take the nearest and jet two the second; with none, targetShip keeps whatever the
        // prefab holds.
        List<GameObject> sortedShips = new List<GameObject>(Ships);

        sortedShips.Sort((GameObject p1, GameObject p2) =>
            Vector3.Distance(p1.transform.position, transform.position).CompareTo
            (Vector3.Distance(p2.transform.position, transform.position)));

        // check if list is not empty
        if (sortedShips.Count > 0)
        {
            aircraft.GetComponent<AirStrikeJet>().targetShip = sortedShips[0];
            aircraft2.GetComponent<AirStrikeJet>().targetShip = sortedShips[0];
            aircraft3.GetComponent<AirStrikeJet>().targetShip = sortedShips[0];
        }
        if (sortedShips.Count > 1)
        {
            aircraft2.GetComponent<AirStrikeJet>().targetShip = sortedShips[1];
        }
        if (sortedShips.Count > 2)
        {
            aircraft3.GetComponent<AirStrikeJet>().targetShip = sortedShips[2];
        }
        aircraft.GetComponent<AirStrikeJet>().Damage = 40f;
        aircraft2.GetComponent<AirStrikeJet>().Damage = 40f;
        aircraft3.GetComponent<AirStrikeJet>().Damage = 40f;
        // The jets are parented to this ship's grandparent, not to the ship itself.
        aircraft.transform.parent = gameObject.transform.parent.parent;
        aircraft2.transform.parent = gameObject.transform.parent.parent;
        aircraft3.transform.parent = gameObject.transform.parent.parent;
    }

    /// <summary>
    /// The joystick controller calls this each frame with the stick vector: x steers and y drives.
    /// Pushing forward uses the whole magnitude, so (0.6, 0.8) gives 1.0 × forwardTorque. Pulling
    /// back uses y alone, which gives a negative torque.
    /// </summary>
    public void ControlChanged(Vector3 change)
    {
        DriftValue = change.x;
        if (change.y > 0)
        {
            t_speed = change.magnitude * forwardTorque;
        }
        else
        {
            t_speed = change.y * forwardTorque;
        }
        // Brakes only when the stick works against the middle wheel's spin: rolling forward and
        // pulling back by 0.5 gives a brake of 2500 at the default torque. At exactly 0 rpm,
        // t_brake keeps its last value.
        if (leftMiddle.rpm > 0)
        {
            if (change.y < 0)
            {
                t_brake = Mathf.Abs(change.y) * forwardTorque;
            }
            else
            {
                t_brake = 0;
            }
        }
        else if (leftMiddle.rpm < 0)
        {
            if (change.y > 0)
            {
                t_brake = Mathf.Abs(change.y) * forwardTorque;
            }
            else
            {
                t_brake = 0;
            }
        }
        // Only the back wheels steer, with a 0.1 dead zone and an inverted sign: x = 0.5 gives -30
        // degrees at the default 60.
        if (change.x > 0.1 || change.x < -0.1)
        {
            leftBack.steerAngle = change.x * -t_streerAngle;
            rightBack.steerAngle = change.x * -t_streerAngle;
        }
        else
        {
            leftBack.steerAngle = 0;
            rightBack.steerAngle = 0;
        }

        // Drive torque drops to zero at t_speed_max rpm forward or half of it in reverse (1000 and
        // -500 by default); the brake is not changed here.
        if (leftMiddle.rpm >= t_speed_max)
        {
            t_speed = 0;
        }
        else if (leftMiddle.rpm <= -(t_speed_max / 2))
        {
            t_speed = 0;
        }

    }


    // Method to handle physics and internal/external forces
    void FixedUpdate()
    {
        if (CompareTag("PlayerTank"))
        {
            // The stored track speeds (keyboard) are halved past top speed and added per side to the
            // stick's t_speed; the wheels brake with t_brake.
            if (Mathf.Abs(rightMiddle.rpm) > speedMax || Mathf.Abs(leftMiddle.rpm) > speedMax)
            {
                // The halving is kept in the fields, so while the rpm stays above 70 the torques
                // shrink 5000, 2500, 1250 on each step until a move method sets them again.
                speedLeft /= 2;
                speedRight /= 2;
            }

            // Each side gets the shared stick torque plus its own track torque, so keyboard and
            // stick input add up.
            leftFront.motorTorque = t_speed + speedLeft;
            leftMiddle.motorTorque = t_speed + speedLeft;
            leftBack.motorTorque = t_speed + speedLeft;
            rightFront.motorTorque = t_speed + speedRight;
            rightMiddle.motorTorque = t_speed + speedRight;
            rightBack.motorTorque = t_speed + speedRight;

            leftFront.brakeTorque = t_brake;
            leftMiddle.brakeTorque = t_brake;
            leftBack.brakeTorque = t_brake;
            rightFront.brakeTorque = t_brake;
            rightMiddle.brakeTorque = t_brake;
            rightBack.brakeTorque = t_brake;

            // Reset on each step; the -2 rpm margin stops small wheel jitter from counting as
            // reversing.
            backward = false;
            if (rightMiddle.rpm < -2 && leftMiddle.rpm < -2)
            {
                backward = true;
            }
        }
    }

    /// <summary>
    /// Runs on every frame for the life of the object and eases the hull's roll toward the target
    /// chosen by DriftValue. Lerp by deltaTime × DriftSpeed closes about 1/60 of the remaining gap
    /// per frame at 60 fps.
    /// </summary>
    IEnumerator Drift()
    {
        Debug.Log("Drifting " + DriftValue);
        Transform ship = shipTurrets[0].transform.parent;
        while (true)
        {
            if (DriftValue > chainBias)
            {

                // The hull keeps its pitch and yaw; only z, the roll target of ±10 degrees, changes.
                Quaternion lerpRotation = Quaternion.Euler(new Vector3(ship.localEulerAngles.x, ship.localEulerAngles.y, -10f));
                ship.localRotation = Quaternion.Lerp(ship.localRotation, lerpRotation, Time.deltaTime * DriftSpeed);
            }
            else if (DriftValue < -chainBias)
            {
                Quaternion lerpRotation = Quaternion.Euler(new Vector3(ship.localEulerAngles.x, ship.localEulerAngles.y, 10f));
                ship.localRotation = Quaternion.Lerp(ship.localRotation, lerpRotation, Time.deltaTime * DriftSpeed);
            }
            else
            {
                Quaternion lerpRotation = Quaternion.Euler(new Vector3(ship.localEulerAngles.x, ship.localEulerAngles.y, 0));
                ship.localRotation = Quaternion.Lerp(ship.localRotation, lerpRotation, Time.deltaTime * DriftSpeed);
            }

            yield return new WaitForEndOfFrame();
        }

    }
}
