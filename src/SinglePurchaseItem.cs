/*
 * Binds a shop button to a Unibill purchasable item. Start resolves the item from ID through
 * PurchaseData, using IAPValue instead when ShopController.BackupShop is set, and fills the gold
 * and silver labels. Update keeps the price label in step with the item's localized price. Clicked
 * starts a purchase and subscribes to the completion and failure events, and both handlers
 * unsubscribe when they fire.
 */
using System;
using UnityEngine;

public class SinglePurchaseItem : MonoBehaviour, IClickable
{
    public string ID;

    public string IAPKey;
    public string IAPValue;

    public TextMesh Price;

    public TextMesh Gold;
    public TextMesh Silver;
    private PurchasableItem item;


    private void Start()
    {
        if (ShopController.BackupShop)
            ID = IAPValue;
        if (Gold != null)
            Gold.text = PurchaseData.GetRealGold(ID).ToString();
        if (Silver != null)
            Silver.text = PurchaseData.GetRealSilver(ID).ToString();
        // The loop keeps the last matching item, but the lookup by id just below overwrites item,
        // so Update uses the by-id result.
        if (ID != string.Empty)
            for (int i = 0; i < Unibiller.AllPurchasableItems.Length; i++)
            {
                if (Unibiller.AllPurchasableItems[i].Id == PurchaseData.GetIAPID(ID))
                {
                    item = Unibiller.AllPurchasableItems[i];
                }
            }
        if (ID != string.Empty)
        {
            item = Unibiller.GetPurchasableItemById(PurchaseData.GetIAPID(ID));
        }
    }

    void Update()
    {
        if (item != null)
        {
            if (item.localizedPriceString != null)
            {
                // The label is written only when the text differs, so an unchanged price does not
                // reassign the TextMesh every frame.
                if (Price.text != item.localizedPriceString)
                {
                    Price.text = item.localizedPriceString;
                }
            }
        }
    }

    public float Clicked()
    {
        if (ID != string.Empty)
            for (int i = 0; i < Unibiller.AllPurchasableItems.Length; i++)
            {
                if (Unibiller.AllPurchasableItems[i].Id == PurchaseData.GetIAPID(ID))
                {
                    Unibiller.onPurchaseComplete += onPurchaseComplete;
                    Unibiller.onPurchaseFailed += onPurchaseFailed;
                    // Handlers are attached on each click before the purchase starts. When no item
                    // matches, nothing is started, and 0 is returned either way.
                    Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[i], String.Empty);
                    return 0.0f;
                }
            }
        return 0.0f;
    }


    void onPurchaseComplete(PurchasableItem purchasableItem)
    {
        string id = PurchaseData.GetIDByIAPID(purchasableItem.Id);

        switch (id)
        {
            case "MEGADOUBLEPACK":

                break;

            case "GIGADOUBLEPACK":

                break;

            case "SUPERDOUBLEPACK":

                break;
        }

        // Both handlers are detached after any completion, so one click handles exactly one
        // outcome.
        Unibiller.onPurchaseComplete -= onPurchaseComplete;
        Unibiller.onPurchaseFailed -= onPurchaseFailed;

    }

    void onPurchaseFailed(Unibill.PurchaseFailedEvent purchaseFailedEvent)
    {
        // Failure detaches the same pair, leaving no handlers behind from this click.
        Unibiller.onPurchaseComplete -= onPurchaseComplete;
        Unibiller.onPurchaseFailed -= onPurchaseFailed;
    }
}
