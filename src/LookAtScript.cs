using UnityEngine;

public class LookAtScript : MonoBehaviour
{

    // Game Object that we will look at on every frame
    GameObject target;

    /// <summary>
    /// When false the object only yaws, keeping its own height in the target point.
    /// </summary>
    [SerializeField]
    private bool shoudLookAtY = false;

    // To kick in the above script or not. 
    public bool enable = true;

    // Use this for initialization
    void Start()
    {
        // The target is found here, and again in Update while there is none.
        target = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        // Rotation is skipped while enable is false.
        if (enable == false)
            return;

        if (target == null)
            target = GameObject.FindGameObjectWithTag("Player");
        if (target == null)
            return;

        Constants.DrawDebugLine(target.transform.position, this.transform.position);

        Vector3 target_pos = new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z);
        if (shoudLookAtY)
        {
            target_pos.y = target.transform.position.y;
        }

        this.transform.LookAt(target_pos);

    }
}
