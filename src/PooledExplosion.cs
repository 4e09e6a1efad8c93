using UnityEngine;

/// <summary>
/// On the explosion prefab: plays its particles and its sound (when sounds are on) as it wakes.
/// The pool hands out reused copies that do not wake again, so BulletScript sends them "Awake".
/// </summary>
public class PooledExplosion : MonoBehaviour {

	void Awake () {
		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (particles != null) particles.Play();
		Methods.playSound(GetComponent<AudioSource>());
	}
}
