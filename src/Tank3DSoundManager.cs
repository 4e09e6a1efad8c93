/*
 * Plays and stops one AudioSource per Sound value, and Play does nothing unless PreferenceManager
 * reports sound on.
 */
using UnityEngine;
using System.Collections;

public class Tank3DSoundManager : MonoBehaviour
{
	public AudioSource TurretFire,TankFire,HitExplosion,Garage,TankMove,Purchase;
	public enum Sound{TurretFire,TankFire,HitExplosion,Garage,TankMove,Purchase}
	float MoveVolume=0.6f;
	void Start ()
    {
	}

	void Update ()
    {
	}
	public void Play (Sound sound)
    {
        if (!PreferenceManager.getSoundStatus())
        {
            return;
        }

		try
        {
			if (sound == Sound.TurretFire)
				TurretFire.PlayOneShot (TurretFire.clip);
			if (sound == Sound.TankFire)
				TankFire.PlayOneShot (TankFire.clip);
			if (sound == Sound.HitExplosion)
				HitExplosion.PlayOneShot (HitExplosion.clip);
			// Garage plays twice: 0.5 s after the call and again 3 s later.
			if (sound == Sound.Garage)
                StartCoroutine(DelayedPlay(Garage,0.5f, 3f));

			// The engine loop starts only if it is not already playing, so repeated calls do not
			// restart it.
			if(sound==Sound.TankMove)
				if(!TankMove.isPlaying)
					TankMove.Play ();
            if (sound == Sound.Purchase)
                Purchase.PlayOneShot(Purchase.clip);
		}
		catch (System.Exception ex)
        {
			// Errors, such as an unassigned source, are logged here instead of reaching the
			// caller.
			Debug.Log (ex.Message);
		}
	}

    IEnumerator DelayedPlay(AudioSource clip,float time,float time2)
    {
        yield return new WaitForSeconds(time);
		clip.PlayOneShot (clip.clip);
        yield return new WaitForSeconds(time2);
		clip.PlayOneShot (clip.clip);
    }
	public void Stop (Sound sound)
    {
		try
        {
			if (sound == Sound.TurretFire)
				TurretFire.Stop ();
			if (sound == Sound.TankFire)
				TankFire.Stop ();
			if (sound == Sound.HitExplosion)
				HitExplosion.Stop ();
			if (sound == Sound.Garage)
				Garage.Stop ();
			if(sound==Sound.TankMove)
				TankMove.Stop ();
		}
		catch (System.Exception ex)
        {
			Debug.Log (ex.Message);
		}
	}
    
}
