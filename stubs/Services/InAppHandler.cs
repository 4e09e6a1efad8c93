// Stand-in for the billing service (plain stand-in, no network, no store): it always answers
// unpaid, so nothing is bought or restored and every purchase ends in InAppCanceled. Only a
// test's own call may make it answer paid, by setting TestAnswerPaid.

using System;
using UnityEngine;

public class InAppHandler
{
	public static event Action<bool> AdStatusRecieved;
	public static event Action<int> CashPurchased;
	public static event Action InAppCanceled;

	/// <summary>
	/// Set only by tests: purchases and restores then answer paid.
	/// </summary>
	public static bool TestAnswerPaid;

	public static void initialize ()
	{
		Debug.Log ("Billing stand-in ready: purchases answer unpaid");
	}

	public static void Purchase_AdRemoval ()
	{
		if (TestAnswerPaid) {
			RaiseAdStatus (true);
		} else {
			Canceled ();
		}
	}

	/// <summary>
	/// Nothing was bought before, so nothing comes back.
	/// </summary>
	public static void RestorePurchases ()
	{
		RaiseAdStatus (TestAnswerPaid);
	}

	/// <summary>
	/// Buys an offer of coins (gold) or cash. Paid, the amount is credited and CashPurchased told.
	/// </summary>
	public static void PurchaseOffer (string productId, int amount, bool isCash)
	{
		Debug.Log ("Billing stand-in: purchase of " + productId);
		if (!TestAnswerPaid) {
			Canceled ();
			return;
		}
		if (isCash) {
			Constants.incrementPlayerCash (amount);
		} else {
			ServerPreference.AddGold (amount);
		}
		if (CashPurchased != null) {
			CashPurchased (amount);
		}
	}

	static void RaiseAdStatus (bool removed)
	{
		if (AdStatusRecieved != null) {
			AdStatusRecieved (removed);
		}
	}

	static void Canceled ()
	{
		Debug.Log ("Billing stand-in: purchase canceled (unpaid)");
		if (InAppCanceled != null) {
			InAppCanceled ();
		}
	}
}
