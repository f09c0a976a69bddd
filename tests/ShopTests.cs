/*
 * Every purchase here passes through ConfirmPurchase: HandlePayment or HandleTokens checks the
 * balance and opens the enough or not-enough screen, and ProcessPayment charges and runs the
 * purchase callback. The tests reach that flow from the weapon dealer, weapon stats, power-up
 * packs, store packs and special offers, then check the balances, ownership flags and equipped
 * indices written to PlayerPrefs. The static helpers resolve components through Find on each
 * access and compress the common checks on prefs and active flags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
	static ConfirmPurchase Confirm => Find<ConfirmPurchase>();
	static WeaponDealer Dealer => Find<WeaponDealer>();
	static WeaponStats Stats => Find<WeaponStats>();
	static MenuManager Menu => Find<MenuManager>();
	static string Label (Transform t) => t.GetComponent<Text>().text;
	/// <summary>
	/// The default of -1 tells a key that was never written apart from one saved as 0.
	/// </summary>
	static int Pref (string key) => PlayerPrefs.GetInt(key, -1);
	/// <summary>
	/// Reads the keys in the given order, so one array comparison checks several prefs at once.
	/// </summary>
	static int[] Saved (params string[] keys) => keys.Select(Pref).ToArray();
	/// <summary>
	/// On needs every object active; Off needs none active, and both hold for an empty list.
	/// </summary>
	static bool On (params GameObject[] objects) => objects.All(o => o.activeSelf);
	static bool Off (params GameObject[] objects) => !objects.Any(o => o.activeSelf);

	[Fact]
	public void ConfirmedPaymentChargesRunsThePurchaseAndSaves ()
	{
		// 2000 against 1500 is enough, so the enough screen opens with the soft icon and the price
		// is grouped as "1,500".
		Account.SoftCurrency = 2000;
		bool bought = false;
		Confirm.HandlePayment(1500, true, () => bought = true);
		Assert.True(On(Confirm.ConfirmPurchaseScreen, Confirm.EnoughCurrencyScreen, Confirm.SoftIcon) && Off(Confirm.HardIcon));
		Assert.Equal("1,500", Confirm.AmountLabel.text);
		Confirm.ProcessPayment();
		// The purchase callback and the charge show after the screen's close of about 0.3 s: 2000
		// - 1500 = 500 is then saved and shown.
		Wait(0.35f);
		Assert.True(bought);
		Assert.Equal(500, Pref("SoftCurrency"));
		Assert.Equal("500", Menu.SoftCurrencyText.text);
		Assert.False(Confirm.ConfirmPurchaseScreen.activeSelf);
	}

	// A hard balance equal to the price is enough; closing takes 0.3 s and charges nothing.
	[Fact]
	public void HardBalanceEqualToPriceIsEnough ()
	{
		// The check is "at least the price": 10 hard against a price of 10 is enough.
		Account.HardCurrency = 10;
		Confirm.HandlePayment(10, false, () => { });
		Assert.True(On(Confirm.EnoughCurrencyScreen, Confirm.HardIcon) && Off(Confirm.SoftIcon, Confirm.NotEnoughCurrencyScreen));
		Confirm.CloseEnoughCurrency();
		// Still open after 0.24 s and shut after 0.34 s, so the close takes between the two;
		// closing this way charges nothing.
		Wait(0.24f);
		Assert.True(Confirm.ConfirmPurchaseScreen.activeSelf);
		Wait(0.1f);
		Assert.False(Confirm.ConfirmPurchaseScreen.activeSelf);
		Assert.Equal(10, Account.HardCurrency);
		// Paying the same 10 leaves 0, which is saved.
		Confirm.HandlePayment(10, false, () => { });
		Confirm.ProcessPayment();
		Assert.Equal(0, Pref("HardCurrency"));
	}

	// Not enough: its screen, nothing bought; it closes in unscaled time behind a pause.
	[Fact]
	public void NotEnoughShowsItsScreenAndClosesWithTimeStopped ()
	{
		BuyIAP pack = Find<BuyIAP>();
		// 299 is one short of NukePack's soft price of 300, so the not-enough screen opens.
		Account.SoftCurrency = 299;
		pack.setData(Find<IAPData>("NukePack"));
		pack.buyButtonIAP(true);
		Assert.True(Confirm.NotEnoughCurrencyScreen.activeSelf && !Confirm.EnoughCurrencyScreen.activeSelf);
		// With time stopped the screen still closes within 0.35 s, so its close runs in unscaled
		// time; the balance and the owned count of 2 stay as they were.
		Time.timeScale = 0;
		Confirm.CloseNotEnoughCurrency();
		Wait(0.35f);
		Assert.False(Confirm.ConfirmPurchaseScreen.activeSelf);
		Assert.Equal(299, Account.SoftCurrency);
		Assert.Equal(2, pack.iapFunctions.IAPuses[0]);
	}

	// Each gang shows its icon and is charged alone; one token short is not enough.
	[Fact]
	public void TokensShowTheGangIconAndChargeThatGang ()
	{
		// The loop's gang index follows the order Yakuza 0, Compton 1, Redneck 2, Cartel 3; after
		// gang 1 is charged, for example, the counts are { 0, 0, 5, 5 }.
		Account.YakuzaTokens = Account.ComptonTokens = Account.RedneckTokens = Account.CartelTokens = 5;
		for (int gang = 0; gang < 4; gang++)
		{
			Confirm.HandleTokens(gang, 5, () => { });
			// Exactly the charged gang's token icon is on, and neither currency icon.
			Assert.Equal(new[] { gang }, Enumerable.Range(0, 4).Where(i => Confirm.Tokens[i].activeSelf));
			Assert.True(Off(Confirm.SoftIcon, Confirm.HardIcon));
			Confirm.ProcessPayment();
			int[] left = { Account.YakuzaTokens, Account.ComptonTokens, Account.RedneckTokens, Account.CartelTokens };
			Assert.Equal(Enumerable.Range(0, 4).Select(i => i <= gang ? 0 : 5), left);
		}
		Assert.Equal(0, Pref("CartelTokens"));
		// Four Compton tokens against a price of 5 open the not-enough screen.
		Account.ComptonTokens = 4;
		Confirm.HandleTokens(1, 5, () => { });
		Assert.True(Confirm.NotEnoughCurrencyScreen.activeSelf && !Confirm.EnoughCurrencyScreen.activeSelf);
	}

	[Fact]
	public void WeaponDealerOpensBrowsesEquipsAndGoesBack ()
	{
		// Before the dealer opens, only the equipped Scout's menu model is shown.
		Weapon scout = Find<Weapon>("Scout"), hunter = Find<Weapon>("Hunter");
		Assert.True(On(scout.MenuModel.WeaponModel.gameObject) && Off(hunter.MenuModel.WeaponModel.gameObject));
		Dealer.ShowWeaponDealer();
		Wait(1.1f);
		Assert.True(On(Dealer.WeaponDealerScreen) && Off(Menu.MainMenu));
		Assert.Equal(MenuStage.MenuState.WeaponDealer, MenuStage.instance.state);
		// 1.1 s after opening, the equipped Scout's model sits at its selected position.
		Assert.Equal(scout.MenuModel.SelectedPosition.position, scout.MenuModel.WeaponModel.position);
		// Hunter and its second scope and muzzle are unlocked so each equip below is allowed; one
		// step forward from Scout is Hunter, index 1.
		hunter.Unlocked = hunter.allmyScopes[1].Unlocked = hunter.allmyMuzzles[1].Unlocked = true;
		Dealer.NextWeapon(1);
		Dealer.EquipWeapon();
		Dealer.NextScope(1);
		Dealer.EquipScope();
		Dealer.NextMuzzle(1);
		Dealer.EquipMuzzle();
		// Only the equipped Hunter's gun, index 1 of the eight, is shown on the stage.
		Assert.Equal(new[] { 1, 1, 1 }, Saved("EquippedWeapon", "EquippedScope", "EquippedMuzzle"));
		Assert.Equal(new[] { 1 }, Enumerable.Range(0, 8).Where(i => MenuStage.instance.Guns[i].activeSelf));

		// Going back returns to the main menu with Hunter named in the stats and its model swapped
		// in for Scout's.
		Dealer.GoBack();
		Wait(1.1f);
		Assert.True(On(Menu.MainMenu) && Off(Dealer.WeaponDealerScreen));
		Assert.Equal("Hunter", Stats.WeaponName.text);
		Assert.True(On(hunter.MenuModel.WeaponModel.gameObject) && Off(scout.MenuModel.WeaponModel.gameObject));

		// Marksman owns only its first scope and muzzle: equipped, it gets those.
		Find<Weapon>("Marksman").Unlocked = true;
		// The dealer reopens on the equipped Hunter, index 1, so two steps forward land on
		// Marksman, index 3; the equipped scope and muzzle then drop from Hunter's 1 to Marksman's
		// 0.
		Dealer.ShowWeaponDealer();
		Dealer.NextWeapon(1);
		Dealer.NextWeapon(1);
		Dealer.EquipWeapon();
		Assert.Equal(new[] { 3, 0, 0, 0, 0 }, Saved("EquippedWeapon", "EquippedScope", "EquippedMuzzle", "Weapon3Scope", "Weapon3Muzzle"));
	}

	[Fact]
	public void NextWeaponScopeAndMuzzleWrapBothWays ()
	{
		Dealer.ShowWeaponDealer();
		// Browsing wraps: one step back from Scout is Titan, the last weapon, and one step forward
		// returns to Scout.
		Dealer.NextWeapon(-1);
		Assert.Equal("Titan", Stats.WeaponName.text);
		Dealer.NextWeapon(1);
		Assert.Equal("Scout", Stats.WeaponName.text);
		// Scout has two scopes and two muzzles, so one step back from the first of each reaches
		// the second.
		Dealer.NextScope(-1);
		Assert.Equal("Scout Scope 2", Stats.scopeName[0].text);
		Dealer.NextScope(1);
		Assert.Equal("Scout Scope 1", Stats.scopeName[0].text);
		Dealer.NextMuzzle(-1);
		Assert.Equal("Scout Muzzle 2", Stats.muzzleName[0].text);
		Dealer.NextMuzzle(1);
		Assert.Equal("Scout Muzzle 1", Stats.muzzleName[0].text);
	}

	// A category browses from its first weapon; closing shows the equipped weapon.
	[Fact]
	public void CategoryBrowsesFromItsFirstWeapon ()
	{
		// Three steps forward, then opening category 1, still starts at Viper; the next weapon
		// after it is Falcon.
		Dealer.ShowWeaponDealer();
		for (int i = 0; i < 3; i++)
			Dealer.NextWeapon(1);
		Dealer.ShowWeaponUpgradeScreen(1);
		Assert.Equal("Viper", Stats.WeaponName.text);
		Dealer.NextWeapon(1);
		Assert.Equal("Falcon", Stats.WeaponName.text);
		// Closing the dealer shows the equipped Scout again, not the weapon last browsed.
		Dealer.CloseWeaponDealer();
		Assert.Equal("Scout", Stats.WeaponName.text);
	}

	[Fact]
	public void BuyingAWeaponShowsStatsThenOwnsAndSavesIt ()
	{
		Account.SoftCurrency = 600;
		Dealer.ShowWeaponDealer();
		// One step forward shows Hunter, not yet bought.
		Dealer.NextWeapon(1);
		Assert.Equal(1f, Stats.Star1Fill.fillAmount);
		// The second star holds 15/85, about 0.1765, compared to four decimal places; the recoil
		// bar holds 11/4 = 2.75.
		Assert.Equal(15f / 85, Stats.Star2Fill.fillAmount, 4);
		Assert.Equal(11f / 4, Stats.RecoilFill.slideCurActual.value);
		Assert.True(On(Stats.NotBoughtState, Stats.weaponBtn.SoftButton, Stats.weaponBtn.NotLocked));
		Assert.Equal(new[] { "POWER: \n40 / 280", "500", "20" }, new[] { Stats.WeaponRating, Stats.weaponBtn.SoftCost, Stats.weaponBtn.HardCost }.Select(t => t.text));
		// Buying with soft currency leaves 600 - 500 = 100, marks Hunter owned and equips it.
		Stats.BuyWeapon(true);
		Confirm.ProcessPayment();
		Assert.Equal(new[] { 100, 1, 1 }, Saved("SoftCurrency", "Weapon1Unlocked", "EquippedWeapon"));
		Assert.True(On(Stats.boughtState, MenuStage.instance.Guns[1]));
	}

	// Above the player's level: locked; token price: only the token button with the gang's icon.
	[Fact]
	public void WeaponViewShowsLevelLockAndTokenPrice ()
	{
		Account.ComptonTokens = 30;
		Dealer.ShowWeaponDealer();
		// One step back from Scout is Titan, locked behind level 10, and its scope's soft button
		// is hidden.
		Dealer.NextWeapon(-1);
		Assert.True(On(Stats.weaponBtn.Locked) && Off(Stats.weaponBtn.NotLocked, Stats.scopeBtn.SoftButton));
		Assert.Equal("10", Stats.weaponBtn.LevelRequirementText.text);
		Dealer.NextWeapon(-1);
		Dealer.NextWeapon(-1);
		Assert.Equal("Falcon", Stats.WeaponName.text);
		// Two more steps back reach Falcon, priced in tokens: only the token button shows, and
		// icon 1 marks the Compton gang.
		Assert.True(On(Stats.weaponBtn.tokenButton) && Off(Stats.weaponBtn.SoftButton, Stats.weaponBtn.HardButton));
		Assert.Equal("30", Stats.weaponBtn.tokenCost.text);
		Assert.Equal(new[] { 1 }, Enumerable.Range(0, 4).Where(i => Stats.weaponBtn.TokenIcons[i].activeSelf));
		// Falcon owns only its first scope and muzzle: bought, it gets those, not the player's second ones.
		Find<PlayerCustomization>().SetScope(1);
		// The player's second scope and muzzle are equipped first, so the saved zeros show that
		// buying Falcon reset both.
		Find<PlayerCustomization>().SetMuzzle(1);
		Stats.BuyWeaponWithTokens(30);
		Confirm.ProcessPayment();
		// All 30 Compton tokens are spent and Falcon is weapon 5.
		Assert.Equal(new[] { 0, 1, 0, 0, 0, 0 }, Saved("ComptonTokens", "Weapon5Unlocked", "Weapon5Scope", "Weapon5Muzzle", "EquippedScope", "EquippedMuzzle"));
	}

	// An owned attachment previewed from its button is compared with the equipped one and shows its equip button.
	[Fact]
	public void PreviewedAttachmentIsComparedWithTheEquippedOne ()
	{
		// Unlocking Scout's second scope and muzzle makes them owned, so their previews show the
		// equip button rather than a price.
		Weapon scout = Find<Weapon>("Scout");
		scout.allmyScopes[1].Unlocked = scout.allmyMuzzles[1].Unlocked = true;
		Dealer.ShowWeaponDealer();
		Stats.SetMuzzle(1);
		// The previewed muzzle reads 10/4 = 2.5 on the main recoil bar and the equipped one 10/3,
		// about 3.33, on the overlay.
		Assert.Equal(new[] { 10f / 4, 10f / 3 }, new[] { Stats.RecoilFill.slideCurActual.value, Stats.RecoilFill.slideOver.value });
		Assert.True(Stats.muzzleBtn.Bought.activeSelf);
		// Zoom is flipped on a 0-10 bar: the second scope's 4 shows as 6 below the equipped scope's 8.
		Stats.SetScope(1);
		Assert.Equal(new[] { 8f, 6f, 8f }, new[] { Stats.ZoomFill.slideCurActual.value, Stats.ZoomFill.slideLessShown.value, Stats.ZoomFill.slideOver.value });
		Assert.True(Stats.scopeBtn.Bought.activeSelf);
	}

	// A scope within the player's level is bought with soft currency, a muzzle above it with hard.
	[Fact]
	public void BuyingScopeAndMuzzleOwnsAndSavesThem ()
	{
		// At level 2 the second scope is within reach at 300 soft, while the second muzzle is
		// locked by level and paid with 8 hard currency.
		Account.PlayerLevel = 2;
		Account.SoftCurrency = 300;
		Account.HardCurrency = 8;
		Dealer.ShowWeaponDealer();
		Dealer.NextScope(1);
		Assert.True(On(Stats.ScopeNotBought, Stats.scopeBtn.NotLocked));
		Assert.Equal("300", Stats.scopeBtn.SoftCost.text);
		Stats.BuyScope(true);
		Confirm.ProcessPayment();
		Dealer.NextMuzzle(1);
		Assert.True(On(Stats.MuzzleNotBought, Stats.muzzleBtn.Locked));
		Assert.Equal("8", Stats.muzzleBtn.HardCost.text);
		Stats.BuyMuzzle(false);
		Confirm.ProcessPayment();
		// Both balances end at 0, both attachments of weapon 0 are owned, and buying equipped each
		// of them.
		string[] keys = { "SoftCurrency", "HardCurrency", "Weapon0Scope1Unlocked", "Weapon0Muzzle1Unlocked", "EquippedScope", "EquippedMuzzle" };
		Assert.Equal(new[] { 0, 0, 1, 1, 1, 1 }, Saved(keys));
	}

	[Fact]
	public void PowerUpPackShowsDataAndBuyingAddsAndSaves ()
	{
		BuyIAP pack = Find<BuyIAP>();
		Account.SoftCurrency = 300;
		pack.setData(Find<IAPData>("NukePack"));
		// NukePack sells 3 for 300 soft or 5 hard, and the player owns 2 of them.
		Assert.Equal(new[] { "Nuke", "Clears every unit on the map.", "BUY x3", "300", "5", "You already own 2 of these." },
			new[] { pack.IAPName, pack.Description, pack.buyQuantity, pack.softText, pack.hardText, pack.inPossession }.Select(t => t.text));
		Assert.True(pack.SoftButton.activeSelf);
		pack.buyButtonIAP(true);
		Confirm.ProcessPayment();
		// 2 owned plus 3 bought gives 5, saved as IAPuses0, and 300 - 300 leaves 0 soft.
		Assert.Equal("You already own 5 of these.", pack.inPossession.text);
		Assert.Equal(new[] { 5, 0 }, Saved("IAPuses0", "SoftCurrency"));
	}

	// A negative soft price hides the soft button; the owned count is the shown pack's own.
	[Fact]
	public void HardOnlyPackHidesSoftButtonAndShowsItsCount ()
	{
		BuyIAP pack = Find<BuyIAP>();
		Account.HardCurrency = 10;
		// GotchaPack has a negative soft price, so only the hard button remains; it shows its own
		// count of 1, kept as IAPuses1.
		pack.setData(Find<IAPData>("GotchaPack"));
		Assert.False(pack.SoftButton.activeSelf);
		Assert.Equal("You already own 1 of these.", pack.inPossession.text);
		pack.buyButtonIAP(false);
		Confirm.ProcessPayment();
		// One more brings the count to 2, and the hard price takes all 10.
		Assert.Equal(new[] { 2, 0 }, Saved("IAPuses1", "HardCurrency"));
	}

	// The store's unpaid answer credits nothing; a paid one adds the reward, shows and saves it.
	[Fact]
	public void CurrencyPackIsCreditedOnlyWhenPaid ()
	{
		// The store's first answer is unpaid and credits nothing; after AnswerNextPurchasePaid the
		// next purchase adds 300 hard, shown and saved.
		UnibillPack pack = Find<UnibillPack>("gold_large");
		pack.InitiatePurchase();
		Assert.Equal(0, Account.HardCurrency);
		Unibiller.AnswerNextPurchasePaid();
		pack.InitiatePurchase();
		Assert.Equal("300", Menu.HardCurrencyText.text);
		Assert.Equal(300, Pref("HardCurrency"));
	}

	[Fact]
	public void SpecialOfferIsBuiltAndBuyingRunsProducts ()
	{
		// The first collected offer is built under OfferContainer as a STARTER offer with 24 time
		// left, price 300 cut to 200, the right header hidden and two products discounted 25 and
		// 50.
		SpecialOfferManager offers = Find<SpecialOfferManager>();
		OfferContent offer = offers.CollectedOffers[0];
		OfferData ui = offer.myData;
		Assert.Same(offers.OfferContainer, ui.transform.parent);
		Assert.Equal(new[] { "STARTER", "24", "300", "200" }, new[] { ui.headerTextLeft, ui.timeLeftTime, ui.oldPrice, ui.newPrice }.Select(Label));
		Assert.True(On(ui.TimeLeftText.gameObject) && Off(ui.headerTextRight.gameObject));
		Assert.Equal(2, ui.productContainter.childCount);
		Assert.Equal(new[] { "25", "50" }, offer.CollectedProducts.Select(p => p.myData.DiscountText.text));
		// The first offer sits at x = 200 and the second at x = 600 once SetOfferTransforms lays
		// out both.
		Assert.Equal(200f, ui.GetComponent<RectTransform>().anchoredPosition.x);

		// The second offer is built by hand from the combo prefab and appended, so the layout must
		// be recomputed before its position is read.
		OfferContent second = new OfferContent();
		second.SetRef(Object.Instantiate(offers.ComboOfferPrefab, offers.OfferContainer));
		offers.CollectedOffers.Add(second);
		offers.SetOfferTransforms();
		Assert.Equal(600f, second.myGOref.GetComponent<RectTransform>().anchoredPosition.x);

		// Buying runs each product of the offer: weapon 2 is unlocked, and IAPuses0 goes from 2 to
		// 5.
		ui.BuyButton();
		Assert.Equal(1, Pref("Weapon2Unlocked"));
		Assert.Equal(5, Pref("IAPuses0"));
	}
}
