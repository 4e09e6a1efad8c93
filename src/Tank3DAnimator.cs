/*
 * Shows the arrows one by one, ArrowsPerSecond per second. Once the last is shown, all are hidden
 * and the cycle starts over. While disabled, every arrow stays visible.
 */
using UnityEngine;
using System.Collections;

public class Tank3DAnimator : MonoBehaviour
{
	public Transform[] Arrows;
	public int ArrowsPerSecond;
	void OnEnable(){
		HideArrows ();
		StartCoroutine (AnimateArrows ());
	}
	void OnDisable(){
		foreach (Transform Arrow in Arrows) {
			if(Arrow!=null)
				Arrow.gameObject.SetActive(true);
		}
	}
	IEnumerator AnimateArrows(){
		int index = 0;
		while (true) {
			// At 4 per second, each arrow appears 0.25 s after the previous one.
			yield return new WaitForSeconds (1f/ArrowsPerSecond);
            Arrows[index++].gameObject.SetActive(true);
			if(index==Arrows.Length){
				index = 0;
				HideArrows();
			}
		}
	}
	void HideArrows(){
		foreach (Transform Arrow in Arrows) {
			Arrow.gameObject.SetActive(false);
		}
	}
	void Start ()
    {
	}

    void Update()
    {

	}
}
