using UnityEngine;
using System.Collections;

/// <summary>
/// The purchase screen, on the object that MainMenu.IAPScreen moves. Offers 1 to 6b sell coins
/// and 7 to 12b cash; an offer's message selects it and buys it through billing.
/// </summary>
public class IAPScreenHandler : MonoBehaviour
{
	public MainMenu mainMenu;
	
	public GameObject backButton;
	
	public GameObject coinOffers;
	
	public GameObject cashOffers;
	
	public string[] offerIds = { "Offer1", "Offer2", "Offer3", "Offer4", "Offer5", "Offer6", "Offer6a", "Offer6b",
		"Offer7", "Offer8", "Offer9", "Offer10", "Offer11", "Offer12", "Offer12a", "Offer12b" };
	
	public int[] offerAmounts = { 15, 30, 80, 165, 250, 520, 900, 2000,
		3750, 7500, 20000, 41250, 62500, 130000, 225000, 500000 };
	
	const int FIRST_CASH_OFFER = 8;
	
	public int selectedOffer = -1;
	
	void EnableBackBtn ()
	{
		backButton.SetActive (true);
	}
	
	void onBACK ()
	{
		backButton.SetActive (false);
		GetComponent<AnimateTweenUsingPositionArray> ().MoveToPostion (1);
		mainMenu.isIAPView = false;
	}
	
	void onGetCashNoGa ()
	{
		Constants.CashSelected = true;
		cashOffers.SetActive (true);
		coinOffers.SetActive (false);
	}
	
	void onGetCoinsNoGa ()
	{
		Constants.CashSelected = false;
		coinOffers.SetActive (true);
		cashOffers.SetActive (false);
	}
	
	void Offer1Selected () { SelectOffer (0); }
	void Offer2Selected () { SelectOffer (1); }
	void Offer3Selected () { SelectOffer (2); }
	void Offer4Selected () { SelectOffer (3); }
	void Offer5Selected () { SelectOffer (4); }
	void Offer6Selected () { SelectOffer (5); }
	void Offer6aSelected () { SelectOffer (6); }
	void Offer6bSelected () { SelectOffer (7); }
	void Offer7Selected () { SelectOffer (8); }
	void Offer8Selected () { SelectOffer (9); }
	void Offer9Selected () { SelectOffer (10); }
	void Offer10Selected () { SelectOffer (11); }
	void Offer11Selected () { SelectOffer (12); }
	void Offer12Selected () { SelectOffer (13); }
	void Offer12aSelected () { SelectOffer (14); }
	void Offer12bSelected () { SelectOffer (15); }
	
	/// <summary>
	/// The offer is shown selected on its page at once, and goes to billing on the next frame:
	/// the sender first sets up its answer to a cancelled purchase (PromoScreenScript adds its
	/// InAppCanceled handler after sending the message).
	/// </summary>
	void SelectOffer (int index)
	{
		selectedOffer = index;
		if (index >= FIRST_CASH_OFFER) {
			onGetCashNoGa ();
		} else {
			onGetCoinsNoGa ();
		}
		StartCoroutine (BuySelectedOffer ());
	}
	
	IEnumerator BuySelectedOffer ()
	{
		yield return null;
		InAppHandler.PurchaseOffer (offerIds [selectedOffer], offerAmounts [selectedOffer], selectedOffer >= FIRST_CASH_OFFER);
	}
}
