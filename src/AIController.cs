/*
 * Drives an enemy unit toward whatever courier or player collider stays inside its trigger, aims
 * its turret and fires through tankController. Start caches the NavMeshAgent and home position,
 * detects a courier level when any courier-tagged object exists, and seeds the reload timers.
 * OnTriggerStay locks onto the first courier or player collider and ignores every other collider
 * until OnTriggerExit releases it. The player leaving also sends the agent home. Boss units run a
 * separate branch with one timer per entry of BossRocketControllers. RandomPoint supplies wander
 * destinations for enemy-tagged units.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
    public GameObject tankObject;
    public ShipController tankController;
    public GameObject turret;
    /// <summary>
    /// The help and batch fields below are read from HealthController: a damaged or dying unit uses
    /// its own batchId, or batchIdForHelp, to choose which canGoForHelp units are sent to the
    /// player.
    /// </summary>
    public bool canTriggerOnHit;
    public bool canCallForHelp;
    public int minHealthForHelp;
    public bool canGoForHelp;
    public int batchId;
    public bool helperIsDifferentBatch;
    public int batchIdForHelp = 1;
    public bool callHelpAfterDeath;

    NavMeshAgent agent;

    Vector3 defaultLocation;
    public float reloadTime = 5f;

    float lastTime;

    public bool IsBoss;
    public RocketController[] BossRocketControllers;
    float[] LastTime;
    public float TimeFromReload = 0;
    public bool IsTank = true;
    private float range = 75.0f;

    void Start()
    {
        // FindGameObjectWithTag returns null when nothing carries the tag, so isCourrierLevel
        // stays false on levels without a courier.
        courrierShip = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_COURRIER);

        if (courrierShip)
        {
            this.isCourrierLevel = true;
        }
        agent = tankObject.GetComponent<NavMeshAgent>();
        defaultLocation = tankObject.transform.position;

        // lastTime counts up and a shot needs lastTime > reloadTime, so seeding it at reloadTime -
        // TimeFromReload sets the delay before the first shot; with reloadTime 5 and
        // TimeFromReload 2 it starts at 3 and the first shot comes about 2 seconds after the
        // target is in range.
        lastTime = this.reloadTime - this.TimeFromReload;
        // BossRocketControllers.Length is read here for every unit, so the array must be assigned
        // even when IsBoss is false.
        LastTime = new float[BossRocketControllers.Length];
        for (int i = 0; i < BossRocketControllers.Length; i++)
        {
            // Staggers the boss rockets by 4 seconds each; with reloadTime 5 the timers start at
            // 5, 1, -3, so rocket 0 fires almost at once, rocket 1 after about 4 seconds and
            // rocket 2 after about 8.
            LastTime[i] = this.reloadTime - 4f * i;
        }
    }

    private bool isCourrierLevel;
    private GameObject courrierShip;

    void MoveToDefaultLocation()
    {
        // The guard skips units that have no agent or a disabled one.
        if (agent && agent.enabled)agent.SetDestination(defaultLocation);
    }

    Collider target;
    Camera MainCamera;

    void OnTriggerExit(Collider other)
    {
        // Clearing the lock lets the next OnTriggerStay pick a new courier or player collider.
        if (target == other)
        {
            target = null;
        }
        // Only the player leaving sends the unit home; a departing courier just releases the lock.
        if (other.gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
        {
            Debug.Log("trigger exit");
            MoveToDefaultLocation();
        }
    }

    void OnTriggerStay(Collider other)
    {
        {
            // The first courier or player collider seen becomes the locked target, and any other
            // collider returns early while one is locked. A collider with neither tag still falls
            // through, but every branch below tests the tag again.
            if (target == null)
            {
                if (other.gameObject.CompareTag(Constants.TANK3D_TAG_COURRIER) ||
                    other.gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
                {
                    target = other;
                }
            }
            else if (target != other)
            {
                return;
            }
        }


        if (!IsBoss)
        {
            if (!isCourrierLevel)
            {
                if (other.CompareTag(Constants.TANK3D_TAG_PLAYER))
                {
                    // The reload timer only advances while the player stays in the trigger, so
                    // time spent out of range does not count toward the next shot.
                    lastTime += 1 * Time.deltaTime;
                    if (tankObject.CompareTag(Constants.TANK3D_TAG_AIRATTACK))
                    {
                        if (agent && agent.enabled)agent.SetDestination(other.transform.position);
                    }
                    if (tankObject.CompareTag(Constants.TANK3D_TAG_ENEMY))
                    {
                        // Enemy-tagged units pick a new destination once they come within
                        // stoppingDistance + 5 of the current one, so they keep moving around the
                        // area in front of the camera instead of driving at the player.
                        if (agent && agent.remainingDistance < agent.stoppingDistance + 5.0f)
                        {
                            if (!MainCamera)
                            {
                                // The camera is looked up once and cached on first use.
                                MainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
                            }
                            Vector3 point = Vector3.zero;
                            if (RandomPoint(MainCamera.transform.position + MainCamera.transform.forward * 50.0f, range, out point))//some random position around a point 50 units in front of the camera
                            {
                                agent.SetDestination(point);
                            }
                        }
                    }
                    float TurretRotationSpeed = 2;
                    Quaternion lookRotation = Quaternion.LookRotation(other.transform.position - turret.transform.position);
                    // A Slerp fraction of deltaTime * 2 covers only a part of the remaining angle
                    // on each call, so the turret closes in on the target and slows as it nears
                    // it.
                    turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, lookRotation, (Time.deltaTime) * TurretRotationSpeed);

                    RaycastHit hit;
                    Vector3 fwd = turret.transform.TransformDirection(Vector3.forward);

                    // The ray follows the turret's actual forward axis, so a shot needs the turret
                    // to point at the player with nothing closer in the way. Being inside the
                    // trigger is not enough.
                    if (Physics.Raycast(turret.transform.position, fwd, out hit))
                    {
                        if (hit.collider.CompareTag(Constants.TANK3D_TAG_PLAYER))	//firing ground rockets
                            if (lastTime > reloadTime)
                            {
                                // The timer resets before the IsTank check, so a unit that is not
                                // a tank still runs its reload cycle but never fires.
                                lastTime = 0;
                                if (IsTank)
                                    tankController.fireRocket();
                            }
                    }
                }
            }
            else if (other.CompareTag(Constants.TANK3D_TAG_COURRIER) ||
                     other.CompareTag(Constants.TANK3D_TAG_PLAYER))
            {
                // On courier levels the unit chases and shoots whichever of the courier or the
                // player it has locked onto.
                lastTime += 1 * Time.deltaTime;
                if (agent && agent.enabled) agent.SetDestination(other.transform.position);
                if (lastTime > reloadTime && agent && agent.enabled) agent.SetDestination(other.transform.position);

                float TurretRotationSpeed = 2;
                Quaternion lookRotation = Quaternion.LookRotation(other.transform.position - turret.transform.position);
                turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, lookRotation, (Time.deltaTime) * TurretRotationSpeed);

                RaycastHit hit;
                Vector3 fwd = turret.transform.TransformDirection(Vector3.forward);

                if (Physics.Raycast(turret.transform.position, fwd, out hit))
                {
                    if (hit.collider.CompareTag(Constants.TANK3D_TAG_COURRIER) ||
                        hit.collider.CompareTag(Constants.TANK3D_TAG_PLAYER))	//firing ground rockets
                    {
                        if (lastTime > reloadTime)
                        {
                            lastTime = 0;
                            if (IsTank)
                                tankController.fireRocket();
                        }
                    }
                }
            }
        }
        else
        {
            if (other.CompareTag(Constants.TANK3D_TAG_PLAYER))
            {
                // Each boss rocket keeps its own timer in LastTime, and all of them advance
                // together while the player is in range.
                for (int i = 0; i < BossRocketControllers.Length; i++)
                {
                    LastTime[i] += 1 * Time.deltaTime;
                    if (agent && agent.enabled) agent.SetDestination(other.transform.position);
                    if (LastTime[i] > reloadTime && agent && agent.enabled) agent.SetDestination(other.transform.position);
                }

                float TurretRotationSpeed = 5;
                Quaternion lookRotation;

                // The old rotation is saved so that only the slerped yaw is kept: x and z come
                // back from temp and the boss turret turns only about the vertical axis, at the
                // faster rate of 5.
                Quaternion temp = turret.transform.rotation;
                lookRotation = Quaternion.LookRotation(other.transform.position - turret.transform.position);
                turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, lookRotation,
                                                             (Time.deltaTime) * TurretRotationSpeed);
                turret.transform.rotation = Quaternion.Euler(temp.eulerAngles.x,
                                                             turret.transform.rotation.eulerAngles.y,
                                                             temp.eulerAngles.z);


                // Each rocket casts along its own forward axis. A hit on the player fires once
                // that rocket's timer has passed reloadTime, through the shared tankController.
                // Any other hit, or no hit, turns that rocket toward the player instead.
                for (int j = 0; j < BossRocketControllers.Length; j++)
                {
                    RaycastHit hit;
                    Vector3 fwd = BossRocketControllers[j].transform.TransformDirection(Vector3.forward);
                    if (Physics.Raycast(BossRocketControllers[j].transform.position, fwd, out hit))
                    {
                        if (hit.collider.CompareTag(Constants.TANK3D_TAG_PLAYER))	//firing ground rockets
                        {
                            if (LastTime[j] > reloadTime)
                            {
                                LastTime[j] = 0;
                                if (IsTank)
                                    tankController.fireRocket();
                            }
                        }
                        else
                        {
                            lookRotation = Quaternion.LookRotation(other.transform.position - BossRocketControllers[j].transform.position);
                            BossRocketControllers[j].transform.rotation = Quaternion.Slerp(BossRocketControllers[j].transform.rotation, lookRotation,
                                                                                           (Time.deltaTime) * TurretRotationSpeed);
                        }
                    }
                    else
                    {
                        lookRotation = Quaternion.LookRotation(other.transform.position - BossRocketControllers[j].transform.position);
                        BossRocketControllers[j].transform.rotation = Quaternion.Slerp(BossRocketControllers[j].transform.rotation, lookRotation,
                                                                                           (Time.deltaTime) * TurretRotationSpeed);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes up to 30 attempts, each taking a random point inside a sphere of the given radius
    /// around center and snapping it to the NavMesh within 1 unit (area mask 1). It returns the
    /// first point that snaps. If all attempts fail it returns false and Vector3.zero. The range
    /// parameter hides the field of the same name, which the caller passes in (75).
    /// </summary>
    bool RandomPoint(Vector3 center, float range, out Vector3 result) {
        for (int i = 0; i < 30; i++) {
            Vector3 randomPoint = center + Random.insideUnitSphere * range;
            NavMeshHit hit;
            if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, 1)) {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }
}
