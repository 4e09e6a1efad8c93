using UnityEngine;
using System.Collections;

/// <summary>
/// The gun store: shows one gun of guns with its stats, buys and equips it, and sells its
/// upgrades for cash. Guns are numbered from 1 outside; gunMoveCounter counts from 0.
/// </summary>
public class NewStoreScript : MonoBehaviour
{
	public MainMenu mainMenu;
	
	public AnimateTweenUsingPositionArray IAPScreen;
	
	public AnimateTweenUsingPositionArray upgradeButtonsPanel;
	
	public GameObject[] guns;
	
	public TextMesh stabilityText;
	
	public TextMesh zoomText;
	
	public TextMesh damageText;
	
	public TextMesh clipText;
	
	public TextMesh priceText;
	
	public GameObject ButtonBuyGun;
	
	public Transform BuyGunPanel;
	
	/// <summary>
	/// The same button as MainMenu.equipButton.
	/// </summary>
	public GameObject ButtonquipGun;
	
	public AudioSource gunBuySound;
	
	public int upgradeCost = 500;
	
	public int gunMoveCounter;
	
	void Rifle1 () { ChangeGun (1); }
	void Rifle2 () { ChangeGun (2); }
	void Rifle3 () { ChangeGun (3); }
	void Rifle4 () { ChangeGun (4); }
	void Rifle5 () { ChangeGun (5); }
	void Rifle6 () { ChangeGun (6); }
	void Rifle7 () { ChangeGun (7); }
	void Rifle8 () { ChangeGun (8); }
	
	/// <summary>
	/// A locked gun shows its price and the buy button; an owned one the equip / equipped state.
	/// </summary>
	public void ChangeGun (int gun)
	{
		gunMoveCounter = gun - 1;
		for (int i = 0; i < guns.Length; i++) {
			guns [i].SetActive (i == gunMoveCounter);
		}
		stabilityText.text = PreferenceManager.getAirGunStability (gunMoveCounter).ToString ();
		zoomText.text = PreferenceManager.getAirGunZoom (gunMoveCounter).ToString ();
		damageText.text = PreferenceManager.getAirGunDamage (gunMoveCounter).ToString ();
		clipText.text = PreferenceManager.getAirGunCapacity (gunMoveCounter).ToString ();
		priceText.text = STATCONSTANTS.gunPurchasePrice [gunMoveCounter].ToString ();
		bool owned = Constants.getIsGunUnLocked (gun);
		ButtonBuyGun.SetActive (!owned);
		BuyGunPanel.gameObject.SetActive (!owned);
		ButtonquipGun.SetActive (owned);
		mainMenu.equippedButton.SetActive (false);
		mainMenu.setIsGunSelected ();
	}
	
	void OnSelectedGunUpgrade ()
	{
		upgradeButtonsPanel.MoveToPostion (0);
	}
	
	public void resetUpgradeButtonsPanel ()
	{
		upgradeButtonsPanel.MoveToPostion (1);
	}
	
	void upgradeDamage () { Upgrade ("Damage"); }
	void upgradeStability () { Upgrade ("Stability"); }
	void upgradeZoom () { Upgrade ("Zoom"); }
	void upgradeClipSize () { Upgrade ("Capacity"); }
	
	/// <summary>
	/// The cash is taken now; the stat rises when the upgrade panel sends its list.
	/// </summary>
	void Upgrade (string stat)
	{
		if (Constants.getPlayerCash () < upgradeCost) {
			ShowInAppPanel (false);
			return;
		}
		Constants.incrementPlayerCash (-upgradeCost);
		mainMenu.reloadCash ();
		mainMenu.UpgradePanel.AddUpgrade (gunMoveCounter, stat);
	}
	
	/// <summary>
	/// Opens the purchase screen on its coins or its cash offers.
	/// </summary>
	public void ShowInAppPanel (bool coins)
	{
		mainMenu.isIAPView = true;
		Constants.CashSelected = !coins;
		IAPScreen.MoveToPostion (0, false, 0f, delegate {
			IAPScreen.SendMessage ("EnableBackBtn");
			IAPScreen.SendMessage (coins ? "onGetCoinsNoGa" : "onGetCashNoGa");
		});
	}
	
	public void PlayGunBuySound ()
	{
		Methods.playSound (gunBuySound);
	}
	
	/// <summary>
	/// The buy button's message. The server checks the price; the gun's currency is paid here on
	/// success, and a shortfall opens the purchase screen on that currency.
	/// </summary>
	void OnBuyGunPressed ()
	{
		int gun = gunMoveCounter + 1;
		ServerCallHandler.BuyWeapon (this, gun, 0, delegate(ServerConstants.ResponceStatusCodes code, string msg, int itemID) {
			switch (code) {
			case ServerConstants.ResponceStatusCodes.Success:
				PayGunPrice (gun - 1, STATCONSTANTS.gunPurchasePrice [gun - 1]);
				Constants.setIsGunUnLocked (gun, true);
				mainMenu.reloadCash ();
				PlayGunBuySound ();
				ChangeGun (gun);
				break;
			case ServerConstants.ResponceStatusCodes.StoreNotEnoughCash:
				ShowInAppPanel (false);
				break;
			case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
				ShowInAppPanel (true);
				break;
			default:
				mainMenu.errorScreen.ShowErrorScreen (msg, OnBuyGunPressed);
				break;
			}
		});
	}
	
	/// <summary>
	/// Takes price in the gun's own currency: coins for price type 2, cash otherwise.
	/// </summary>
	public static void PayGunPrice (int gunIndex, int price)
	{
		if (STATCONSTANTS.gunPurchasePriceType [gunIndex] == 2) {
			Constants.decrementPlayerCoins (price);
		} else {
			Constants.incrementPlayerCash (-price);
		}
	}
	
	/// <summary>
	/// The equip button's message.
	/// </summary>
	void OnEquipPressed ()
	{
		PreferenceManager.setSelectedGun (gunMoveCounter + 1);
		mainMenu.setIsGunSelected ();
	}
}
