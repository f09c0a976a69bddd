using UnityEngine;

/// <summary>
/// A power-up pack for sale: which power-up (IAPFunctions index), how many, and its prices; a
/// negative soft price means hard currency only.
/// </summary>
public class IAPData : MonoBehaviour
{
	public string Name;
	public string Description;
	public int IAPIndex;
	public int buyQuantity;
	public int softPrice;
	public int hardPrice;
}
