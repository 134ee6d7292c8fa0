/*
 * Builds the shop, bank, bonus panel and popups of the Menu3.0 menu, wires their references to
 * each other, and drives them through GoToShop, SwitchMenu, taps and Unibiller calls. Each test
 * advances game time with Host.Seconds or Host.Frame so slides and label updates can finish, then
 * checks positions, active states, balances and Global counters. ShopScene.Gold and
 * ShopScene.Silver read the balances back from Unibiller. A purchase through Unibiller completes
 * only after AllowNextPurchase; without it the tests treat the purchase as failed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The Menu3.0 objects of the shop, bank and store, wired as the scene holds them, after the loader's setup.
public class ShopScene
{
	public MenuController Menu;
	public PopupController Popups;
	public ShopController Shop;
	public BankItemsController Bank;
	public ShopFirstPurchaseBonus Bonus;
	public SinglePurchaseItem Pack;
	public TextMesh GoldLabel;

	static GameObject Go(string name, Transform parent = null, bool active = true) { return FirstScene.Child(name, parent, active); }
	static TextMesh Text(string name, Transform parent) { return FirstScene.Text(name, parent); }

	/// <summary>Built now, as the loader's launch leaves it; or, with asScene, registered as Menu3.0 for a later load.</summary>
	public ShopScene(bool asScene = false)
	{
		// The prefab is created once, before either branch, and the Wire lambda captures it in
		// both cases.
		GameObject item = Host.Prefab(FirstScene.BankItemPrefab);
		if (asScene) {
			// With asScene nothing is wired until the host loads Menu3.0, so every field of this
			// object stays null until then.
			Host.RegisterScene("Menu3.0", () => Wire(item));
			return;
		}
		// Set before Build so the menu sees the loader flag while it starts.
		MenuController.RunFromLoader = true;
		Host.Build(() => Wire(item));
		// Loader.Load, once the menu has started: the catalogue, then the bank list.
		Host.Frame();
		// Runs after one frame, so the menu's start code has already run before the catalogue and
		// bank list exist.
		ShopController.InitUnibill();
		Bank.Init();
	}

	/// <summary>
	/// Each component is added before any field points at it, so every reference is live once Wire
	/// returns. Objects created inactive (Info, Exit, Fade and the three tab menus) start hidden;
	/// the tests expect opening the shop to turn Fade and BankMenu on.
	/// </summary>
	void Wire(GameObject item)
	{
		Menu = Go("Menu").AddComponent<MenuController>();
		Menu.gameObject.AddComponent<Clicker>();
		UpperBarcontroller bar = Menu.upperBarcontroller = Go("UpperBar").AddComponent<UpperBarcontroller>();
		bar.Gold = Text("Gold", bar.transform);
		bar.Silver = Text("Silver", bar.transform);
		Go("Weapons").AddComponent<WeaponController>();
		Popups = Menu.popupController = Go("Popups").AddComponent<PopupController>();
		Popups.menuController = Menu;
		Popups.InfoPupup = Go("Info", Popups.transform, false);
		Popups.InfoPopupDesc = Text("InfoDesc", Popups.InfoPupup.transform);
		Popups.ExitPopup = Go("Exit", Popups.transform, false);
		Shop = Menu.shopController = Go("Shop").AddComponent<ShopController>();
		Shop.menuController = Menu;
		Shop.ShowHideSound = Shop.gameObject.AddComponent<AudioSource>();
		Shop.Fade = Go("Fade", Shop.transform, false);
		Shop.LeftBook = Go("LeftBook", Shop.transform);
		Shop.RightBook = Go("RightBook", Shop.transform);
		// These are the resting positions before any opening; the tests expect other values once
		// the shop has slid in or out.
		Shop.LeftBook.transform.position = new Vector3(-520, 0, 0);
		Shop.RightBook.transform.position = new Vector3(800, 0, 0);
		Shop.BankIco = Go("BankIco", Shop.transform);
		Shop.BoostIco = Go("BoostIco", Shop.transform);
		Shop.ItemIco = Go("ItemIco", Shop.transform);
		// The renderers let the tests read the icon alpha, which is 0.5 for a tab that is not
		// selected.
		foreach (GameObject ico in new[] { Shop.BankIco, Shop.BoostIco, Shop.ItemIco }) ico.AddComponent<SpriteRenderer>();
		Shop.BankMenu = Go("BankMenu", Shop.transform, false);
		Shop.BoostMenu = Go("BoostMenu", Shop.transform, false);
		Shop.ItemsMenu = Go("ItemsMenu", Shop.transform, false);
		Bank = Shop.bankItemsController = Go("BankList").AddComponent<BankItemsController>();
		Bank.BankItemPrefab = item;
		Bank.upperBarcontroller = bar;
		Bank.bankSprites = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
		Pack = Go("MegaPack", Shop.BankMenu.transform).AddComponent<SinglePurchaseItem>();
		// Job6 sets the price on the item fetched as megadoublepack and expects this pack's Price
		// label to show it.
		Pack.IAPValue = "MEGADOUBLEPACK";
		Pack.Price = Text("Price", Pack.transform);
		Pack.Gold = Text("PackGold", Pack.transform);
		Pack.Silver = Text("PackSilver", Pack.transform);
		Shop.FirstPurchaseBonus = Go("FirstPurchaseBonus", Shop.transform);
		Bonus = Shop.FirstPurchaseBonus.AddComponent<ShopFirstPurchaseBonus>();
		Bonus.shopController = Shop;
		// The panel rests at y -790 whenever it is not shown; Job6 expects it at the origin while
		// it is on screen.
		Bonus.transform.position = new Vector3(0, -790, 0);
		// The names must match public fields of ShopFirstPurchaseBonus exactly: for an unknown
		// name GetField returns null, and the SetValue call then throws NullReferenceException.
		foreach (string f in new[] { "DOUBLE_CASH", "DOUBLE_EXPERIENCE", "DOUBLE_FATAL", "FIRE_RATE_UP", "POWER_UP", "GoldCoins", "SilverCoins", "Grenade", "Medkit" })
			typeof(ShopFirstPurchaseBonus).GetField(f).SetValue(Bonus, Text(f, Bonus.transform));
		WriteCurrency label = Go("GoldLabel").AddComponent<WriteCurrency>();
		label.currencytext = GoldLabel = Text("Label", label.transform);
	}

	public static decimal Gold { get { return Unibiller.GetCurrencyBalance("GoldCoins"); } }
	/// <summary>
	/// Silver is the currency with the id NormalCoins.
	/// </summary>
	public static decimal Silver { get { return Unibiller.GetCurrencyBalance("NormalCoins"); } }
	/// <summary>
	/// X is fixed at 400 and y is scaled by a 720-pixel height, so At(0.5f) gives (400, 360, 0).
	/// </summary>
	public static Vector3 At(float viewportY) { return new Vector3(400, viewportY * 720, 0); }

	/// <summary>
	/// Down and up land on the same point with no frame between them, which is the tap the Clicker
	/// on the menu reacts to.
	/// </summary>
	public static void Tap(GameObject go)
	{
		Host.PointerDown(go, At(0.5f));
		Host.PointerUp(go, At(0.5f));
	}
}

public class ShopTests : GameTest
{
	static Vector3 Pos(GameObject go) { return go.transform.position; }

	// Job 5, Shop pane: opened on the bank tab (no bonus panel once it is rewarded), tabs switched, closed by Back.
	[Fact]
	public void Job5_ShopPaneSlidesInOnTheBankTabSwitchesTabsAndBackSlidesItOut()
	{
		Host.SetScreen(1560, 720);
		// The bonus already counts as rewarded, so the shop opens straight onto the books and the
		// bonus panel stays at its resting position.
		Global.FirstPurchaseBonusRewarded = true;
		ShopScene s = new ShopScene();
		ShopController shop = s.Shop;
		// The argument is kept in ShopController.Msg until the shop closes.
		s.Popups.GoToShop("itemsstore.Grnd.InM1.");
		Assert.Equal("itemsstore.Grnd.InM1.", ShopController.Msg);
		Assert.True(shop.Fade.activeSelf && shop.BankMenu.activeSelf && !shop.BoostMenu.activeSelf);
		Assert.True(shop.ShowHideSound.isPlaying);
		// One second lets the slide finish before positions are compared.
		Host.Seconds(1f);
		Assert.Equal(new Vector3(0, -790, 0), Pos(s.Bonus.gameObject));
		Assert.Equal(new Vector3(-420, 0, 0), Pos(shop.LeftBook));
		Assert.Equal(new Vector3(140, 0, 0), Pos(shop.RightBook));
		// The selected tab icon is scaled to 1.15 and the others are dimmed to alpha 0.5.
		Assert.Equal(Vector3.one * 1.15f, shop.BankIco.transform.localScale);
		Assert.Equal(0.5f, shop.ItemIco.GetComponent<SpriteRenderer>().color.a);
		shop.SwitchMenu(ShopEnum.BOOSTS);
		Host.Seconds(1f);
		Assert.True(shop.BoostMenu.activeSelf && !shop.BankMenu.activeSelf);
		Assert.Equal(Vector3.one * 1.15f, shop.BoostIco.transform.localScale);
		Assert.Equal(Vector3.one, shop.BankIco.transform.localScale);
		Assert.Equal(0.5f, shop.BankIco.GetComponent<SpriteRenderer>().color.a);
		// Back closes the shop: Msg is cleared, Fade is hidden and the books slide past their
		// starting positions.
		Global.BackAction();
		Host.Seconds(1f);
		Assert.Equal(string.Empty, ShopController.Msg);
		Assert.False(shop.Fade.activeSelf);
		Assert.Equal(new Vector3(-660, 0, 0), Pos(shop.LeftBook));
		Assert.Equal(new Vector3(940, 0, 0), Pos(shop.RightBook));
	}

	// Job 6, First-purchase bonus panel: the menu asks for it, it slides in before the books at the first
	// opening of the visit, a tap opens the shop and slides it away; the second opening shows the books.
	[Fact]
	public void Job6_FirstPurchaseBonusPanelComesFirstAndATapOpensTheBooks()
	{
		ShopScene s = new ShopScene();
		s.Popups.GoToShop();
		Host.Seconds(1f);
		// The panel is shown at the origin while the left book stays at its resting x of -520.
		Assert.Equal(Vector3.zero, Pos(s.Bonus.gameObject));
		Assert.Equal(new Vector3(-520, 0, 0), Pos(s.Shop.LeftBook));
		Assert.Equal(new[] { "x3", "x50", "x10000", "x5" }, new[] { s.Bonus.POWER_UP.text, s.Bonus.GoldCoins.text, s.Bonus.SilverCoins.text, s.Bonus.Medkit.text });
		ShopScene.Tap(s.Bonus.gameObject);
		Host.Seconds(1f);
		Assert.Equal(new Vector3(0, -790, 0), Pos(s.Bonus.gameObject));
		Assert.Equal(new Vector3(-280, 0, 0), Pos(s.Shop.LeftBook));
		// The second opening comes after a Back in the same visit, so only the books appear.
		s.Menu.Back();
		Host.Seconds(1f);
		s.Popups.GoToShop();
		Host.Seconds(1f);
		Assert.Equal(new Vector3(0, -790, 0), Pos(s.Bonus.gameObject));
		Assert.Equal(new Vector3(-280, 0, 0), Pos(s.Shop.LeftBook));
	}

	// Job 6, Single pack button: labels, store price, a tap through Clicker starts the purchase.
	[Fact]
	public void Job6_SinglePackShowsItsCoinsAndATapBuysIt()
	{
		ShopScene s = new ShopScene();
		s.Popups.GoToShop();
		Unibiller.GetPurchasableItemById("megadoublepack").localizedPriceString = "$1.99";
		Host.Frame();
		Assert.Equal(new[] { "150", "75000", "$1.99" }, new[] { s.Pack.Gold.text, s.Pack.Silver.text, s.Pack.Price.text });
		// No purchase has been allowed yet, so this tap fails and credits nothing.
		ShopScene.Tap(s.Pack.gameObject);
		Assert.Equal(0m, ShopScene.Gold);
		Unibiller.AllowNextPurchase();
		ShopScene.Tap(s.Pack.gameObject);
		// 200 gold is the pack's 150 plus the 50 on the bonus panel; 85000 silver is 75000 plus
		// 10000.
		Assert.Equal(200m, ShopScene.Gold);
		Assert.Equal(85000m, ShopScene.Silver);
	}

	// Job 4, Store purchase: a paid bank pack credits its coins, logs its price, ends ads and adds the first-purchase bonus.
	[Fact]
	public void Job4_PaidPackCreditsItsCoinsAndTheFirstPurchaseBonus()
	{
		ShopScene s = new ShopScene();
		s.Popups.GoToShop("bank");
		Unibiller.AllowNextPurchase();
		// Taps the first BankItem the bank list has created under itself.
		ShopScene.Tap(s.Bank.GetComponentsInChildren<BankItem>()[0].gameObject);
		Assert.Equal(125m, ShopScene.Gold);
		Assert.Equal(10000m, ShopScene.Silver);
		Assert.Equal("125", s.Menu.upperBarcontroller.Gold.text);
		Assert.Equal("10000", s.Menu.upperBarcontroller.Silver.text);
		// Exactly one event is sent, carrying the pack's price and currency.
		Assert.Equal((0.99, "USD"), Assert.Single(Prime31.FacebookAndroid.Sent));
		Assert.True(Global.NoAds);
		Assert.Equal(1, Global.PurchaseCounter);
		// Grenades and medkits come to 5 each and the two boosts to 3 each, the amounts the
		// first-purchase bonus grants.
		Assert.Equal(new[] { 5, 5, 3, 3 }, new[] { Global.Grenade, Global.Medkit, Global.GetBoostAmount(BoostEnum.DOUBLE_CASH), Global.GetBoostAmount(BoostEnum.POWER_UP) });
		Assert.Equal(string.Empty, ShopController.Msg);
	}

	[Fact]
	public void WeaponPackBuysTheGunAndTheBonusComesOnlyOnce()
	{
		ShopScene s = new ShopScene();
		Unibiller.AllowNextPurchase();
		Unibiller.initiatePurchase(Unibiller.GetPurchasableItemById("weaponpack1"), "");
		Unibiller.AllowNextPurchase();
		Unibiller.initiatePurchase(Unibiller.GetPurchasableItemById("weaponpack2"), "");
		// weaponpack1 sets GunBought2 and weaponpack2 sets GunBought3; GunBought4 stays unset.
		Assert.Equal(new[] { 1, 1, 0 }, new[] { PlayerPrefs.GetInt("GunBought2"), PlayerPrefs.GetInt("GunBought3"), PlayerPrefs.GetInt("GunBought4") });
		// 50 gold and 5 grenades show the bonus was added once, although both purchases completed.
		Assert.Equal(50m, ShopScene.Gold);
		Assert.Equal(5, Global.Grenade);
		Assert.Equal(2, Global.PurchaseCounter);
		Assert.Equal("50", s.Menu.upperBarcontroller.Gold.text);
	}

	// A failed purchase changes nothing; a completed one the tables do not know credits no coins.
	[Fact]
	public void FailedOrUnknownPurchaseCreditsNothing()
	{
		ShopScene s = new ShopScene();
		s.Popups.GoToShop("bank");
		// Without AllowNextPurchase the tap fails: no coins, no NoAds, no bonus and no counted
		// purchase.
		ShopScene.Tap(s.Pack.gameObject);
		Assert.Equal(new[] { 0m, 0m }, new[] { ShopScene.Gold, ShopScene.Silver });
		Assert.False(Global.NoAds || Global.FirstPurchaseBonusRewarded);
		Assert.Equal(0, Global.PurchaseCounter);
		Assert.Equal(string.Empty, ShopController.Msg);
		// The bonus is marked as rewarded, so coins from it cannot hide a credit from the unknown
		// pack.
		Global.FirstPurchaseBonusRewarded = true;
		Unibiller.AllowNextPurchase();
		Unibiller.initiatePurchase(new PurchasableItem { Id = "oldpack" }, "");
		Assert.Equal(new[] { 0m, 0m }, new[] { ShopScene.Gold, ShopScene.Silver });
		// The completed purchase is still counted even though its id credits no coins.
		Assert.Equal(1, Global.PurchaseCounter);
	}

	// A critical biller error switches to the backup catalogue (normal packs only) unless it is already in use.
	[Theory]
	[InlineData(false, 13)]
	[InlineData(true, 0)]
	public void CriticalBillerErrorRegistersTheBackupCatalogue(bool backup, int items)
	{
		ShopController.BackupShop = backup;
		ShopController.InitUnibill();
		Assert.Equal(16, Unibiller.AllPurchasableItems.Length);
		// An empty product list is the critical error; with no backup in use, 13 items are then
		// registered, and with a backup already in use the list stays empty.
		Unibiller.Initialise(new System.Collections.Generic.List<Unibill.ProductDefinition>());
		Assert.Equal(items, Unibiller.AllPurchasableItems.Length);
		Assert.True(ShopController.BackupShop);
	}

	// Job 11, Currency label: WriteCurrency shows its currency's balance.
	[Fact]
	public void Job11_CurrencyLabelShowsTheBalance()
	{
		WriteCurrency label = Add<WriteCurrency>("Silver");
		label.currency = CurrencyEnum.NormalCoins;
		label.currencytext = Text("Label", label.transform);
		// A frame passes so the label picks up the current balance.
		Host.Frame();
		Assert.Equal("0", label.currencytext.text);
		Unibiller.CreditBalance("NormalCoins", 300);
		Host.Frame();
		Assert.Equal("300", label.currencytext.text);
	}
}
