using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Slides a menu panel between the local positions of positionTarget: by the menu's use, 0 is the
/// shown place and 1 the hidden one (the store camera keeps more stops). Each move waits its
/// delay, tweens over time and then calls its callback, which the menu's flow waits on.
/// </summary>
public class AnimateTweenUsingPositionArray : MonoBehaviour
{
	public Vector3[] positionTarget;
	
	public float time = 0.5f;
	
	public void MoveToPostion (int index)
	{
		MoveToPostion (index, false, 0f, null);
	}
	
	public void MoveToPostion (int index, bool disableOnComplete, float delay)
	{
		MoveToPostion (index, disableOnComplete, delay, null);
	}
	
	/// <summary>
	/// With disableOnComplete the object is turned off once it arrives, as the tutorial panels
	/// are after moving out; the menu turns them on again before it moves them in.
	/// </summary>
	public void MoveToPostion (int index, bool disableOnComplete, float delay, Action onComplete)
	{
		LeanTween.moveLocal (gameObject, positionTarget [index], time).setDelay (delay).setOnComplete (delegate {
			if (disableOnComplete) {
				gameObject.SetActive (false);
			}
			if (onComplete != null) {
				onComplete ();
			}
		});
	}
}
