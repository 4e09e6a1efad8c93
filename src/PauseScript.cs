using UnityEngine;

/// <summary>
/// Pause menu buttons. The handlers are empty here.
/// </summary>
public class PauseScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnHome(){
	}
	
	public void OnStore(){

	}
	
	public void OnContinue(){
	}
}
