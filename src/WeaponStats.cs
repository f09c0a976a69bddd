/*
 * Fills the weapon detail panel for one weapon at a time. SetWeapon shows its menu model, stat
 * sliders, power rating, stars and buy or equip buttons, then calls SetScope and SetMuzzle, which
 * swap the visible attachment, compare its zoom or recoil with the equipped one and set the
 * attachment buttons. The buy methods give ConfirmPurchase a price and an unlock callback; the
 * unlock methods mark the item owned, save, equip it through MenuManager and redraw the panel.
 * SetWeapon must run before the others, since they all read the current weapon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class WeaponStats : MonoBehaviour {

	public UpgradeSlider swayFill;
	public UpgradeSlider ZoomFill;
	public UpgradeSlider FireRateFill;
	public UpgradeSlider RecoilFill;

	public BuyButton weaponBtn;
	public BuyButton muzzleBtn;
	public BuyButton scopeBtn;

	public Button weaponEquip;
	public Text[] scopeName;
	public Text[] muzzleName;

	/// <summary>
	/// SetWeapon hides this weapon's model before switching, so the previous model does not stay
	/// visible.
	/// </summary>
	Weapon myWeapon;
	public Scope myScope;
	public Muzzle myMuzzle;

	public	Text WeaponName;
	public Text WeaponRating;
	public Image Star1;
	public Image Star2;
	public Image Star3;
	public Image Star1Fill;
	public Image Star2Fill;
	public Image Star3Fill;
	public Image Star4Fill;
	public GameObject ScopeNotBought;
	public GameObject MuzzleNotBought;

	public GameObject NotBoughtState;
	public GameObject boughtState;

	/// <summary>
	/// Indexes of the scope and muzzle on show, reused by the unlock methods and StopOutline.
	/// </summary>
	int currScopeIndex;
	int currMuzzleIndex;

	/// <summary>
	/// Payment method of the last purchase; it only picks the analytics event label.
	/// </summary>
	bool buyingWeaponWithTokens;
	bool buyingWeaponWithSoft = true;
	bool buyingAttachmentWithSoft = true;

	public void SetWeapon (Weapon weapon)
	{
		if (myWeapon != null) {
			myWeapon.MenuModel.WeaponModel.gameObject.SetActive (false);
		}
		myWeapon = weapon;
		WeaponName.text = weapon.Name;
		boughtState.SetActive (weapon.Unlocked);
		NotBoughtState.SetActive (!weapon.Unlocked);
		myWeapon.MenuModel.WeaponModel.gameObject.SetActive (true);

		SetScope (myWeapon.equipedScope);
		SetMuzzle (myWeapon.equipedMuzzle);

		// Power rises by 15 per weapon index from a base of 25: index 3 shows 70 / 280.
		WeaponRating.text = "POWER: \n" + (25 + weapon.myIndex * 15) + " / " + 280;

		// The same value serves as baseline and compare value, so neither overlay shows a gain or
		// loss.
		swayFill.SetNewValue(myWeapon.SwaySpeed);
		swayFill.ShowNewStats(myWeapon.SwaySpeed);
		FireRateFill.SetNewValue(myWeapon.FireRate);
		FireRateFill.ShowNewStats(myWeapon.FireRate);

		weaponEquip.gameObject.SetActive (weapon.Unlocked);

		// For an owned weapon, the equip button and boughtState become opposites, overriding the
		// earlier boughtState setting: the equipped weapon shows boughtState, any other shows the
		// equip button.
		if (weapon.Unlocked)
		{
			if (weapon.myIndex == GameManager.instance.player.myCustomization.EquippedWeapon) {

				weaponEquip.gameObject.SetActive (false);
				boughtState.SetActive (true);
			} else {
				weaponEquip.gameObject.SetActive (true);
				boughtState.SetActive (false);
			}
		} 
		else 
		{
			weaponBtn.HardCost.text = MenuManager.instance.ConvertToSortedString (weapon.HardPrice);
			// A token price replaces both currency buttons with the token button, which shows only
			// the icon at TokenID.
			if (weapon.TokenPrice > 0)
			{//tokens
				weaponBtn.SoftButton.SetActive(false);
				weaponBtn.HardButton.SetActive(false);

				weaponBtn.tokenButton.SetActive (true);
				weaponBtn.tokenCost.text=weapon.TokenPrice.ToString();
				foreach (GameObject icon in weaponBtn.TokenIcons) {
					icon.SetActive (false);
				}
				weaponBtn.TokenIcons [weapon.TokenID].SetActive (true);
			}
			else
			{		if (weapon.LevelRequirement < 0) {
					// A negative requirement means no soft price at all. Otherwise the soft price
					// shows once the player's level reaches the requirement; before that, the lock
					// and the required level show (requirement 5 at level 3 shows 5).
					weaponBtn.SoftButton.SetActive (false);
				} else if (weapon.LevelRequirement <= Account.instance.PlayerLevel) {
					weaponBtn.SoftButton.SetActive (true);
					weaponBtn.SoftCost.text = MenuManager.instance.ConvertToSortedString (weapon.SoftPrice);
					weaponBtn.Locked.SetActive (false);
					weaponBtn.NotLocked.SetActive (true);
				} else if (weapon.LevelRequirement > Account.instance.PlayerLevel) {
					weaponBtn.SoftButton.SetActive (true);
					weaponBtn.LevelRequirementText.text = weapon.LevelRequirement.ToString();
					weaponBtn.Locked.SetActive(true);
					weaponBtn.NotLocked.SetActive (false);
				}
				// The hard-currency button is offered in every case without a token price.
				weaponBtn.HardCost.text = MenuManager.instance.ConvertToSortedString (weapon.HardPrice);
				weaponBtn.HardButton.SetActive (true);
				weaponBtn.tokenButton.SetActive(false);
			}
		}
		SetStars ();
	}
	public void SetScope(int scopeIndex)
	{
		// scopeIndex indexes this weapon's own scope list; all its scopes are hidden before the
		// chosen one is shown.
		myScope=myWeapon.allmyScopes[scopeIndex];
		currScopeIndex = scopeIndex;
		foreach (Scope scope in myWeapon.allmyScopes) {//deactivates the other 3
			scope.gameObject.SetActive (false);
		}
			myScope.gameObject.SetActive (true);
		ScopeNotBought.SetActive (!myScope.Unlocked);
		for (int i = 0; i < scopeName.Length; i++) {
			scopeName[i].text = myScope.name;
		}
		// The zoom baseline comes from Database.instance.Scopes at the weapon's equipedScope, and
		// the compare value from the scope on show.
		ZoomFill.SetNewValue (Database.instance.Scopes [myWeapon.equipedScope].zoomLevel);
						ZoomFill.ShowNewStats (myScope.zoomLevel);
		// For a locked weapon, only the soft button is hidden. For an owned weapon, an owned scope
		// shows Bought unless it is the player's equipped scope, and a locked scope gets the same
		// price and level rules as a weapon.
		if (myWeapon.Unlocked) {

			if (myScope.Unlocked) {
				if (scopeIndex == GameManager.instance.player.myCustomization.EquippedScope) {
					scopeBtn.Bought.SetActive (false);
				} else {
					scopeBtn.Bought.SetActive (true);
				}
			} else {
				scopeBtn.HardCost.text = MenuManager.instance.ConvertToSortedString (myScope.HardPrice);
				if (myScope.LevelRequirement < 0) {
					scopeBtn.SoftButton.SetActive (false);
				} else if (myScope.LevelRequirement <= Account.instance.PlayerLevel) {
					scopeBtn.SoftButton.SetActive (true);
					scopeBtn.SoftCost.text = MenuManager.instance.ConvertToSortedString (myScope.SoftPrice);
					scopeBtn.Locked.SetActive (false);
					scopeBtn.NotLocked.SetActive (true);
				} else if (myScope.LevelRequirement > Account.instance.PlayerLevel) {
					scopeBtn.SoftButton.SetActive (true);
					scopeBtn.LevelRequirementText.text = myScope.LevelRequirement.ToString();
					scopeBtn.Locked.SetActive (true);
					scopeBtn.NotLocked.SetActive (false);
				}
				scopeBtn.HardCost.text = MenuManager.instance.ConvertToSortedString (myScope.HardPrice);
			}
		
		} else {
			scopeBtn.SoftButton.SetActive (false);

		}
		SetStars ();
	}

	public void SetMuzzle(int muzzleIndex)
	{
		myMuzzle=myWeapon.allmyMuzzles[muzzleIndex];
		currMuzzleIndex = muzzleIndex;
		foreach (Muzzle muzzle in myWeapon.allmyMuzzles) {//deactivates the other 3/5
			muzzle.gameObject.SetActive (false);
		}
		for (int i = 0; i < muzzleName.Length; i++) {
			muzzleName[i].text = myMuzzle.name;
		}
		myMuzzle.gameObject.SetActive (true);

		// Recoil is shown as RecoilPower divided by a muzzle's recoilReduction; with 10 and 4 that is
		// 2.5. The baseline is the equipped muzzle's and the compare value the previewed one's.
		RecoilFill.SetNewValue((float)myWeapon.RecoilPower/myWeapon.allmyMuzzles[myWeapon.equipedMuzzle].recoilReduction);
		RecoilFill.ShowNewStats((float)myWeapon.RecoilPower/myMuzzle.recoilReduction);
		MuzzleNotBought.SetActive (!myMuzzle.Unlocked);
		// Buttons follow SetScope's rules; with a locked weapon, they are left as they were.
		if (myWeapon.Unlocked) {
			if (myMuzzle.Unlocked) {
				if (muzzleIndex == GameManager.instance.player.myCustomization.EquippedMuzzle) {
					muzzleBtn.Bought.SetActive (false);
				} else {
					muzzleBtn.Bought.SetActive (true);
				}
			} else {
				muzzleBtn.HardCost.text = MenuManager.instance.ConvertToSortedString (myMuzzle.HardPrice);
				if (myMuzzle.LevelRequirement < 0) {
					muzzleBtn.SoftButton.SetActive (false);
				} else if (myMuzzle.LevelRequirement <= Account.instance.PlayerLevel) {
					muzzleBtn.SoftButton.SetActive (true);
					muzzleBtn.SoftCost.text = MenuManager.instance.ConvertToSortedString (myMuzzle.SoftPrice);
					muzzleBtn.Locked.SetActive (false);
					muzzleBtn.NotLocked.SetActive (true);
				} else if (myMuzzle.LevelRequirement > Account.instance.PlayerLevel) {
					muzzleBtn.SoftButton.SetActive (true);
					muzzleBtn.LevelRequirementText.text = myMuzzle.LevelRequirement.ToString();
					muzzleBtn.Locked.SetActive (true);
					muzzleBtn.NotLocked.SetActive (false);
				}
				muzzleBtn.HardCost.text = MenuManager.instance.ConvertToSortedString (myMuzzle.HardPrice);
			}
		}
		SetStars ();
	}
	public void StopOutline()
	{
		// Unity's object test passes only when a weapon, scope and muzzle are all set and not
		// destroyed. Each gets its NormalMat back; the attachments take theirs from the Database
		// entries at the current indices.
		if (myWeapon && myScope && myMuzzle) {
			myScope.GetComponent<MeshRenderer> ().material = Database.instance.Scopes[currScopeIndex].GetComponent<MaterialData>().NormalMat;
			myMuzzle.gameObject.GetComponent<MeshRenderer> ().material =  Database.instance.Muzzles[currMuzzleIndex].GetComponent<MaterialData>().NormalMat;
			myWeapon.MenuModel.weaponMeshrender.material = myWeapon.GetComponent<MaterialData> ().NormalMat;
		}
	}
	public void SetStars()
	{
		// fillValue is 1 plus index × 15 / 85, filled star by star, with the remainder on the last
		// partial star. Index 0 gives 1.0: one full star. Index 6 gives about 2.06: two full stars
		// and the third at 0.06. Index 17 gives 4.0: all four full.
		float ratingShow = (25 + myWeapon.myIndex * 15);
		float fillValue = ((ratingShow-25) / (85)) + 1;

		if(fillValue>1)Star1Fill.fillAmount =1;
		else {
			Star1Fill.fillAmount =fillValue;
			Star2Fill.fillAmount =0;
			Star3Fill.fillAmount =0;
			Star4Fill.fillAmount =0;
			return;
		}

		if(fillValue>2)Star2Fill.fillAmount =1;
		else {
			Star2Fill.fillAmount =fillValue-1;
			Star3Fill.fillAmount =0;
			Star4Fill.fillAmount =0;
			return;
		}

		if(fillValue>3)Star3Fill.fillAmount =1;
		else {
			Star3Fill.fillAmount =fillValue-2;
			Star4Fill.fillAmount =0;
			return;
		}	

		if(fillValue>4)Star4Fill.fillAmount =1;
		else {
			Star4Fill.fillAmount =fillValue-3;
			return;
		}	
	}

	/// <summary>
	/// Records the currency for the analytics label and passes the price with UnlockScope as the
	/// callback; unlocking is left to ConfirmPurchase calling it.
	/// </summary>
	public void BuyScope(bool withSoft)
	{
		int price = withSoft ? myScope.SoftPrice : myScope.HardPrice;
		buyingAttachmentWithSoft = withSoft;
		ConfirmPurchase.instance.HandlePayment (price, withSoft,UnlockScope);
	}

	public void BuyMuzzle(bool withSoft)
	{
		int price = withSoft ? myMuzzle.SoftPrice : myMuzzle.HardPrice;
		buyingAttachmentWithSoft =withSoft;
		ConfirmPurchase.instance.HandlePayment (price, withSoft,UnlockMuzzle);
	}
	
	/// <summary>
	/// The scope is marked owned and redrawn, and the inventory and database are saved. Then it is
	/// equipped through the customization, which CustomizeCharacter saves, before the whole panel
	/// is redrawn with the new equipped state.
	/// </summary>
	public void UnlockScope()
	{

		myScope.Unlocked = true;

		SetScope (currScopeIndex);

		Account.instance.SetWeaponInventory ();
		Database.instance.Save ();

		MenuManager.instance.PlayerCustomization.EquippedScope = currScopeIndex;
		MenuManager.instance.CustomizeCharacter ();
		SetWeapon (myWeapon);
		// Makes the next ShowMenu open the rate prompt.
		MenuManager.instance.AskToRate = true;
		if (buyingAttachmentWithSoft) {
			Analytics.gua.sendEventHit ("Bought Scope with Soft Currency", myScope.name);
		} else {
			Analytics.gua.sendEventHit ("Bought Scope with Hard Currency", myScope.name);
		}
	}

	/// <summary>
	/// Same steps as UnlockScope, for the muzzle.
	/// </summary>
	public void UnlockMuzzle()
	{
		
		myMuzzle.Unlocked = true;
		SetMuzzle (currMuzzleIndex);

		Account.instance.SetWeaponInventory ();
		Database.instance.Save ();
		MenuManager.instance.PlayerCustomization.EquippedMuzzle = currMuzzleIndex;
		MenuManager.instance.CustomizeCharacter ();
		SetWeapon (myWeapon);
		MenuManager.instance.AskToRate = true;
		if (buyingAttachmentWithSoft) {
			Analytics.gua.sendEventHit ("Bought Muzzle with Soft Currency", myMuzzle.name);
		} else {
			Analytics.gua.sendEventHit ("Bought Muzzle with Hard Currency", myMuzzle.name);
		}
	}
	public void BuyWeapon(bool withSoft)
	{
		int price = withSoft ? myWeapon.SoftPrice : myWeapon.HardPrice;
		buyingWeaponWithSoft = withSoft;
		ConfirmPurchase.instance.HandlePayment (price, withSoft,UnlockWeapon);
		buyingWeaponWithTokens = false;
	}

	/// <summary>
	/// Token purchases go through HandleTokens rather than HandlePayment, again with UnlockWeapon
	/// as the callback.
	/// </summary>
	public void BuyWeaponWithTokens(int amount)
	{
		// The weapon's TokenID picks which faction's tokens pay the amount.
		ConfirmPurchase.instance.HandleTokens(myWeapon.TokenID,amount,UnlockWeapon);
		buyingWeaponWithTokens = true;
	}

	/// <summary>
	/// Marks the weapon owned, equips it by its global myIndex, saves and redraws the panel. The
	/// analytics label checks tokens first, then soft or hard currency.
	/// </summary>
	public void UnlockWeapon()
	{
		myWeapon.Unlocked = true;

		Account.instance.SetWeaponInventory ();
		MenuManager.instance.PlayerCustomization.EquippedWeapon = myWeapon.myIndex;
		MenuManager.instance.CustomizeCharacter ();
		Account.instance.Save ();


	
		MenuManager.instance.AskToRate = true;

		SetWeapon (myWeapon);
		if (buyingWeaponWithTokens) {
			Analytics.gua.sendEventHit ("Bought Weapon with Token Currency", myWeapon.Name);
		}else
		if (buyingWeaponWithSoft) {
			Analytics.gua.sendEventHit ("Bought Weapon with Soft Currency", myWeapon.Name);
		} else {
			Analytics.gua.sendEventHit ("Bought Weapon with Hard Currency", myWeapon.Name);
		}
	}
	/// <summary>
	/// id 0 copies the browsed muzzle and id 1 the browsed scope from the menu model into the
	/// weapon's equipped index; any other id changes nothing.
	/// </summary>
	public void EquipAttachment(int id)
	{
		if (id == 0) {
			myWeapon.equipedMuzzle = myWeapon.MenuModel.shownMuzzle;
		}
		else if (id == 1) {
			myWeapon.equipedScope = myWeapon.MenuModel.shownScope;
		}
	}

}
