using UnityEngine;

/// <summary>
/// Drives a soldier's Animator by a numbered state (HealthControllerHeli sets 10 when it dies).
/// </summary>
public class SoldierAnimScript : MonoBehaviour {

	public Animator animator;
	public int animState;

	public void setAnimState (int state) {
		animState = state;
		animator.SetInteger("AnimState", state);
	}
}
