/*
 * Holds the player's saved profile as a scene singleton: level, experience, currencies, four token
 * counts, audio flags and unlocked weapon indices, copied to and from PlayerPrefs by Save and
 * Load. Awake sets the static instance, initialises the Database, loads the profile, then calls
 * Init on each manager present in the scene, so those managers run after the profile is in memory.
 * Purchase and settings code changes the public fields directly or through the currency helpers
 * and then calls Save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Account : MonoBehaviour
{
	/// <summary>
	/// Assigned first thing in Awake, before any manager Init runs, so those Init methods can
	/// already reach the profile.
	/// </summary>
	public static Account instance;

	public Weapon highestWeapon;
	public int MaxLevel = 20;
	/// <summary>
	/// Index of the first locked campaign entry, set in Awake; it keeps its current value (0 by
	/// default) when every entry is unlocked.
	/// </summary>
	public int HighestLevelUnlocked;

	public int CampaignLevel;

	public int PlayerLevel;
	public int Experience;
	public int SoftCurrency;
	public int HardCurrency;

	public int YakuzaTokens;
	public int ComptonTokens;
	public int RedneckTokens;
	public int CartelTokens;

	public bool MuteMusic;
	public bool MuteSound;
	/// <summary>
	/// Not serialized, so the inspector cannot set it; Load replaces this initial 2.0 with the
	/// stored value or 1.5.
	/// </summary>
	[System.NonSerialized]
	public float AimingSensitivity = 2.0f;
	public int BodyArmor;
	public int AskForRatingCounter;

	/// <summary>
	/// Indices into Database.instance.Weapons for unlocked weapons, rebuilt from scratch by
	/// SetWeaponInventory.
	/// </summary>
	public List<int> WeaponInventory = new List<int>();
	public bool UnlimitedAmmo = true; // unlimited ammo

	void Awake()
	{
		instance = this;

		// The Database is initialised before Load because Load ends in SetWeaponInventory, which
		// reads Database.instance.Weapons.
		if (FindObjectOfType(typeof(Database)) as Database != null)
			(FindObjectOfType(typeof(Database)) as Database).Init();

		Load();

		// Each Init runs only when an object of that type exists in the scene, and all of them run
		// after Load, so they see the loaded values.
		if (FindObjectOfType(typeof(UIManager)) as UIManager != null)
			(FindObjectOfType(typeof(UIManager)) as UIManager).Init();

		if (FindObjectOfType(typeof(GameManager)) as GameManager != null)
			(FindObjectOfType(typeof(GameManager)) as GameManager).Init();

		if (FindObjectOfType(typeof(SpawnManager)) as SpawnManager != null)
			(FindObjectOfType(typeof(SpawnManager)) as SpawnManager).Init();

		if (FindObjectOfType(typeof(SoundManager)) as SoundManager != null)
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).Init();

		if (FindObjectOfType(typeof(LevelManager)) as LevelManager != null)
			(FindObjectOfType(typeof(LevelManager)) as LevelManager).Init();

		if (FindObjectOfType(typeof(ObjectiveManager)) as ObjectiveManager != null)
			(FindObjectOfType(typeof(ObjectiveManager)) as ObjectiveManager).Init();

		if (FindObjectOfType(typeof(WaveManager)) as WaveManager != null)
			(FindObjectOfType(typeof(WaveManager)) as WaveManager).Init();

		if (FindObjectOfType(typeof(EnvironmentManager)) as EnvironmentManager != null)
			(FindObjectOfType(typeof(EnvironmentManager)) as EnvironmentManager).Init();

		if (FindObjectOfType(typeof(MenuStage)) as MenuStage != null)
			(FindObjectOfType(typeof(MenuStage)) as MenuStage).Init();

		if (FindObjectOfType(typeof(UIManager)) as UIManager != null)
			(FindObjectOfType(typeof(UIManager)) as UIManager).Init();

		if (FindObjectOfType(typeof(MenuManager)) as MenuManager != null)
			(FindObjectOfType(typeof(MenuManager)) as MenuManager).Init();

		if (FindObjectOfType(typeof(WeaponDealer)) as WeaponDealer != null)
			(FindObjectOfType(typeof(WeaponDealer)) as WeaponDealer).Init();

		if (FindObjectOfType(typeof(ConfirmPurchase)) as ConfirmPurchase != null)
			(FindObjectOfType(typeof(ConfirmPurchase)) as ConfirmPurchase).Init();

		if (FindObjectOfType(typeof(CustomizeMenu)) as CustomizeMenu != null)
			(FindObjectOfType(typeof(CustomizeMenu)) as CustomizeMenu).Init();

		if (FindObjectOfType(typeof(PlayerCustomization)) as PlayerCustomization != null)
			(FindObjectOfType(typeof(PlayerCustomization)) as PlayerCustomization).SetCharacter();

		if (FindObjectOfType(typeof(UnibillManager)) as UnibillManager != null)
			(FindObjectOfType(typeof(UnibillManager)) as UnibillManager).Init();

		if (FindObjectOfType(typeof(FadeManager)) as FadeManager != null)
			(FindObjectOfType(typeof(FadeManager)) as FadeManager).Init();

		// Needs LevelManager.instance to be set by now. Example: Unlocked flags true, true, false
		// give HighestLevelUnlocked = 2.
		for (int i = 0; i < LevelManager.instance.Campaign.Count; i++)
		{
			if (LevelManager.instance.Campaign[i].Unlocked == false)
			{
				HighestLevelUnlocked = i;
				break;
			}
		}
	
		// MenuManager.instance must already be set by its Init above.
		MenuManager.instance.ShowMenu();
	}

	/// <summary>
	/// Stores each field under a key equal to its name, with booleans as 0 or 1. It then saves the
	/// player customization and the Database, so GameManager.instance.player must exist when this
	/// is called.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.SetInt("CampaignLevel", CampaignLevel);
		PlayerPrefs.SetInt("SoftCurrency", SoftCurrency);
		PlayerPrefs.SetInt("HardCurrency", HardCurrency);

		PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
		PlayerPrefs.SetInt("Experience", Experience);

		PlayerPrefs.SetFloat("AimingSensitivity", AimingSensitivity);

		PlayerPrefs.SetInt("MuteMusic", Convert.ToInt32(MuteMusic));
		PlayerPrefs.SetInt("MuteSound", Convert.ToInt32(MuteSound));

		PlayerPrefs.SetInt("YakuzaTokens", YakuzaTokens);
		PlayerPrefs.SetInt("ComptonTokens", ComptonTokens);
		PlayerPrefs.SetInt("CartelTokens", CartelTokens);
		PlayerPrefs.SetInt("RedneckTokens", RedneckTokens);

		PlayerPrefs.SetInt("BodyArmor", BodyArmor);
		PlayerPrefs.SetInt("AskForRatingCounter", AskForRatingCounter);

		GameManager.instance.player.myCustomization.Save();
		Database.instance.Save();
	}

	/// <summary>
	/// Missing keys fall back to defaults: PlayerLevel 1, sensitivity 1.5, everything else 0 or
	/// false. UnlimitedAmmo is set to true, not read, and the weapon inventory is derived from the
	/// Database.
	/// </summary>
	public void Load()
	{
		CampaignLevel = PlayerPrefs.GetInt("CampaignLevel", 0);
		SoftCurrency = PlayerPrefs.GetInt("SoftCurrency", 0);
		HardCurrency = PlayerPrefs.GetInt("HardCurrency", 0); ;
		PlayerLevel = PlayerPrefs.GetInt("PlayerLevel", 1);
		Experience = PlayerPrefs.GetInt("Experience", 0);

		AimingSensitivity = PlayerPrefs.GetFloat("AimingSensitivity", 1.5f);

		MuteMusic = Convert.ToBoolean(PlayerPrefs.GetInt("MuteMusic", 0));
		MuteSound = Convert.ToBoolean(PlayerPrefs.GetInt("MuteSound", 0));

		YakuzaTokens = PlayerPrefs.GetInt("YakuzaTokens", 0);
		ComptonTokens = PlayerPrefs.GetInt("ComptonTokens", 0);
		CartelTokens = PlayerPrefs.GetInt("CartelTokens", 0);
		RedneckTokens = PlayerPrefs.GetInt("RedneckTokens", 0);

		BodyArmor = PlayerPrefs.GetInt("BodyArmor", 0);

		AskForRatingCounter = PlayerPrefs.GetInt("AskForRatingCounter", 0);

		UnlimitedAmmo = true; 
		SetWeaponInventory();
	}

	/// <summary>
	/// Unlocked weapons are added in ascending index order, so highestWeapon ends as the unlocked
	/// weapon with the largest index. With none unlocked, highestWeapon keeps its previous value.
	/// </summary>
	public void SetWeaponInventory ()
	{
		WeaponInventory.Clear();

		for(int i = 0; i < Database.instance.Weapons.Count; i++)
		{
			if(Database.instance.Weapons[i].Unlocked == true)
			{
				WeaponInventory.Add(i);
				highestWeapon = Database.instance.Weapons[i];
			}	
		}
	}

	/// <summary>
	/// Grants at most one level per call. With Experience 250 and target 100, PlayerLevel rises by
	/// one and Experience becomes 150, even though that still covers another level. Reaching
	/// exactly MaxLevel pays 10 hard currency and any other level pays 2. The profile is saved
	/// before the level-up screen appears.
	/// </summary>
	public void CheckExperience(int target)
	{
		if (Experience >= target)
		{
			PlayerLevel++;
			Experience -= target;

			int hardPrize = PlayerLevel == MaxLevel? 10 : 2;
			HardCurrency += hardPrize;

			Save();
			MenuManager.instance.ShowLevelUp(PlayerLevel,hardPrize);
			Database.instance.CheckNewContent();
		}
	}

	public void IncreaseHardCurrency (int Amount)
	{
		HardCurrency += Amount;
	}

	/// <summary>
	/// No balance check here, so HardCurrency can drop below zero. The purchase sound plays as
	/// well.
	/// </summary>
	public void DecreaseHardCurrency (int Amount)
	{
		HardCurrency -= Amount;
		SoundManager.instance.PlayBuySound();
	}

	public void IncreaseSoftCurrency (int Amount)
	{
		SoftCurrency += Amount;
	}


	public void DecreaseSoftCurrency (int Amount)
	{
		SoftCurrency -= Amount;
		SoundManager.instance.PlayBuySound();
	}

	/// <summary>
	/// Integer division truncates: 10 gives 3 and 2 gives 0. The parameter shadows the SoftCurrency
	/// field, so the account balance is neither read nor changed.
	/// </summary>
	public int ConvertSoftToHardCurrency (int SoftCurrency)
	{
		return SoftCurrency/3;
	}
}
