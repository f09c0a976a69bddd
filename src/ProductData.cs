/*
 * Holds the UI fields a product entry fills in ProductContent.SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductData : MonoBehaviour {

    public Image imageLocation;
    public Text nameText;
    public Text starsValue;
    public Text PowerValue;
    public Text DiscountText;
}
