/*
 * Drives the front-end menus. MenuManager switches screens with fades, handles one-shot prompts on
 * return from a level and redraws the currency top bar. WeaponDealer browses weapons by category,
 * tweens the chosen menu model between its table and display spots, and equips weapons and
 * attachments through the player's customization, leaving the detail panel to WeaponStats.
 * UpgradeSlider draws a stat as three stacked sliders so a previewed value can be compared with a
 * baseline. UnibillPack and VideoAdHandler credit hard currency or run a reward action after a
 * purchase or a finished rewarded video. The singletons are set in Init or OnEnable, and the
 * others read them, so those calls must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using System.Collections.Generic;
using System;


public class UnibillPack : MonoBehaviour
{
	public string ID;
	public float Price;
	public int Reward;

	public string CallToActionText;
	public string PromotionalText;
	public Sprite sprite;

	/// <summary>
	/// Hands this pack to UnibillManager; the reward itself is credited in CompletePurchase.
	/// </summary>
	public void InitiatePurchase()
	{
		UnibillManager.instance.BuyPack (this);
	}

	/// <summary>
	/// Each call adds Reward again, so two calls for one purchase pay twice. The top bar is redrawn
	/// before the account and database are saved.
	/// </summary>
	public void CompletePurchase()
	{
		Account.instance.HardCurrency += Reward; 
		MenuManager.instance.UpdateTopbar ();
		Account.instance.Save ();
		Database.instance.Save ();
	}
}
/// <summary>
/// Draws one stat as three stacked sliders. slideCurActual holds the baseline, slideOver rises
/// above it for a higher previewed value and slideLessShown drops below it for a lower one. With
/// flipValue set, positions are mirrored across the range, so a smaller raw value fills further.
/// </summary>
public class UpgradeSlider : MonoBehaviour
{
	public Slider slideOver;
	public Slider slideCurActual;
	public Slider slideLessShown;

	/// <summary>
	/// Baseline in raw, unmirrored form, written only by SetNewValue.
	/// </summary>
	float normalValue;

	public bool flipValue;

	/// <summary>
	/// Moves just one overlay to the compare value's position and leaves the other where it was, so
	/// SetNewValue should come first to put both back on the baseline. Example with flipValue on a
	/// 0 to 10 slider: baseline 3 is drawn at 7 and compare 5 at 5, so 5 counts as lower and
	/// slideLessShown moves to 5.
	/// </summary>
	public void ShowNewStats(float compareWith )//compareWith cpmes from the weapon
	{

		// A flipped slider compares and shows both values as SetNewValue shows them.
		float shown = flipValue ? slideCurActual.minValue + (slideCurActual.maxValue - compareWith) : compareWith;
		float normalShown = flipValue ? slideCurActual.minValue + (slideCurActual.maxValue - normalValue) : normalValue;
		if (shown<normalShown) {//the output is lowe than the actual slot stats
			slideLessShown.value=shown;
		} else if (shown>normalShown) {
			slideOver.value = shown;

		} else {
			// Equal positions: all three sliders go back onto the baseline.
			SetNewValue (compareWith);
			Debug.LogWarning ("the new value is higher nor lower");
			return;
		}
	}

	/// <summary>
	/// Sets the baseline and puts all three sliders on it. Mirrored positions use min + (max -
	/// value), so on a 0 to 10 slider a value of 3 sits at 7.
	/// </summary>
	public void SetNewValue(float freshValue)
	{
		
		if (flipValue) {//ZOOM
			normalValue = freshValue;
			// normalValue keeps the raw value even here; ShowNewStats flips it to compare.
			slideOver.value = (slideOver.minValue + (slideOver.maxValue - normalValue));
			slideCurActual.value = (slideCurActual.minValue+(slideCurActual.maxValue - normalValue));
			slideLessShown.value = (slideLessShown.minValue+(slideLessShown.maxValue - normalValue));
		
		} else {//Firerate settings
			normalValue = freshValue;

			slideOver.value = normalValue;
			slideCurActual.value = normalValue;
			slideLessShown.value = normalValue;

		}
	}

}
public class VIPMenu : MonoBehaviour
{
}
public class VideoAdHandler : MonoBehaviour
{

	/// <summary>
	/// Set in OnEnable, so callers reach the handler that was enabled last.
	/// </summary>
	public static VideoAdHandler instance;

	/// <summary>
	/// Only one pending reward is held: a second ShowAdvertisement before the first result arrives
	/// replaces it.
	/// </summary>
	Action callBack;
	// Use this for initialization
	private void OnEnable()
	{
		instance = this;
	}
	void Start ()
	{
		// Unity Ads is initialized once, at Start, with the id held in vg_interstitial.
		UnityEngine.Advertisements.Advertisement.Initialize (vg_interstitial.unityAdsid);
	}

	public void ShowAdvertisement(Action cb)
	{
		callBack = cb;
		UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions
		{
			resultCallback = OnVideoCompleted
		};
		UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
	}

	/// <summary>
	/// Unity Ads calls this with the outcome. The reward runs only for Finished; Failed and Skipped
	/// end after the log.
	/// </summary>
	void OnVideoCompleted (UnityEngine.Advertisements.ShowResult result) {
		
		
		Debug.Log (result);
		switch (result)
		{
			case UnityEngine.Advertisements.ShowResult.Failed:
				break;
			case UnityEngine.Advertisements.ShowResult.Skipped:
				break;
			case UnityEngine.Advertisements.ShowResult.Finished:
				callBack ();//Give out reward
				break;
			default:
				break;
		}

	}
	
}

/// <summary>
/// Weapon browsing and equipping screen; curIndex indexes into the current category's list, and the
/// first category holds every weapon in global order.
/// </summary>
public class WeaponDealer : MonoBehaviour
{
	public static WeaponDealer instance;
	/// <summary>
	/// The list that curIndex and SelectWeapon index into. Start and CloseWeaponDealer reset it to
	/// the first category.
	/// </summary>
	WeaponCategory curCategory;
	public Weapon curWeapon;
	public GameObject WeaponDealerScreen;
	public GameObject UpgradeScreen;

	public WeaponStats weaponStats;
	/// <summary>
	/// curWeapon's menu model, whose transform the tweens move.
	/// </summary>
	public WeaponItem curWep;

	int curIndex;
	[System.Serializable]
	public class WeaponCategory 
	{
		public string Name;
		public GameObject NewContentImage;
		public List<Weapon> WeaponsInCategory=new List<Weapon>();
	}

	public List<WeaponCategory> weaponCategories=new List<WeaponCategory>();

	/// <summary>
	/// Must run before MenuManager opens any menu, because OpenMenu reads WeaponDealerScreen
	/// through this instance.
	/// </summary>
	public void Init()
	{
		instance = this;
	}

	/// <summary>
	/// Shows only the equipped weapon's model, placed on its table spot, and makes that weapon
	/// current. curWeapon is read from the first category at the global index i, which is right
	/// only while that category lists every weapon in Database order.
	/// </summary>
	public void Start()
	{
		curCategory = weaponCategories [0];
		for (int i = 0; i < Database.instance.Weapons.Count; i++) {
			WeaponItem wep = Database.instance.Weapons [i].MenuModel;
			if (i == MenuManager.instance.PlayerCustomization.EquippedWeapon) {
				wep.WeaponModel.gameObject.SetActive (true);
				wep.WeaponModel.position = wep.TablePosition.position;
				wep.WeaponModel.rotation=wep.TablePosition.rotation;
				curWep=wep;
				curIndex = i;
				curWeapon = curCategory.WeaponsInCategory [curIndex];
			} else {
				wep.WeaponModel.gameObject.SetActive (false);
			}
		}
		// Passes the equipped weapon and its stored attachments to the stats panel, then updates
		// the menu stage's gun.
		weaponStats.SetWeapon (curWeapon);
		weaponStats.SetScope (curWeapon.equipedScope);
		weaponStats.SetMuzzle (curWeapon.equipedMuzzle);
		MenuStage.instance.UpdateGun (MenuManager.instance.PlayerCustomization.EquippedWeapon);
	}

	/// <summary>
	/// Fades from whichever of the main menu or level selection is active; if neither is, no fade
	/// runs here. The current model then tweens to its display spot and rotation is allowed.
	/// </summary>
	public void ShowWeaponDealer()
	{
		if(MenuManager.instance.MainMenu.activeSelf)FadeManager.instance.DoFade(MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(),WeaponDealerScreen.GetComponent<CanvasGroup>());
		else if(MenuManager.instance.LevelSelectionMenu.activeSelf)FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(),WeaponDealerScreen.GetComponent<CanvasGroup>());
		Analytics.gua.sendAppScreenHit ("WeaponDealer");
		MenuStage.instance.SwitchState (MenuStage.MenuState.WeaponDealer);
		UpgradeScreen.SetActive (true);
		TweenToSelected ();
		weaponStats.SetWeapon (curWeapon);
		canRotate = true;
	}

	/// <summary>
	/// Drops any browsing: the first category's equipped weapon becomes current again and its model
	/// goes back to the table, so a previewed but unequipped weapon does not stay current.
	/// </summary>
	public void CloseWeaponDealer()
	{
		// Back to the first category, where the equipped index is the weapon's place.
		curCategory = weaponCategories [0];
		curIndex = GameManager.instance.player.myCustomization.EquippedWeapon;
		curWeapon = curCategory.WeaponsInCategory [curIndex];
		curWep = curWeapon.MenuModel;
		weaponStats.SetWeapon (curWeapon);
		TweenToTable ();
		canRotate = false;
	}

	/// <summary>
	/// Closes first, then reopens the screen recorded by lastScreenIsLevelSelect and brings back
	/// the menu bar.
	/// </summary>
	public void GoBack ()
	{
		CloseWeaponDealer ();
		if (MenuManager.instance.lastScreenIsLevelSelect) {
			MenuManager.instance.ShowLevelSelectionMenu ();
		} else {
			MenuManager.instance.ShowMainMenu ();
		}
		MenuManager.instance.menuBar.ShowMenuBar ();
	}
	/// <summary>
	/// Running tweens are kept so a new move can kill the old ones before two tweens pull on the
	/// same transform.
	/// </summary>
	Tween posTween;
	Tween rotTween;
	public bool canRotate;
	public Slider ArmorSlider;
	int curArmor;
	public Text armorAmountText;

	/// <summary>
	/// Moves and turns the model to SelectedPosition over one second, after killing any earlier
	/// tweens.
	/// </summary>
	void TweenToSelected()
	{
		if (posTween != null)
		{
			posTween.Kill ();
		}
		if (rotTween != null)
			rotTween.Kill ();
		float speed=1;

		posTween = curWep.WeaponModel.DOMove (curWep.SelectedPosition.position, speed).OnComplete (posComplete);
		rotTween = curWep.WeaponModel.DORotate (curWep.SelectedPosition.eulerAngles, speed);
	}

	/// <summary>
	/// Same as TweenToSelected, but toward TablePosition, and the stats panel is refreshed first.
	/// </summary>
	void TweenToTable()
	{
		if (posTween != null)
		{
			posTween.Kill ();
		}
		if (rotTween != null)
			rotTween.Kill ();
		float speed=1;
		weaponStats.SetWeapon (curWeapon);
		posTween = curWep.WeaponModel.DOMove (curWep.TablePosition.position, speed).OnComplete (posComplete);
		rotTween = curWep.WeaponModel.DORotate (curWep.TablePosition.eulerAngles, speed);
	}

	void posComplete()
	{
		posTween = null;
	}
	void rotComplete()
	{
		rotTween = null;
	}
		

	/// <summary>
	/// Opens the category at index on its first weapon. The previous model is hidden by
	/// WeaponStats.SetWeapon inside SelectWeapon.
	/// </summary>
	public void ShowWeaponUpgradeScreen(int index)
	{
		curCategory=weaponCategories[index];
		int weaponIndex = 0;
		curIndex = weaponIndex;
		SelectWeapon (weaponIndex);//selects a weapon from the category
	}

	/// <summary>
	/// Stores the weapon's global myIndex, not curIndex, because curIndex is only a place in the
	/// current category. The model hidden here is shown again by SelectWeapon; then the stage gun
	/// is updated and the account saved.
	/// </summary>
	public void EquipWeapon()
	{
		curCategory.WeaponsInCategory [curIndex].MenuModel.WeaponModel.gameObject.SetActive (false);
		GameManager.instance.player.myCustomization.SetWeapon (curWeapon.myIndex);
		GameManager.instance.player.SetWeapon ();
		SelectWeapon (curIndex);//updates who is selected and shows stars 
		MenuStage.instance.UpdateGun (MenuManager.instance.PlayerCustomization.EquippedWeapon);
		Account.instance.Save ();
	}

	/// <summary>
	/// Copies the weapon's browsed scope into the player's customization, refreshes the panel and
	/// saves.
	/// </summary>
	public void EquipScope()
	{
		GameManager.instance.player.myCustomization.SetScope (curWeapon.equipedScope);
		SelectScope (curWeapon.equipedScope);
		Account.instance.Save ();
	}

	public void EquipMuzzle()
	{
		GameManager.instance.player.myCustomization.SetMuzzle (curWeapon.equipedMuzzle);
		SelectMuzzle (curWeapon.equipedMuzzle);
		Account.instance.Save ();
	}


	/// <summary>
	/// index is a place in curCategory's list, not a global weapon index.
	/// </summary>
	public void SelectWeapon(int index)
	{
		curWeapon=curCategory.WeaponsInCategory[index];
		curWep = curWeapon.MenuModel;
		weaponStats.SetWeapon (curWeapon);
	}

	/// <summary>
	/// Browsing writes straight into the weapon's equipedScope; the player's customization is not
	/// touched here.
	/// </summary>
	public void SelectScope(int index)
	{
		curWeapon.equipedScope = index;
		weaponStats.SetScope (curWeapon.equipedScope);
	}

	public void SelectMuzzle(int index)
	{
		curWeapon.equipedMuzzle = index;
		weaponStats.SetMuzzle (curWeapon.equipedMuzzle);
	}

	/// <summary>
	/// Steps by side with wrap-around, after hiding the current model. With 4 weapons, index 3 plus
	/// 1 becomes -1, then 0; index 0 minus 1 becomes 4, then 3.
	/// </summary>
	public void NextWeapon(int side)
	{
		curCategory.WeaponsInCategory [curIndex].MenuModel.WeaponModel.gameObject.SetActive (false);
		if (curIndex+side>=curCategory.WeaponsInCategory.Count) {
			curIndex = -1;
		}
		if (curIndex+side<0) {
			curIndex = curCategory.WeaponsInCategory.Count;
		}
		curIndex += side;
		SelectWeapon (curIndex);
	}
	/// <summary>
	/// Same wrap-around over the weapon's scopes. The browsed position is kept on the menu model,
	/// so each weapon remembers its own.
	/// </summary>
	public void NextScope(int side)
	{
		if (curWep.shownScope + side >= curWeapon.allmyScopes.Count) {
			curWep.shownScope = -1;
		}
		if (curWep.shownScope + side < 0) {
			curWep.shownScope = curWeapon.allmyScopes.Count;
		}
		curWep.shownScope += side;

		SelectScope (curWep.shownScope);
	}

	/// <summary>
	/// Same as NextScope, for muzzles.
	/// </summary>
	public void NextMuzzle(int side)
	{
		if (curWep.shownMuzzle + side >= curWeapon.allmyMuzzles.Count) {
			curWep.shownMuzzle = -1;
		}
		if (curWep.shownMuzzle + side < 0) {
			curWep.shownMuzzle = curWeapon.allmyMuzzles.Count;
		}
		curWep.shownMuzzle += side;
		SelectMuzzle (curWep.shownMuzzle);
	}


}

/// <summary>
/// Menu-side data for one weapon: the model transform moved by WeaponDealer's tweens, its table and
/// display anchors, and the browsed attachment indices.
/// </summary>
public class WeaponItem: MonoBehaviour
{
	public Transform WeaponModel;
	public Transform TablePosition;
	public Transform SelectedPosition;
	public int shownMuzzle;
	public int shownScope;
	public Transform muzzlePos;
	public Transform ScopesPos;

	public MeshRenderer weaponMeshrender;
}

/// <summary>
/// Opens the menus (main, level selection, customize), the rate prompt, the game-completed and
/// level-up screens, and keeps the top bar's currencies up to date.
/// </summary>
public class MenuManager : MonoBehaviour
{
	/// <summary>
	/// Set by Init; WeaponDealer.Start and WeaponStats read it, so Init must run first.
	/// </summary>
	public static MenuManager instance;

	public GameObject MainMenu;
	public GameObject LevelSelectionMenu;
	public GameObject CustomizeScreen;
	public GameObject SettingsMenu;
	public GameObject TopBar;
	public Text SoftCurrencyText;
	public Text HardCurrencyText;
	public GameObject RateScreen;
	public GameObject GameCompletedScreen;
	public LevelUpScreen LevelUpScreen;
	public MenuBar menuBar;
	public CustomizeMenu customizeMenu;
	public PlayerCustomization PlayerCustomization;

	// The experience needed to leave each level: the first entry is level 1's.
	public List<int> ExperienceTargets = new List<int>();

	/// <summary>
	/// One-shot flags. ShowMenu opens the rate prompt or the game-completed screen once, then
	/// clears the flag; the unlock methods in WeaponStats set AskToRate.
	/// </summary>
	public bool AskToRate;
	public bool ShowEndScreen;
	/// <summary>
	/// WeaponDealer.GoBack reads this to pick the screen to return to.
	/// </summary>
	public bool lastScreenIsLevelSelect;

	public void Init ()
	{
		instance = this;
	}

	/// <summary>
	/// Opens the main menu at start and on return from a level; experience won in the level brings
	/// the level-up here.
	/// </summary>
	public void ShowMenu ()
	{
		UIManager.instance.InterfaceScreen.SetActive(false);
		UIManager.instance.EndScreen.gameObject.SetActive(false);
		UIManager.instance.PauseScreen.SetActive(false);
		SettingsMenu.SetActive(false);
		TopBar.SetActive(true);
		menuBar.ShowMenuBar();
		ShowMainMenu();
		EnvironmentManager.instance.LoadMenu();
		SoundManager.instance.PlayMenu();

		if (AskToRate)
		{
			RateScreen.SetActive(true);
			AskToRate = false;
		}
		if (ShowEndScreen)
		{
			GameCompletedScreen.SetActive(true);
			ShowEndScreen = false;
		}

		// The clamp keeps the index in range. A level of 0 or below uses the first target; with 5
		// targets, level 7 uses index 4, the last one.
		Account.instance.CheckExperience(ExperienceTargets[Mathf.Clamp(Account.instance.PlayerLevel - 1, 0, ExperienceTargets.Count - 1)]);
		// Redrawn after the experience check, so the bar shows the account as that check leaves
		// it.
		UpdateTopbar();
	}

	public void ShowMainMenu ()
	{
		OpenMenu(MainMenu);
		lastScreenIsLevelSelect = false;
	}

	public void ShowLevelSelectionMenu ()
	{
		OpenMenu(LevelSelectionMenu);
		lastScreenIsLevelSelect = true;
	}

	public void ShowCustomizeMenu ()
	{
		customizeMenu.Init();
		OpenMenu(CustomizeScreen);
	}

	// Closes the other menu screens and fades the given one in, with the stage in its main state.
	void OpenMenu (GameObject menu)
	{
		// Every other listed screen is turned off, the dealer's included. The chosen one is faded
		// in with no screen fading out.
		foreach (GameObject screen in new GameObject[] { MainMenu, LevelSelectionMenu, CustomizeScreen, WeaponDealer.instance.WeaponDealerScreen })
		{
			if (screen != menu)
				screen.SetActive(false);
		}
		FadeManager.instance.DoFade(null, menu.GetComponent<CanvasGroup>());
		MenuStage.instance.SwitchState(MenuStage.MenuState.Main);
	}

	public void UpdateTopbar ()
	{
		SoftCurrencyText.text = ConvertToSortedString(Account.instance.SoftCurrency);
		HardCurrencyText.text = ConvertToSortedString(Account.instance.HardCurrency);
	}

	/// <summary>
	/// Groups the digits by thousands: 1250000 gives "1,250,000".
	/// </summary>
	public string ConvertToSortedString (int amount)
	{
		// Invariant culture keeps the separator a comma on every device locale. The final 0 makes
		// zero print as "0", and negative amounts keep their minus sign.
		return amount.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Fills the level-up screen's texts; this method only shows the screen and never hides it.
	/// </summary>
	public void ShowLevelUp (int level, int hardPrize)
	{
		LevelUpScreen.gameObject.SetActive(true);
		LevelUpScreen.LevelText.text = level.ToString();
		LevelUpScreen.IAPLeft.text = hardPrize.ToString();
	}

	/// <summary>
	/// Saves the customization and equips the player and the stage character with it.
	/// </summary>
	public void CustomizeCharacter ()
	{
		PlayerCustomization.Save();
		GameManager.instance.player.SetWeapon();
		MenuStage.instance.UpdateGun(PlayerCustomization.EquippedWeapon);
	}
}
