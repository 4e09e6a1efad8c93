using UnityEngine;

/**
* This class uses the Upsight Unity SDK to implement the
* minimum functionality of the Upsight platform.
*/
public class UpsightAdmanager : MonoBehaviour
{
	/**
	* These app tokens and secrets are used to identify which app is active.
	* Get these tokens and secrets from the Upsight Developers Portal.
	*/
	public string androidAppToken;
	/// <summary>
	/// The secret fields are set in the inspector. Only the Android pair is passed to init below.
	/// </summary>
	public string androidAppSecret;
	public string iosAppToken;
	public string iosAppSecret;
	
	/*
	* This method keeps the UpsightAdmanager alive across scene changes.
	* It also initializes the Upsight platform and requests an app open.
	*/
	void Start ()
	{
		//Instruct Unity not to destroy the game object on scene changes
		DontDestroyOnLoad (this.gameObject);
		
		//initialize Upsight (Sets up the tokens and secrets)
		//this method should be called once per app launch
		Upsight.init(androidAppToken, androidAppSecret, null);

		//request an open to check for active placements
		Upsight.requestAppOpen();
	}
	
	/**
	* Calling this method makes a content request with the specified
	* placement identifier.
	*/
	public void SendContentRequest(string placement) {
		Upsight.sendContentRequest (placement, true, true, null);
		Debug.Log ("+++++++++++++++++++++++++++++++++++++ showing UpSight Placement : " + placement);
	}
	
	/// <summary>
	/// Resuming from the background counts as a new app open, so placements are requested again.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus){
			Upsight.requestAppOpen();
		}
	} 

	void Update () {
	}
}
