/*
 * Steers a NavMeshAgent through TargetGO's transforms in order and ends the level at the last one.
 */
using UnityEngine;

public class MoveTowardsTargets : MonoBehaviour {
	
	Transform[] Targets;
	public GameObject TargetGO;
	int index;
	
	NavMeshAgent agent;
	
	public int distanceFromTarget = 10;
	HudScript hud;

	bool movement = true;
	
	// Use this for initialization
	void Start () {
		// TargetGO's own transform comes first, so the first stop is the parent's position.
		Targets = TargetGO.GetComponentsInChildren<Transform>();
		hud = FindObjectOfType<HudScript>();
		index = 0;
		agent = GetComponent<NavMeshAgent>();
		agent.SetDestination(Targets[index].position);
		gameObject.transform.LookAt(Targets[index].position);
	}
	
	void Update()
	{
		if(movement)
		{
			float currentDistance = Vector3.Distance(Targets[index].position, transform.position);
			
			if (currentDistance <= distanceFromTarget)
			{
				index++;
				// Once this runs, movement is false, so lvlComplete and the event fire only once.
				if(index == Targets.Length)
				{
					hud.lvlComplete();
					movement = false;
					agent.enabled = false;
					GAManager.LogDesignEvent("Mission"+Constants.Selected_Level+":Success");
				}
				else
				{
					agent.SetDestination(Targets[index].position);
					gameObject.transform.LookAt(Targets[index].position);
				}
			}
		}
	}
}
