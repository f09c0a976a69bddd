/*
 * Builds the shop offer UI: each configured offer gets an offer object from the prefab of the
 * chosen type, each of its products gets a product object inside it, both are filled from their
 * data, and the offers are then laid out side by side.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialOfferManager : MonoBehaviour {

    public enum OfferType { ComboOffer,Popup }
    public GameObject ComboOfferPrefab;
    public GameObject PopUpOfferPrefab;
    public GameObject ProductPrefab;
    public Transform OfferContainer;
    public OfferType myOfferType;

    public List<OfferContent> CollectedOffers = new List<OfferContent>();
    public List<OfferContent> CurrentOffers = new List<OfferContent>();

    /// <summary>
    /// Builds each offer's UI object from the prefab of myOfferType, and a product object under it
    /// for each of its products.
    /// </summary>
    void Start()
    {
        GameObject offerPrefab = myOfferType == OfferType.ComboOffer ? ComboOfferPrefab : PopUpOfferPrefab;
        foreach (OfferContent offer in CollectedOffers)
        {
            offer.SetRef(Instantiate(offerPrefab, OfferContainer));
            foreach (ProductContent product in offer.CollectedProducts)
            {
                // Runs after the offer's SetRef, which supplies ProductContainer.
                product.SetRef(Instantiate(ProductPrefab, offer.ProductContainer));
                product.SetData();
            }
            offer.SetData();
        }
        SetOfferTransforms();
    }

    public void SetOfferTransforms()
    {
        for (int i = 0; i < CollectedOffers.Count; i++)
        {
            // Offers sit 400 units apart starting at x 200: indices 0, 1 and 2 go to 200, 600 and
            // 1000.
            CollectedOffers[i].myGOref.GetComponent<RectTransform>().anchoredPosition = new Vector2(400*i + 200, 0);
            // Resets scale to 1 after parenting under the container.
            CollectedOffers[i].myGOref.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        }
    }
}
