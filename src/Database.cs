using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds every weapon, scope and muzzle, and keeps what the player owns and equips, and the
/// power-up uses, in PlayerPrefs. The scene's values are the defaults of a fresh profile.
/// </summary>
public class Database : MonoBehaviour
{
	public static Database instance;

	public List<Weapon> Weapons = new List<Weapon>();
	public List<Scope> Scopes = new List<Scope>();
	public List<Muzzle> Muzzles = new List<Muzzle>();

	public IAPFunctions iapFunctions;

	public void Init ()
	{
		instance = this;

		for (int i = 0; i < Weapons.Count; i++)
		{
			Weapons[i].myIndex = i;
		}
		Keep(false);
		KeepAmmo(false);
	}

	public void Save ()
	{
		Keep(true);
		SaveAmmo();
	}

	public void SaveAmmo ()
	{
		KeepAmmo(true);
	}

	/// <summary>
	/// Flags each locked weapon that the player's new level makes reachable.
	/// </summary>
	public void CheckNewContent ()
	{
		foreach (Weapon weapon in Weapons)
		{
			if (!weapon.Unlocked && weapon.LevelRequirement == Account.instance.PlayerLevel)
				weapon.NewContent = true;
		}
	}

	// Writes every value when saving, or reads it back (keeping the current value as default).
	void Keep (bool save)
	{
		for (int i = 0; i < Weapons.Count; i++)
		{
			Weapon weapon = Weapons[i];
			string key = "Weapon" + i;
			weapon.Unlocked = Keep(key + "Unlocked", weapon.Unlocked, save);
			weapon.equipedScope = Keep(key + "Scope", weapon.equipedScope, save);
			weapon.equipedMuzzle = Keep(key + "Muzzle", weapon.equipedMuzzle, save);

			for (int j = 0; j < weapon.allmyScopes.Count; j++)
				weapon.allmyScopes[j].Unlocked = Keep(key + "Scope" + j + "Unlocked", weapon.allmyScopes[j].Unlocked, save);

			for (int j = 0; j < weapon.allmyMuzzles.Count; j++)
				weapon.allmyMuzzles[j].Unlocked = Keep(key + "Muzzle" + j + "Unlocked", weapon.allmyMuzzles[j].Unlocked, save);
		}
	}

	void KeepAmmo (bool save)
	{
		for (int i = 0; i < iapFunctions.IAPuses.Length; i++)
			iapFunctions.IAPuses[i] = Keep("IAPuses" + i, iapFunctions.IAPuses[i], save);
	}

	int Keep (string key, int value, bool save)
	{
		if (save)
			PlayerPrefs.SetInt(key, value);

		return PlayerPrefs.GetInt(key, value);
	}

	bool Keep (string key, bool value, bool save)
	{
		return Convert.ToBoolean(Keep(key, Convert.ToInt32(value), save));
	}
}
