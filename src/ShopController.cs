/*
 * Runs the in-game shop. It registers billing products and purchase handlers with Unibiller,
 * grants coins, guns and a one-time first-purchase bonus when purchases complete, and animates the
 * shop panes in and out. InitUnibill collects consumable IDs from PurchaseData and non-consumable
 * IDs from SpecialPurchaseData, then initialises the biller. If the biller reports a critical
 * error while BackupShop is false, onBillerReady falls back to InitUnibillBackup. The static
 * handlers reach the scene through the instance set in Start. The static Msg is cleared after a
 * failed or completed purchase and on Hide, and SwitchMenu picks which of the bank, boosts and
 * items pages is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;
using SimpleJSON;
using Unibill;

public class ShopController : MonoBehaviour, IPane {

    public static ShopController instance;

    /// <summary>
    /// Emptied after any failed or completed purchase and whenever the shop hides.
    /// </summary>
    public static string Msg;

    /// <summary>
    /// Starts true. onBillerReady runs the backup init only while this is false, and
    /// InitUnibillBackup sets it true again, so a second critical error does not start another
    /// backup init.
    /// </summary>
    public static bool BackupShop=true;

    public MenuController menuController;
    public GameObject LeftBook;
    public GameObject RightBook;
    public ShopEnum Shopenum;

    public GameObject ItemIco;
    public GameObject BoostIco;
    public GameObject BankIco;

    public GameObject ItemsMenu;
    public GameObject BoostMenu;
    public GameObject BankMenu;

    public BankItemsController bankItemsController;

    public GameObject Fade;
    public GameObject FirstPurchaseBonus;
    /// <summary>
    /// Per instance, so this controller slides the first-purchase bonus panel in at most once.
    /// </summary>
    bool FirstPurchaseBonusShow=false;

    public AudioSource ShowHideSound;

    public BoostItemController boostItemController;
    public ShopItemController shopItemController;

    /// <summary>
    /// A static request that Show uses up: it goes back to false as soon as the bonus panel is
    /// shown.
    /// </summary>
    public static bool ShowFPB=false;

	// Use this for initialization
	void Start () {
        // Set in Start rather than Awake. FirstPurchaseBonusReward dereferences instance, so it
        // relies on Start having run.
        instance = this;
	}

	public static void InitUnibill() {
        /* Use this to listen to billing events */
        Unibiller.onPurchaseComplete += FirstPurchaseBonusReward;
        // FirstPurchaseBonusReward is added to onPurchaseComplete before this handler, and both
        // are subscribed to every completed purchase.
        Unibiller.onPurchaseComplete += onPurchaseComplete;
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onPurchaseFailed += onPurchaseFailed;
        Unibiller.onPurchaseDeferred += onPurchaseDeferred;
        List<ProductDefinition> definitions = new List<ProductDefinition>();
        // Starts at index 1 and leaves out entries with an empty IAP ID, so only filled slots 1 to
        // GetCount()-1 become consumable products.
        for (int i = 1; i < PurchaseData.GetCount(); i++)
        {
           if (PurchaseData.GetIAPID(i)!=string.Empty) {
                    ProductDefinition product = new ProductDefinition(PurchaseData.GetIAPID(i), PurchaseType.Consumable);
                    definitions.Add(product);       
            }
        }
        // Special items are registered as non-consumable, so the store treats each as a one-time
        // purchase.
        for (int i = 1; i < SpecialPurchaseData.GetCount(); i++)
        {
            if (SpecialPurchaseData.GetIAPID(i)!=string.Empty) {
                 ProductDefinition product = new ProductDefinition(SpecialPurchaseData.GetIAPID(i), PurchaseType.NonConsumable);
                 definitions.Add(product);
            }
        }
        // One list holding both groups is passed in; the result arrives later through
        // onBillerReady.
        Unibiller.Initialise(definitions);

    }

    public static void InitUnibillBackup() {
        BackupShop =true;
        // Reinitialises PurchaseData with true and registers only its consumables. Special items
        // are left out and the event handlers are not added again.
        PurchaseData.Initialize(true);
        List<ProductDefinition> definitions = new List<ProductDefinition>();
        for (int i = 1; i < PurchaseData.GetCount(); i++)
        {
            if (PurchaseData.GetIAPID(i)!=string.Empty) {
                     ProductDefinition product = new ProductDefinition(PurchaseData.GetIAPID(i), PurchaseType.Consumable);
                definitions.Add(product);
            }
        }
        Unibiller.Initialise(definitions);
    }

    static void onBillerReady(UnibillState state)
    {
        switch (state)
        {
            case UnibillState.SUCCESS:
            break;
            case UnibillState.SUCCESS_WITH_ERRORS:
            break;
            case UnibillState.CRITICAL_ERROR:
            // Only a critical error leads to any action; success, with or without errors, leaves
            // the biller as it was initialised.
            if (!BackupShop) {
                InitUnibillBackup();
            }
            break;
        }
    }

    static void onPurchaseFailed(PurchaseFailedEvent purchaseFailedEvent)
    {
        // The check only skips a needless write; either way Msg ends up empty.
        if (!string.IsNullOrEmpty(Msg)) {
            Msg = string.Empty;
        }
    }

    /// <summary>
    /// Deferred purchases are ignored here, and no currency is credited on this path.
    /// </summary>
    static void onPurchaseDeferred(PurchasableItem purchasableItem)
    {
    }

    static void onPurchaseComplete(PurchasableItem purchasableItem)
    {
        // Every completed purchase, of any product, increments the counter and turns NoAds on.
        Global.PurchaseCounter++;
        Global.NoAds = true;
        // Any result other than the literal "ID" is parsed as a gun id. A failed parse or a zero
        // leaves id at 0, so no gun is bought.
        if (SpecialPurchaseData.GetWeaponIDByIAPID(purchasableItem.Id) != "ID")
        {
            int id = 0;
            int.TryParse(SpecialPurchaseData.GetWeaponIDByIAPID(purchasableItem.Id),out id);
            if (id!=0) {
                GunData.GunBuy(id);
                WeaponController.instance.UpdateStats();
            }
           
        }
        // This check does not depend on the weapon check above, so a SKU that passes both gets
        // both rewards.
        if (PurchaseData.NormalPurchaseSKU(purchasableItem.Id))
        {
            // Gold and silver are looked up in PurchaseData by the internal id mapped from the IAP
            // id. They are credited to the Unibiller balances named after the CurrencyEnum
            // members.
            int BonusGold = PurchaseData.GetRealGold(PurchaseData.GetIDByIAPID(purchasableItem.Id));
            Unibiller.CreditBalance(CurrencyEnum.GoldCoins.ToString(), BonusGold);
            Unibiller.CreditBalance(CurrencyEnum.NormalCoins.ToString(), PurchaseData.GetRealSilver(PurchaseData.GetIDByIAPID(purchasableItem.Id)));
            // The upper bar is refreshed only when its instance exists.
            if (UpperBarcontroller.instance != null)
            {
                UpperBarcontroller.instance.UpdateStats();
            }

            // Logs the purchase with its USD price from PurchaseData; this happens only for normal
            // purchase SKUs.
            Prime31.FacebookAndroid.logPurchaseEvent(PurchaseData.GetRealPriceInUSD(PurchaseData.GetIDByIAPID(purchasableItem.Id)), "USD");
         
        }

        if (!string.IsNullOrEmpty(Msg)) {
            Msg = string.Empty;
        }
    }

    static void ReportAdWordsConversion(float purchaseValue)
    {
        // Sorts a price into fixed tiers by range, with each upper bound midway between two tiers.
        // So 3.5 falls under 4 and reports 3.00, 9 falls under 11.5 and reports 10.00, and
        // anything above 95 reports 100.00. Each tier sends the same value to both the conversion
        // report and the remarketing event.
        if (purchaseValue <= 2f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_1", "1.00", true);
            RemarketingManager.SendPurchaseEvent("1.00");
        }
        else if (purchaseValue <= 4f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_3", "3.00", true);
            RemarketingManager.SendPurchaseEvent("3.00");
        }
        else if (purchaseValue <= 6f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_5", "5.00", true);
            RemarketingManager.SendPurchaseEvent("5.00");
        }
        else if (purchaseValue <= 8.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_7", "7.00", true);
            RemarketingManager.SendPurchaseEvent("7.00");
        }
        else if (purchaseValue <= 11.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_10", "10.00", true);
            RemarketingManager.SendPurchaseEvent("10.00");
        }
        else if (purchaseValue <= 15f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_13", "13.00", true);
            RemarketingManager.SendPurchaseEvent("13.00");
        }
        else if (purchaseValue <= 18.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_17", "17.00", true);
            RemarketingManager.SendPurchaseEvent("17.00");
        }
        else if (purchaseValue <= 22.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_20", "20.00", true);
            RemarketingManager.SendPurchaseEvent("20.00");
        }
        else if (purchaseValue <= 27.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_25", "25.00", true);
            RemarketingManager.SendPurchaseEvent("25.00");
        }
        else if (purchaseValue <= 32.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_30", "30.00", true);
            RemarketingManager.SendPurchaseEvent("30.00");
        }
        else if (purchaseValue <= 37.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_35", "35.00", true);
            RemarketingManager.SendPurchaseEvent("35.00");
        }
        else if (purchaseValue <= 42.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_40", "40.00", true);
            RemarketingManager.SendPurchaseEvent("40.00");
        }
        else if (purchaseValue <= 47.5f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_45", "45.00", true);
            RemarketingManager.SendPurchaseEvent("45.00");
        }
        else if (purchaseValue <=  55f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_50", "50.00", true);
            RemarketingManager.SendPurchaseEvent("50.00");
        }
        else if (purchaseValue <=  65f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_60", "60.00", true);
            RemarketingManager.SendPurchaseEvent("60.00");
        }
        else if (purchaseValue <=  75f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_70", "70.00", true);
            RemarketingManager.SendPurchaseEvent("70.00");
        }
        else if (purchaseValue <=  85f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_80", "80.00", true);
            RemarketingManager.SendPurchaseEvent("80.00");
        }
        else if (purchaseValue <=  95f) {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_90", "90.00", true);
            RemarketingManager.SendPurchaseEvent("90.00");
        }
        else {
            AdWordsPlugin.ReportConversion("YOUR_ADWORDS_CONVERSION_ID", "YOUR_CONVERSION_LABEL_100", "100.00", true);
            RemarketingManager.SendPurchaseEvent("100.00");
        }
    }

   

    static void FirstPurchaseBonusReward(PurchasableItem purchasableItem)
    {
        // The Global flag is set before anything is granted, and the bonus is given only while the
        // flag is false, even though this handler fires on every purchase.
        if (!Global.FirstPurchaseBonusRewarded) {

            Global.FirstPurchaseBonusRewarded = true;

            // The bonus is 3 of each of the five boosts, 5 grenades, 5 medkits, 10000 NormalCoins
            // and 50 GoldCoins.
            Global.AddBoostAmount(BoostEnum.DOUBLE_FATAL, 3);
            Global.AddBoostAmount(BoostEnum.FIRE_RATE_UP, 3);
            Global.AddBoostAmount(BoostEnum.POWER_UP, 3);
            Global.AddBoostAmount(BoostEnum.DOUBLE_CASH, 3);
            Global.AddBoostAmount(BoostEnum.DOUBLE_EXPERIENCE, 3);
            Global.Grenade+=5;
            Global.Medkit+=5;

            Unibiller.CreditBalance(CurrencyEnum.NormalCoins.ToString(), 10000);
            Unibiller.CreditBalance(CurrencyEnum.GoldCoins.ToString(), 50);

        }

        // The UI refresh below runs on every purchase, whether or not a bonus was granted, and
        // skips any controller reference that is null.
        if (instance.menuController!=null) {    
            instance.menuController.upperBarcontroller.UpdateStats();
        }
        if (instance.boostItemController!=null) {
            instance.boostItemController.UpdateBoostAmount();
        }
        if (instance.shopItemController!=null) {
            instance.shopItemController.UpdateAmount();
        }
   }

    
    // GUI Methods
	
    public void SwitchMenu(ShopEnum shopenum)
    {
        // Stores the page and redraws right away; Show calls this with BANK every time it opens.
        Shopenum=shopenum;
        ShopUpdate();
    }

    public void ShopUpdate()
    {
        // All three pages are turned off first, so exactly one is active for BANK, BOOSTS or
        // ITEMS; any other value leaves all three hidden.
        OffAllMenu();
        switch(Shopenum)
        { 
                case ShopEnum.BANK:
                    BankMenu.SetActive(true);
                    // The selected tab icon scales to 1.15 over 1 second and fades to full alpha
                    // over 0.5 seconds, while the other two go back to scale 1 and alpha 0.5.
                    iTween.ScaleTo(BankIco, iTween.Hash("scale", Vector3.one*1.15f,"time",1f));
                    iTween.ScaleTo(BoostIco, iTween.Hash("scale", Vector3.one,"time",1f));
                    iTween.ScaleTo(ItemIco, iTween.Hash("scale", Vector3.one,"time",1f));

                    iTween.FadeTo(BankIco, iTween.Hash("alpha", 1f, "time", .5f));
                    iTween.FadeTo(BoostIco, iTween.Hash("alpha", .5f, "time", .5f));
                    iTween.FadeTo(ItemIco, iTween.Hash("alpha", .5f, "time", .5f));
                    // The bank page is the only one whose controller also gets a Show call.
                    bankItemsController.Show();
                    break;
                    case ShopEnum.BOOSTS:
                    BoostMenu.SetActive(true);
                    iTween.ScaleTo(BankIco, iTween.Hash("scale", Vector3.one,"time",1f));
                    iTween.ScaleTo(BoostIco, iTween.Hash("scale", Vector3.one*1.15f,"time",1f));
                    iTween.ScaleTo(ItemIco, iTween.Hash("scale",  Vector3.one,"time",1f));

                    iTween.FadeTo(BankIco, iTween.Hash("alpha", .5f, "time", .5f));
                    iTween.FadeTo(BoostIco, iTween.Hash("alpha", 1f, "time", .5f));
                    iTween.FadeTo(ItemIco, iTween.Hash("alpha", .5f, "time", .5f));
                    break;
                    case ShopEnum.ITEMS:
                    ItemsMenu.SetActive(true);
                    iTween.ScaleTo(BankIco, iTween.Hash("scale", Vector3.one,"time",1f));
                    iTween.ScaleTo(BoostIco, iTween.Hash("scale", Vector3.one,"time",1f));
                    iTween.ScaleTo(ItemIco, iTween.Hash("scale", Vector3.one*1.15f,"time",1f));

                    iTween.FadeTo(BankIco, iTween.Hash("alpha", .5f, "time", .5f));
                    iTween.FadeTo(BoostIco, iTween.Hash("alpha", .5f, "time", .5f));
                    iTween.FadeTo(ItemIco, iTween.Hash("alpha", 1f, "time", .5f));
                    break;
        }
    }

    void OffAllMenu()
    {
        ItemsMenu.SetActive(false);
        BoostMenu.SetActive(false);
        BankMenu.SetActive(false);
    }

    public float Show()
    {
        // The bonus panel needs all three: a pending ShowFPB request, no earlier showing by this
        // controller, and the bonus not yet granted.
        if (ShowFPB && !FirstPurchaseBonusShow && !Global.FirstPurchaseBonusRewarded) {
            ShowHideSound.Play();
            ShowFPB=false;
            FirstPurchaseBonusShow=true;

            // Back slides the bonus panel down to y -790 and calls Show again.
            // FirstPurchaseBonusShow is now true, so that second call takes the else branch and
            // opens the books.
            Global.BackAction=()=>{
                iTween.MoveTo(FirstPurchaseBonus, iTween.Hash("position", new Vector3(0f,-790, 0f), "time", .6f,"easetype",iTween.EaseType.easeOutCubic));
                Show();
            };
            iTween.MoveTo(FirstPurchaseBonus, iTween.Hash("position", new Vector3(0f,0, 0f), "time", .8f,"easetype",iTween.EaseType.easeOutCubic));
        }
        else {
            ShowHideSound.Play();
            // Both book targets go through UIFloatingElement.AdjustPosition for their side. Hide
            // uses -520 and 800 with the same adjustment, so the two methods move the books
            // between an open position and a closed one.
            iTween.MoveTo(LeftBook, iTween.Hash("position", UIFloatingElement.AdjustPosition(new Vector3(-280,0,0),UIFloatingElement.UIFloatSide.Left, UIFloatingElement.UIFloatType.Relative), "time", .8f,"easetype",iTween.EaseType.easeOutCubic));
            iTween.MoveTo(RightBook, iTween.Hash("position", UIFloatingElement.AdjustPosition(new Vector3(0,0,0),UIFloatingElement.UIFloatSide.Right, UIFloatingElement.UIFloatType.Relative), "time", .8f,"easetype",iTween.EaseType.easeOutCubic));
        }
        // Runs in both branches, so the bank page is selected even while the bonus panel covers
        // it.
        SwitchMenu(ShopEnum.BANK);
        Fade.SetActive(true);
        // Returns 1 on every path, as Hide does.
        return 1;
    }

    public float Hide()
    {
        // Leaving the shop drops any pending message.
        Msg = string.Empty;

        ShowHideSound.Play();
        Fade.SetActive(false);
        iTween.MoveTo(LeftBook, iTween.Hash("position", UIFloatingElement.AdjustPosition(new Vector3(-520,0,0),UIFloatingElement.UIFloatSide.Left, UIFloatingElement.UIFloatType.Relative), "time", .8f,"easetype",iTween.EaseType.easeOutCubic));
        iTween.MoveTo(RightBook, iTween.Hash("position", UIFloatingElement.AdjustPosition(new Vector3(800,0,0),UIFloatingElement.UIFloatSide.Right, UIFloatingElement.UIFloatType.Relative), "time", .8f,"easetype",iTween.EaseType.easeOutCubic));

        return 1;
    }
}
