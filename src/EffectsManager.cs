using UnityEngine;

/// <summary>
/// The scene's one effects player; HealthController has it play a blast where each enemy dies.
/// </summary>
public class EffectsManager : MonoBehaviour {

	static EffectsManager instance;
	public GameObject blast;

	void Awake () {
		instance = this;
	}

	public static EffectsManager GetInstance () {
		return instance;
	}

	public void AnimateBlast (GameObject obj) {
		if (blast != null)
			Instantiate(blast, obj.transform.position, obj.transform.rotation);
	}
}
