using UnityEngine;

/// <summary>
/// What the player carries: the equipped weapon and its scope and muzzle, kept in PlayerPrefs,
/// and the night look of a level.
/// </summary>
public class PlayerCustomization : MonoBehaviour
{
	public int EquippedWeapon;
	public int EquippedScope;
	public int EquippedMuzzle;

	public GameObject NightLook;

	public void SetWeapon (int index)
	{
		EquippedWeapon = index;
	}

	public void SetScope (int index)
	{
		EquippedScope = index;
	}

	public void SetMuzzle (int index)
	{
		EquippedMuzzle = index;
	}

	public void Save ()
	{
		PlayerPrefs.SetInt("EquippedWeapon", EquippedWeapon);
		PlayerPrefs.SetInt("EquippedScope", EquippedScope);
		PlayerPrefs.SetInt("EquippedMuzzle", EquippedMuzzle);
	}

	/// <summary>
	/// Reads back what Save wrote and equips the player with it.
	/// </summary>
	public void SetCharacter ()
	{
		EquippedWeapon = PlayerPrefs.GetInt("EquippedWeapon", EquippedWeapon);
		EquippedScope = PlayerPrefs.GetInt("EquippedScope", EquippedScope);
		EquippedMuzzle = PlayerPrefs.GetInt("EquippedMuzzle", EquippedMuzzle);

		GameManager.instance.player.SetWeapon();
	}

	public void SetNight (bool night)
	{
		NightLook.SetActive(night);
	}
}
