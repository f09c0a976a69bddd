/*
 * Holds the UI pieces of an offer prefab and forwards its buy button to the OfferContent
 * registered through SetCallBackRef.
 */
using UnityEngine;

public class OfferData : MonoBehaviour {

    public Transform headerTextRight;
    public Transform headerTextLeft;
    public Transform TimeLeftText;
    public Transform timeLeftTime;
    public Transform productContainter;
    public Transform oldPrice;
    public Transform newPrice;
    public OfferContent myContent;

    public void SetCallBackRef(OfferContent contentRef)
    {
        myContent = contentRef;
    }
	
	/// <summary>
	/// Requires SetCallBackRef to have run first; OfferContent.SetRef does this when the offer is
	/// built.
	/// </summary>
	public void BuyButton()
	{
		myContent.OnPurchaseSuccess ();
	}
}
