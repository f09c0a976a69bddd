using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The 3D stage behind the menus: a camera point for each menu state, and the character's guns.
/// </summary>
public class MenuStage : MonoBehaviour
{
	public static MenuStage instance;

	public enum MenuState { Main, WeaponDealer }
	public MenuState state;

	public Transform StageCamera;
	// One point for each MenuState, in the enum's order.
	public List<Transform> StatePoints = new List<Transform>();
	// One gun for each weapon, in Database order.
	public List<GameObject> Guns = new List<GameObject>();

	public void Init ()
	{
		instance = this;
	}

	public void SwitchState (MenuState newState)
	{
		state = newState;
		StageCamera.position = StatePoints[(int)newState].position;
		StageCamera.rotation = StatePoints[(int)newState].rotation;
	}

	public void UpdateGun (int weaponIndex)
	{
		for (int i = 0; i < Guns.Count; i++)
		{
			Guns[i].SetActive(i == weaponIndex);
		}
	}
}
