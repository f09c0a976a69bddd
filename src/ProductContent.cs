/*
 * Inspector data for one product in an offer: SetRef and SetData fill a product UI object, and the
 * unlock and grant methods, called by OfferContent after a purchase, change weapon or item state
 * and save it through Database.
 */
using UnityEngine;
using System;

[Serializable]
public class ProductContent  {
    public string productName;
    public float starAmount;
    public float powerAmount;
    public Sprite productPic;
    public int oldPrice;
    public int newPrice;
    public bool expanded;
    public GameObject myGOref;
    public ProductData myData;
    public ProductActionType myAction;
    public Weapon myWeapon;
    [Tooltip("0 = nuke,1 = gotcha (r3try),2 = ExplosiveAmmo,3 = headstart,4 = Scoremultiplier")]
    public int IAPIndex;
    public int IAPAmount;
    public int ScopeIndex;
    public int MuzzleIndex;

    private void CreateCallBack()
    {


    }

    public void SetRef(GameObject myRef)
    {
        myGOref = myRef;
        myData = myRef.GetComponent<ProductData>();
    }

    public void SetData()
    {
        if (myData)
        {
            Debug.Log("if this shows, values have changed");
            myData.imageLocation.sprite = productPic;
            myData.nameText.text = productName;
            myData.starsValue.text = starAmount.ToString();
            myData.PowerValue.text = powerAmount.ToString();
            // Discount as a percentage of the old price: old 200 and new 150 give 0.5 times 50,
            // shown as 25.
            float percent = 100f / oldPrice;
            myData.DiscountText.text = ((oldPrice - newPrice) * percent).ToString();
        }
    }

    public void UnlockWeapon()
    {
        Debug.Log("weapon Unlocked");
        myWeapon.Unlocked = true;
        Account.instance.SetWeaponInventory();
        Database.instance.Save();
    }

    public void UnlockMuzzle()
    {
        Debug.Log("unlock muzzle");
        // MuzzleIndex must lie within the weapon's muzzle list, as ScopeIndex must within its
        // scope list.
        myWeapon.allmyMuzzles[MuzzleIndex].Unlocked = true;
        Database.instance.Save();
    }

    public void UnlockScope()
    {
        Debug.Log("unlock scope");
        myWeapon.allmyScopes[ScopeIndex].Unlocked = true;
        Database.instance.Save();
    }

    public void AddIAPS()
    {
        Debug.Log("add IAPS");
        // Adds IAPAmount uses to the slot at IAPIndex, then saves ammo data.
        WaveManager.instance.iapfunctions.IAPuses[IAPIndex] += IAPAmount;
        Database.instance.SaveAmmo();
    }
}
