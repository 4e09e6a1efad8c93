using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Error popup of a failed server call. It shows the server's message and keeps the call's retry,
/// which its retry button runs again.
/// </summary>
public class ErrorScreenHandler : MonoBehaviour
{
	public TextMesh messageText;
	
	private Action retry;
	
	public void ShowErrorScreen (string message, Action onRetry)
	{
		messageText.text = message;
		retry = onRetry;
		gameObject.SetActive (true);
	}
	
	/// <summary>
	/// The retry button's message. The screen hides before the call runs again, so a new failure
	/// can show it again with its own retry.
	/// </summary>
	void OnRetryPressed ()
	{
		gameObject.SetActive (false);
		retry ();
	}
}
