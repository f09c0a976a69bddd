/*
 * Each frame, Update locks onto the nearest GangMember within lockAngle degrees of the camera's
 * forward direction and publishes it as UIManager.targettedNPC. Fire kills that target and clears
 * the field, so a shot hits only what is locked at that moment. While firing is set, Update
 * retries Fire every frame, and the time since lastShot holds shots to one per
 * weaponFunctions.fireRate seconds.
 */
using UnityEngine;

/// <summary>
/// The sniper: carries the equipped weapon, locks on the nearest criminal in its sights and fires
/// while the fire button is held, one shot each FireRate.
/// </summary>
public class Player : MonoBehaviour
{
	public Camera mainCam;
	public PlayerCustomization myCustomization;
	public TouchLook m_touchLook;
	public Weapon myWeapon;
	public WeaponFunctions weaponFunctions;
	public WeaponModel weaponModel;

	public int explosiveRounds;
	public float lockAngle = 5;
	public float blastRadius = 5;

	bool firing;
	/// <summary>
	/// Negative infinity lets the first shot pass the fire-rate check.
	/// </summary>
	float lastShot = float.NegativeInfinity;

	public void SetData ()
	{
		SetWeapon();
		firing = false;
		lastShot = float.NegativeInfinity;
	}

	public void SetWeapon ()
	{
		myWeapon = Database.instance.Weapons[myCustomization.EquippedWeapon];
		// The player's scope and muzzle go on the weapon only where it owns them; else its first owned one.
		if (!myWeapon.allmyScopes[myCustomization.EquippedScope].Unlocked)
			myCustomization.EquippedScope = myWeapon.allmyScopes.FindIndex(scope => scope.Unlocked);
		if (!myWeapon.allmyMuzzles[myCustomization.EquippedMuzzle].Unlocked)
			myCustomization.EquippedMuzzle = myWeapon.allmyMuzzles.FindIndex(muzzle => muzzle.Unlocked);
		myWeapon.equipedScope = myCustomization.EquippedScope;
		myWeapon.equipedMuzzle = myCustomization.EquippedMuzzle;
		weaponFunctions.SetData();
	}

	void Update ()
	{
		LockOn();

		if (firing)
			Fire();
	}

	void LockOn ()
	{
		GangMember target = null;
		float nearest = float.MaxValue;
		foreach (GangMember criminal in FindObjectsOfType<GangMember>())
		{
			Vector3 toCriminal = criminal.transform.position - mainCam.transform.position;
			// The nearest criminal within the cone wins. With lockAngle 5, a criminal 4 degrees
			// off centre at 30 beats one dead centre at 40.
			if (Vector3.Angle(mainCam.transform.forward, toCriminal) <= lockAngle && toCriminal.magnitude < nearest)
			{
				target = criminal;
				nearest = toCriminal.magnitude;
			}
		}

		// The tutorial hears only of a change to a new, non-null target.
		if (target != null && target != UIManager.instance.targettedNPC && TutorialManager.instance != null)
			TutorialManager.instance.LockOn();

		UIManager.instance.targettedNPC = target;
	}

	public void StartFiring ()
	{
		firing = true;
		Fire();
	}

	public void StopFiring ()
	{
		firing = false;
	}

	public void Reload ()
	{
		// The next shot waits a full fireRate from now.
		lastShot = Time.time;
	}

	void Fire ()
	{
		if (Time.time - lastShot < weaponFunctions.fireRate)
			return;

		lastShot = Time.time;
		weaponModel.FireWeapon();
		if (LevelManager.instance.campaignStats != null)
			LevelManager.instance.campaignStats.ShotsFired++;
		if (TutorialManager.instance != null)
			TutorialManager.instance.FireWeapon();

		GangMember target = UIManager.instance.targettedNPC;
		if (target == null)
			return;

		// Cleared so that no target remains until LockOn picks one again next frame.
		UIManager.instance.targettedNPC = null;
		Vector3 hitPoint = target.transform.position;
		target.KillNPC(hitPoint, weaponFunctions.holdBreath);

		// Only a shot with a target uses an explosive round. It also kills every other criminal
		// within blastRadius of the hit.
		if (explosiveRounds > 0)
		{
			explosiveRounds--;
			foreach (GangMember other in FindObjectsOfType<GangMember>())
			{
				if (other != target && Vector3.Distance(other.transform.position, hitPoint) <= blastRadius)
					other.KillNPC(other.transform.position, false);
			}
		}
	}
}
