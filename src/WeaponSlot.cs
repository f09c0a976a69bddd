/*
 * Shows one slot of a weapon or item list. A weapon slot mirrors the weapon's new-content and
 * locked flags, and selecting it clears the weapon's own new-content flag while keeping the lock
 * current. The item overload only shows the item's menu icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour {
	public Transform camera;
	public RawImage RawIcon;
	public Image Icon;
	public Image Selected;

	public Image Locked;
	public Image NewContent;
	public Weapon myWeapon;
	
	public void SetSlot(Weapon weapon)
	{
		myWeapon = weapon;

		NewContent.gameObject.SetActive (weapon.NewContent);
		Locked.gameObject.SetActive (!weapon.Unlocked);
		Selected.gameObject.SetActive (false);
	}

	public void SetSlot(CustomizeItem item)
	{
		Icon.gameObject.SetActive (true);
		Icon.sprite= (item.MenuIcon);

	}

	public void SetSelected()
	{
		NewContent.gameObject.SetActive (false);
		myWeapon.NewContent = false;
		Selected.gameObject.SetActive (true);
		Locked.gameObject.SetActive (!myWeapon.Unlocked);
	}

	public void SetDeselected()
	{
		Selected.gameObject.SetActive (false);
	}
}
