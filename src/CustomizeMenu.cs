using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills the customize menu's slots: one for each weapon, and the items' icons.
/// </summary>
public class CustomizeMenu : MonoBehaviour
{
	public List<WeaponSlot> WeaponSlots = new List<WeaponSlot>();
	public List<CustomizeItem> CustomizeItems = new List<CustomizeItem>();

	public void Init ()
	{
		for (int i = 0; i < Database.instance.Weapons.Count; i++)
		{
			WeaponSlots[i].SetSlot(Database.instance.Weapons[i]);
		}

		for (int i = 0; i < CustomizeItems.Count; i++)
		{
			WeaponSlots[i].SetSlot(CustomizeItems[i]);
		}
	}
}
