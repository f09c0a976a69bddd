using UnityEngine;

/// <summary>
/// A muzzle attachment of a weapon.
/// </summary>
public class Muzzle : MonoBehaviour
{
	public bool Unlocked;
	public int recoilReduction;
	public int SoftPrice;
	public int HardPrice;
	public int LevelRequirement;
}
