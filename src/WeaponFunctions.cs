using UnityEngine;

/// <summary>
/// The equipped weapon's handling: time between shots and the held breath that makes a shot a
/// headshot.
/// </summary>
public class WeaponFunctions : MonoBehaviour
{
	public bool holdBreath;
	public float fireRate;

	public void SetData ()
	{
		fireRate = GameManager.instance.player.myWeapon.FireRate;
	}
}
