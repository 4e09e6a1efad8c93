using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the gun upgrades bought in the store until they are sent. The game server has no
/// upgrade call, so sending applies them to the saved gun stats.
/// </summary>
public class ItemUpgradePanel : MonoBehaviour
{
	public NewStoreScript store;
	
	/// <summary>
	/// Gun index (from 0) and stat of each paid upgrade, in the order bought.
	/// </summary>
	private List<KeyValuePair<int, string>> pending = new List<KeyValuePair<int, string>> ();
	
	public void AddUpgrade (int gunIndex, string stat)
	{
		pending.Add (new KeyValuePair<int, string> (gunIndex, stat));
	}
	
	/// <summary>
	/// The shown gun is drawn again with its new stats; onDone may be null.
	/// </summary>
	public void SendItemsUpgradeRequest (Action onDone)
	{
		if (pending.Count > 0) {
			foreach (KeyValuePair<int, string> upgrade in pending) {
				PreferenceManager.addAirGunUpgrade (upgrade.Value, upgrade.Key);
			}
			pending.Clear ();
			store.ChangeGun (store.gunMoveCounter + 1);
		}
		if (onDone != null) {
			onDone ();
		}
	}
}
