/*
 * Flashes a muzzle object when a weapon fires: FireWeapon starts a coroutine by name that shows
 * Muzzle for 0.075 seconds, then hides it.
 */
using UnityEngine;
using System.Collections;

public class WeaponModel : MonoBehaviour {

	public Transform Muzzle;

	public ParticleSystem FireEffect;

	public void FireWeapon()
	{
		// Models without a Muzzle assigned skip the flash.
		if (Muzzle == null)
			return;
		StartCoroutine ("fire");

	}

	IEnumerator fire()
	{
        Muzzle.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.075f);
		Muzzle.gameObject.SetActive (false);
		yield return 0;
	}
}
