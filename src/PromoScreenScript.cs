/*
 * Drives a discounted-weapon offer. Start ends the promo if the weapon is already unlocked. After
 * a game played with the promo it shows the offer dialogue once and stores an expiry one hour
 * ahead. While the stored expiry is still ahead, it shows a countdown button. The dialogue methods
 * move tweened panels, toggle main-menu input and log analytics events built on the shared
 * IAPEventFlowString. Buying goes through the server; on a shortage, ShowInapp preselects an
 * in-app offer and sets the store opening to run when InAppHandler reports a cancel.
 */
using UnityEngine;
using System.Collections;
using System;

public class PromoScreenScript : MonoBehaviour 
{
	public const int PROMO_DURATION_HOURS = 1;
	
	public AnimateTweenUsingPositionArray 	self;
	public AnimateTweenUsingPositionArray 	confirmDialogue;
	public MainMenu							mainmenu;
	public NewStoreScript					store;
	public TextMesh							orignalCost;
	public TextMesh							newCost;
	public TextMesh							name;
	public TextMesh							clip;
	public TextMesh							stablitiy;
	public TextMesh							damage;
	public TextMesh							zoom;
	public GameObject						promoButton;
	public GameObject						label;

	/// <summary>
	/// Seconds left on the offer; Start replaces this with the time to the stored expiry before the
	/// countdown uses it.
	/// </summary>
	private int promoTimer = 12*60*60;
	private Action inAppCanceled;
	// Use this for initialization
	void Start () {

		// Weapon ids are 1-based; an owned discounted weapon ends the promo and skips both the
		// dialogue and the countdown.
		if((Constants.discountedWeaponInfo != null)&&  Constants.getIsGunUnLocked((int) Constants.discountedWeaponInfo.id)){
			Constants.shouldShowPromoWeapon = false;
			return;
		}

		// Clearing these flags first makes the automatic dialogue appear once per promo game. The
		// expiry is saved before the countdown check below reads the stored timer.
		if(Constants.hasPlayedWithPromo && Constants.shouldShowPromoWeapon){
			Constants.hasPlayedWithPromo = false;
			Constants.shouldShowPromoWeapon = false;
			Constants.ShouldShowLevelUp = false;
			Constants.retryWithPromoTank = false;
			orignalCost.text = Constants.discountedWeaponInfo.buyingAmount.ToString();
			newCost.text = Constants.discountedWeaponInfo.discountedbuyingAmount.ToString();
			name.text = Constants.discountedWeaponInfo.name;
			UpdateGunsStats((int)Constants.discountedWeaponInfo.id - 1);
			mainmenu.SetIgnoreInput(true);
			Show();
			DateTime dt = DateTime.Now.AddHours(PROMO_DURATION_HOURS);
			PreferenceManager.setPromoTimer(dt);
		}

		// An expiry equal to MinValue counts as none. Otherwise the whole seconds left are used;
		// e.g. an expiry 59 min 30 s ahead gives 3570.
		if(PreferenceManager.getPromoTimer() == DateTime.MinValue)
			return;
		promoTimer = (int) (PreferenceManager.getPromoTimer() - DateTime.Now).TotalSeconds;
			if(promoTimer > 0  && Constants.discountedWeaponInfo != null){
			promoButton.GetComponent<tk2dButton>().targetObject = this.gameObject;
			promoButton.SetActive(true);
			label.SetActive(true);
			StartCoroutine("timer");
		}
	}

	/// <summary>
	/// Ticks down once a second and hides the button and label at zero; e.g. 3570 becomes 3569,
	/// shown as 59:29.
	/// </summary>
	IEnumerator timer(){
		while(true){
		yield return new WaitForSeconds(1.0f);
		promoTimer--;
		int secs = promoTimer;
		secs %= 3600;
		int min = secs/60;
		int sec = secs % 60;
		// Only minutes and seconds are shown, which is fine while the offer lasts one hour.
		promoButton.GetComponentInChildren<TextMesh>().text = min.ToString("D2") + ":" + sec.ToString("D2");
		if(promoTimer <= 0){
			promoButton.SetActive(false);
			label.SetActive(false);
			break;
		}
	}
	}

	/// <summary>
	/// ConfirmDontHide first moves the confirm panel away and logs under the previous flow string,
	/// then the flow restarts for this entry point.
	/// </summary>
	public void PromoButtonPressed(){
		orignalCost.text = Constants.discountedWeaponInfo.buyingAmount.ToString();
		newCost.text = Constants.discountedWeaponInfo.discountedbuyingAmount.ToString();
		name.text = Constants.discountedWeaponInfo.name;
		UpdateGunsStats((int)Constants.discountedWeaponInfo.id - 1);
		ConfirmDontHide();
		Constants.IAPEventFlowString = "Promo:TryNow:Result";
		Show();
		mainmenu.SetIgnoreInput(true);
	}

	/// <summary>
	/// A promo flow string is extended and any other is replaced; e.g. Promo:TryNow:Result becomes
	/// Promo:TryNow:Result:BuyDialogue. Position 0 brings the panel in.
	/// </summary>
	public void Show(){

		if(Constants.IAPEventFlowString.Contains("Promo")){
			Constants.IAPEventFlowString+=":BuyDialogue";
		}else {
			Constants.IAPEventFlowString = "BuyDialogue";
		}
		GAManager.LogDesignEvent(Constants.IAPEventFlowString);
		self.MoveToPostion(0);
	}
	
	/// <summary>
	/// This brings in the confirm-close panel rather than closing the offer; ConfirmHide then
	/// closes the offer, and ConfirmDontHide closes only the confirm panel.
	/// </summary>
	public void Hide(){
		confirmDialogue.MoveToPostion(0);
		GAManager.LogDesignEvent(Constants.IAPEventFlowString+":Close");
		GAManager.LogDesignEvent(Constants.IAPEventFlowString+":Close:CloseConfirmDialogue");
   	}

   	public void ConfirmHide(){
   		self.MoveToPostion(1);
   		PreferenceManager.setIsPromoShown();
		GAManager.LogDesignEvent(Constants.IAPEventFlowString+":Close:CloseConfirmDialogue:CloseConfirm");
		mainmenu.SetIgnoreInput(false);

   	}

   	/// <summary>
   	/// Used after a purchase: it takes the same closing steps without the close-confirm analytics
   	/// event, and the argument is not read.
   	/// </summary>
   	public void ConfirmHide(bool fromPurchase){
   		self.MoveToPostion(1);
   		PreferenceManager.setIsPromoShown();
		mainmenu.SetIgnoreInput(false);

   	}

   	public void ConfirmDontHide(){
		GAManager.LogDesignEvent(Constants.IAPEventFlowString+":Close:CloseConfirmDialogue:CloseCancel");
		confirmDialogue.MoveToPostion(1);
		mainmenu.SetIgnoreInput(false);
   	}

   	/// <summary>
   	/// The flow string gets :Buy before logging. The connecting screen is hidden in the callback
   	/// once the status has been handled.
   	/// </summary>
   	public void OnBuyPressed_Old()
    {
		Constants.IAPEventFlowString+=":Buy";
		GAManager.LogDesignEvent(Constants.IAPEventFlowString);

		int gunMoveCounter = (int)Constants.discountedWeaponInfo.id - 1;
		// The server takes the 1-based weapon id. The local unlock and the change to coins or cash
		// (by the gun's price type) only happen on Success.
		ServerCallHandler.BuyWeapon (this, gunMoveCounter + 1, 1, (ServerConstants.ResponceStatusCodes code, string msg, int itemID) => {
			switch(code) {
			case ServerConstants.ResponceStatusCodes.Success:
				// On success the store buttons switch from buy to equip, and the countdown stops
				// because the offer is taken.
				Constants.setIsGunUnLocked(gunMoveCounter + 1, true);
				NewStoreScript.PayGunPrice (gunMoveCounter, (int) Constants.discountedWeaponInfo.discountedbuyingAmount);
				mainmenu.reloadCash();
				store.PlayGunBuySound();
				ConfirmHide(true);
				promoButton.SetActive(false);
				label.SetActive(false);
				store.ButtonBuyGun.SetActive(false);
				store.BuyGunPanel.gameObject.SetActive(false);
				store.ButtonquipGun.SetActive(true);
				StopCoroutine("timer");
				Constants.IAPEventFlowString+=":Success";
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				break;
			// Cash or gold shortage: the lambda that opens the IAP screen on the matching tab runs
			// only when InAppHandler raises InAppCanceled.
			case ServerConstants.ResponceStatusCodes.StoreNotEnoughCash:
				ShowInapp(()=>{
					mainmenu.isIAPView = true;
					Constants.CashSelected = true;
					AdManager.ShowPHContent("iap_open");
					store.IAPScreen.MoveToPostion(0, false, 0f, () => {
						store.IAPScreen.SendMessage("onGetCashNoGa");
					});
				});
				break;
			case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
				ShowInapp(()=>{
					mainmenu.isIAPView = true;
					Constants.CashSelected = false;
					AdManager.ShowPHContent("iap_open");
					store.IAPScreen.MoveToPostion(0, false, 0f, () => {
						store.IAPScreen.SendMessage("onGetCoinsNoGa");
					});
				});
				break;
			default:
				// Other statuses show the server message with a retry that runs the whole purchase
				// again, adding another :Buy to the flow string.
				mainmenu.errorScreen.ShowErrorScreen(msg, () => { OnBuyPressed_Old(); });
				break;
			}
			mainmenu.HideConnectingScreen();
		});
		mainmenu.ShowConnectingScreen("Purchasing");
    }

    private void UpdateGunsStats(int index)
    {
    	stablitiy.text 	= PreferenceManager.getAirGunStability(index).ToString();
    	zoom.text 		= PreferenceManager.getAirGunZoom(index).ToString();
    	damage.text 	= PreferenceManager.getAirGunDamage(index).ToString();
    	clip.text 		= PreferenceManager.getAirGunCapacity(index).ToString();
    }

	void ShowInapp(Action openInapp){
		int gunMoveCounter = (int)Constants.discountedWeaponInfo.id - 1;
		int buyingAmount = (int) Constants.discountedWeaponInfo.discountedbuyingAmount;
		// Price type 2 is treated as coins; every other type takes the cash branch.
		bool coinFlag = (STATCONSTANTS.gunPurchasePriceType[gunMoveCounter] == 2);//Coins
		if(coinFlag){
			Constants.CashSelected = false;
			// Picks the first offer, smallest top-up first, whose top-up covers the gap. E.g. 100
			// coins against a price of 120 fails +15 (115) and passes +30 (130), so Offer2 is
			// chosen.
			if (Constants.getPlayerCoins () + 15 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer1Selected");
			else if (Constants.getPlayerCoins () + 30 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer2Selected");
			else if (Constants.getPlayerCoins () + 80 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer3Selected");
			else if (Constants.getPlayerCoins () + 165 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer4Selected");
			else if (Constants.getPlayerCoins () + 250 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer5Selected");
			else if (Constants.getPlayerCoins () + 520 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer6Selected");
			else if (Constants.getPlayerCoins () + 900 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer6aSelected");
			else
				store.IAPScreen.SendMessage ("Offer6bSelected");
		} else {
			Constants.CashSelected = true;
			// The same ladder for cash; if even the largest top-up falls short, the final else
			// still selects an offer.
			if (Constants.getPlayerCash () + 3750 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer7Selected");
			else if (Constants.getPlayerCash () + 7500 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer8Selected");
			else if (Constants.getPlayerCash () + 20000 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer9Selected");
			else if (Constants.getPlayerCash () + 41250 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer10Selected");
			else if (Constants.getPlayerCash () + 62500 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer11Selected");
			else if (Constants.getPlayerCash () + 130000 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer12Selected");
			else if (Constants.getPlayerCash () + 225000 >= buyingAmount)
				store.IAPScreen.SendMessage ("Offer12aSelected");
			else
				store.IAPScreen.SendMessage ("Offer12bSelected");
		}
		// One handler at a time: an earlier attempt's is replaced, and this one removes itself when
		// it runs, so a cancel opens the store once.
		InAppHandler.InAppCanceled -= inAppCanceled;
		inAppCanceled = () => {
			InAppHandler.InAppCanceled -= inAppCanceled;
			openInapp();
		};
		InAppHandler.InAppCanceled += inAppCanceled;
	}
}
