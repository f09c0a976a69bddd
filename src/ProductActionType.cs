/// <summary>
/// What a product of a special offer gives when the offer is bought.
/// </summary>
public enum ProductActionType
{
	UnlockWeapon,
	UnlockScope,
	UnlockMuzzle,
	AddIAP
}
