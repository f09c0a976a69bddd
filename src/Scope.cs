using UnityEngine;

/// <summary>
/// A scope attachment of a weapon.
/// </summary>
public class Scope : MonoBehaviour
{
	public bool Unlocked;
	public float zoomLevel;
	public int SoftPrice;
	public int HardPrice;
	public int LevelRequirement;
}
