/*
 * Flies the object around origin on a circle of radius 65 at height 25, advancing angleStep
 * degrees each frame from 190 until the angle reaches 320. Then it tweens to 5 units beside the
 * player, drops, and lowers the camera over 3.5 seconds. When that tween completes it activates
 * the player, starts level movement and destroys itself. onceDone makes the tween toward the
 * player start only once.
 */
using UnityEngine;
using System.Collections;

public class MoveHeli : MonoBehaviour {

	public GameObject player;
	public GameObject level;
	public GameObject cam;
	
	private float rad;
	private float angle = 190;
	private float rotationAngle;
	private float angleStep;
	private float mpX;
	private float mpZ;
		
		
	public GameObject origin;
	private bool onceDone = false;
	
	// Use this for initialization
	void Start () {
		angleStep = 0.2f;
		onceDone = false;
	}

    void HeliReached()
    {
        LeanTween.moveLocalY(this.gameObject, 20.0f, 0.3f);
		StartCoroutine("Jump");
    }
		
	IEnumerator Jump()
	{
		yield return new WaitForSeconds(1.5f);
		LeanTween.moveLocalY(cam.gameObject, -15.0f, 3.5f).setOnComplete(onComplete).setEase(LeanTweenType.easeOutBack);
	}
	
	void onComplete()
	{
		player.gameObject.SetActive(true);
		level.gameObject.GetComponent<LevelSwitchHandler>().startMovement();
		Destroy(this.gameObject);
	}
	
	void LateUpdate()
	{
		if(angle < 320 && onceDone == false)
		{
			// At 0.2 degrees per frame the 130-degree arc takes 650 frames, so the circling time
			// depends on frame rate.
			rad = angle * (Mathf.PI / 180);
			mpX = origin.transform.position.x + 65 * Mathf.Cos (rad);
			mpZ = origin.transform.position.z  + 65 * Mathf.Sin (rad);
			
			Vector3 toPos = new Vector3(mpX, 25, mpZ);
			this.gameObject.transform.position = toPos;
			angle += angleStep;
			
			rotationAngle = Mathf.Atan2(this.transform.position.z , this.transform.position.x) * 180 / Mathf.PI;
			this.transform.localEulerAngles = new Vector3(0, -rotationAngle, 0);
		}else if(onceDone == false)
		{
            LeanTween.move(this.gameObject, new Vector3(player.gameObject.transform.position.x - 5, 20, player.gameObject.transform.position.z), 3F).setOnComplete(HeliReached);
			onceDone = true;
		}
	}
}
