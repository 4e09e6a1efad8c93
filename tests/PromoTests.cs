// The promo offer as the menu scene joins PromoScreenScript, MainMenu, the store and the purchase screen.
using System;
using UnityEngine;
using Xunit;

public class PromoTests : GameTest
{
	static MainMenu M { get { return Scenes.Menu.menu; } }
	static PromoScreenScript Promo { get { return Scenes.Menu.promo; } }
	static IAPScreenHandler Iap { get { return Scenes.Menu.iap; } }

	static void MenuAfterPromoPlay ()
	{
		Constants.hasPlayedWithPromo = true;
		Load ("MainMenu", 60);
	}

	[Fact] // the offer shows once with its one-hour timer and countdown; Buy through the server, a failure retried, unlocks and charges
	public void Promo_ShowsOnceAndBuysThroughServer ()
	{
		ServerPreference.AddGold (40);
		MenuAfterPromoPlay ();
		Assert.True (Shown (Promo.self));
		Assert.Equal ("Hunter", Promo.name.text);
		Assert.Equal ("50", Promo.newCost.text);
		Assert.False (Constants.shouldShowPromoWeapon);
		Assert.InRange ((PreferenceManager.getPromoTimer () - DateTime.Now).TotalMinutes, 59, 60);
		Assert.True (Promo.promoButton.activeSelf);
		Assert.StartsWith ("59:", Promo.promoButton.GetComponentInChildren<TextMesh> ().text);
		ServerCallHandler.FailNext = true;
		Press ("OnBuyPressed_Old");
		Assert.True (M.errorScreen.gameObject.activeSelf);
		Assert.False (Constants.getIsGunUnLocked (5));
		Press ("OnRetryPressed");
		Assert.True (Constants.getIsGunUnLocked (5));
		Assert.Equal (10, ServerPreference.GetGold ());
		Assert.Equal ("10", M.coinCurrency.text);
		Assert.False (Shown (Promo.self) || Promo.promoButton.activeSelf);
		Assert.True (Scenes.Menu.store.ButtonquipGun.activeSelf);
	}

	[Fact] // short of gold or cash the smallest covering offer is bought; its cancel opens the store on that currency, a paid one not
	public void Promo_ShortfallPicksSmallestCoveringOffer ()
	{
		MenuAfterPromoPlay ();
		Press ("OnBuyPressed_Old");
		Assert.Equal (1, Iap.selectedOffer);
		Assert.True (M.isIAPView && Shown (M.IAPScreen) && Iap.coinOffers.activeSelf && !Iap.cashOffers.activeSelf);
		Assert.False (Constants.getIsGunUnLocked (5));
		Press ("onBACK");
		// A second cancelled attempt opens the store once more, not once per attempt.
		Press ("OnBuyPressed_Old");
		Assert.Equal (2, Upsight.requests.FindAll (r => r == "content iap_open").Count);
		Press ("onBACK");
		Constants.discountedWeaponInfo = new Constants.WeaponBO (6, "Storm", 15000, 9000);
		InAppHandler.TestAnswerPaid = true;
		Press ("OnBuyPressed_Old");
		Assert.Equal (10, Iap.selectedOffer);
		Assert.True (Iap.cashOffers.activeSelf && !Iap.coinOffers.activeSelf);
		Assert.Equal ("21000", M.cashCurrency.text);
		Assert.False (M.isIAPView);
		// Now covered, the cash-priced gun is paid in cash.
		int gold = ServerPreference.GetGold ();
		Press ("OnBuyPressed_Old");
		Assert.True (Constants.getIsGunUnLocked (6));
		Assert.Equal ("12000", M.cashCurrency.text);
		Assert.Equal (gold, ServerPreference.GetGold ());
	}
}
