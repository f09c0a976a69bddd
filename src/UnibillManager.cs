using UnityEngine;

/// <summary>
/// Sells the premium-currency packs through the billing plug-in's store; a pack is credited only
/// when the store answers that it was paid.
/// </summary>
public class UnibillManager : MonoBehaviour
{
	public static UnibillManager instance;

	UnibillPack pendingPack;

	public void Init ()
	{
		instance = this;
		Unibiller.onPurchaseCompleteEvent += OnPurchaseComplete;
		Unibiller.onPurchaseFailedEvent += OnPurchaseFailed;
		Unibiller.Initialise();
	}

	public void BuyPack (UnibillPack pack)
	{
		pendingPack = pack;
		Unibiller.initiatePurchase(pack.ID);
	}

	void OnPurchaseComplete (string productId)
	{
		if (pendingPack != null && pendingPack.ID == productId)
			pendingPack.CompletePurchase();
		pendingPack = null;
	}

	void OnPurchaseFailed (string productId)
	{
		Debug.Log("Purchase of " + productId + " not paid: nothing credited");
		pendingPack = null;
	}
}
