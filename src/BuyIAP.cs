/*
 * Drives one in-app item panel. setData fills the labels from an IAPData record, buyButtonIAP
 * passes the chosen price to ConfirmPurchase, and IncreaseIAP runs as its completion callback,
 * adding the bought quantity to iapFunctions.IAPuses and saving the Database. myData and
 * buyWithSoft carry state from setData and buyButtonIAP into that callback, so setData with a
 * record has to come first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyIAP : MonoBehaviour 
{
	public IAPFunctions iapFunctions;
	public Text Description;
	public Text IAPName;
	public GameObject SoftButton;
	public Text softText;
	public Text hardText;
	public Text inPossession;
	public Text buyQuantity;

	public int currIndex, currQuantity;
	
	private IAPData myData;
	private bool buyWithSoft;

	/// <summary>
	/// Every direct child must have a Button component.
	/// </summary>
	public void MakeChildrenInteractable()
	{
		foreach( Transform t in gameObject.transform)
		{
			t.GetComponent<Button> ().interactable = true;
		}
	}

	/// <summary>
	/// Called with no argument, it refreshes only the owned-count text, using the currIndex already
	/// set.
	/// </summary>
	public void setData(IAPData _myData = null)
	{
		if (_myData != null)
			currIndex = _myData.IAPIndex;
		inPossession.text = "You already own " + iapFunctions.IAPuses[currIndex].ToString() + " of these.";

		if (_myData == null)
			return;

		myData = _myData;
		currIndex = myData.IAPIndex;
		currQuantity = myData.buyQuantity;
		IAPName.text = iapFunctions.IAPTitle[myData.IAPIndex];
		Description.text = myData.Description;
		buyQuantity.text = "BUY x" + myData.buyQuantity.ToString();
		// A negative soft price hides the soft-currency button, leaving only the hard-currency
		// option.
		if(myData.softPrice < 0)
		{
			SoftButton.gameObject.SetActive(false);
		}
		else
		{
			SoftButton.gameObject.SetActive(true);
		}
		softText.text = MenuManager.instance.ConvertToSortedString(myData.softPrice);
		hardText.text = MenuManager.instance.ConvertToSortedString(myData.hardPrice);
	}

	public void buyButtonIAP(bool withSoft)
	{
		int amount = withSoft ? myData.softPrice : myData.hardPrice;
		buyWithSoft = withSoft;
		ConfirmPurchase.instance.HandlePayment(amount, withSoft, IncreaseIAP);
	}

	public void IncreaseIAP()
	{
		// currQuantity comes from the last setData call that had a record.
		iapFunctions.IAPuses[currIndex] += currQuantity;
		setData();
		Database.instance.Save();

		if (buyWithSoft == true) 
		{
			Analytics.gua.sendEventHit("Bought IAP with Soft Currency", myData.Name, null);
			}
		else 
		{
			Analytics.gua.sendEventHit("Bought IAP with Hard Currency", myData.Name, null);
			}
	}
}
