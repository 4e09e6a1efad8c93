using UnityEngine;
using System.Collections;

/// <summary>
/// Thrown up by the blast that kills it, the unit rises, slows and falls back to where it stood.
/// </summary>
public class jumpAndFall : MonoBehaviour {

	public float jumpSpeed = 10f;
	public float gravity = 20f;

	public void jump () {
		StartCoroutine(Jump());
	}

	IEnumerator Jump () {
		float groundY = transform.position.y;
		float speed = jumpSpeed;
		do
		{
			transform.position += Vector3.up * speed * Time.deltaTime;
			speed -= gravity * Time.deltaTime;
			yield return null;
		} while (transform.position.y > groundY);
		Vector3 landed = transform.position;
		landed.y = groundY;
		transform.position = landed;
	}
}
