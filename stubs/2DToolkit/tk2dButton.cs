// Stand-in for the 2D Toolkit asset's button: a press sends messageName to targetObject.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";

	// What a tap on the button does; called by the host or a test.
	public void Press()
	{
		if (targetObject != null && messageName != "") targetObject.SendMessage(messageName);
	}
}
