/*
 * Inspector data for one shop offer and its products. SetRef binds it to an instantiated offer
 * object and registers it for that object's buy button; SetData then fills the headers and totals,
 * and a purchase runs each product's unlock or grant in list order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class OfferContent  {
    public string Name;
    public Transform ProductContainer;
    public GameObject myGOref;
    public OfferData myData;
    public string headerLeft;
    public string headerRight;
    public bool offerExpires;
    public float timeLengthHours;
    public bool newOffer;
    public string aboutMessage;
    public List<ProductContent> CollectedProducts = new List<ProductContent>();
    private int totalOld;
    private int totalNew;

    public void SetRef(GameObject myRef)
    {
        myGOref = myRef;
        myData = myRef.GetComponent<OfferData>();
        ProductContainer = myData.productContainter;

        // Registers this offer so OfferData.BuyButton can reach OnPurchaseSuccess.
        myData.SetCallBackRef(this);
    }

    public void OnPurchaseSuccess()
    {
        for (int i = 0; i < CollectedProducts.Count; i++)
        {
            // Products whose action is not one of these four cases are skipped.
            switch (CollectedProducts[i].myAction)
            {
                case ProductActionType.UnlockWeapon:
                    CollectedProducts[i].UnlockWeapon();

                    break;
                case ProductActionType.UnlockScope:
                    CollectedProducts[i].UnlockScope();
                    break;
                case ProductActionType.UnlockMuzzle:
                    CollectedProducts[i].UnlockMuzzle();
                    break;
                case ProductActionType.AddIAP:
                    CollectedProducts[i].AddIAPS();
                    break;
            }
        }
    }

    public void SetData()
    {
        // Does nothing until SetRef has found an OfferData on the object.
        if (myData)
        {
            myData.headerTextRight.GetComponent<Text>().text = headerRight;
            myData.headerTextLeft.GetComponent<Text>().text = headerLeft;
            // Expiring offers show the time-left text in place of the right header; others show
            // the header and hide the timer.
            myData.TimeLeftText.gameObject.SetActive(offerExpires);
            myData.headerTextRight.gameObject.SetActive(!offerExpires);
            myData.timeLeftTime.GetComponent<Text>().text = timeLengthHours.ToString();

            SetMoney();
        }
    }

    void SetMoney()
    {
        // Totals restart at 0 so repeated calls don't accumulate.
        totalOld = 0;
        totalNew = 0;

        // Example: old prices 500 and 300 with new prices 250 and 150 show 800 and 400.
        for(int i = 0; i < CollectedProducts.Count;i++)
        {
            totalOld += CollectedProducts[i].oldPrice;
            totalNew += CollectedProducts[i].newPrice;
        }

        myData.oldPrice.GetComponent<Text>().text = totalOld.ToString();
        myData.newPrice.GetComponent<Text>().text = totalNew.ToString();
    }
}
