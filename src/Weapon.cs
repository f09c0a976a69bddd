using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A weapon of the shop: prices, requirements, stats, its own scopes and muzzles and which of them
/// it carries. Values are set in the scene; Database numbers and saves it.
/// </summary>
public class Weapon : MonoBehaviour
{
	public string Name;
	public int myIndex;
	public bool Unlocked;
	public bool NewContent;

	public int SoftPrice;
	public int HardPrice;
	public int LevelRequirement;
	public int TokenID;
	public int TokenPrice;

	public float FireRate;
	public float SwaySpeed;
	public int RecoilPower;

	public WeaponItem MenuModel;
	public List<Scope> allmyScopes = new List<Scope>();
	public List<Muzzle> allmyMuzzles = new List<Muzzle>();
	public int equipedScope;
	public int equipedMuzzle;
}
