/*
 * Builds the menu scene by hand and tests its popups, Back handling, app rater and rewarded video.
 * MenuTest wires the upper bar, Clicker, PopupController, MenuController, the shop's bank, boost
 * and item menus, and WatchVideo into one scene, with row prefabs that the boost and item
 * controllers create rows from. Subclasses call BuildMenu or Open, then act through popup buttons,
 * Host key presses or Tap, which goes through the pointer path that Clicker handles. Gold reads
 * the store balance and Bar reads the text shown for it, so a test can compare the two.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menu scene: upper bar, Clicker, popups, the shop with its boost and item tabs, WatchVideo.
public abstract class MenuTest : GameTest
{
	protected MenuController menu; protected PopupController popup; protected ShopController shop;
	protected BoostItemController boosts; protected ShopItemController items; protected WatchVideo video;
	/// <summary>
	/// The eight boost prices and item costs follow BoostEnum order and item index, and subclasses
	/// assert against these numbers.
	/// </summary>
	protected static readonly int[] BoostPrices = { 1000, 300, 500, 10, 8, 5, 6, 8 }, ItemCosts = { 50, 17, 33, 24, 11, 8, 4, 3 };

	protected void BuildMenu()
	{
		// Template for one boost row, holding the icon, texts, infinite icon and background that
		// the boost controller fills.
		GameObject boostRow = Host.Prefab(() =>
		{
			BoostItem r = Add<BoostItem>("BoostItem");
			Transform t = r.transform;
			r.BoostPlaceHolder = Add<SpriteRenderer>("Icon", t);
			r.Name = Text("Name", t); r.Desc = Text("Desc", t); r.Cost = Text("Cost", t); r.Amount = Text("Amount", t);
			r.InfiniteIco = Child("InfiniteIco", t); r.ColorBg = Child("ColorBg", t);
			return r.gameObject;
		});
		GameObject itemRow = Host.Prefab(() =>
		{
			ShopItem r = Add<ShopItem>("ShopItem");
			// Each item row has a First and a Second half, each with its own sprite and amount
			// text.
			Transform t = r.transform, a = (r.FirstGameObject = Child("First", t)).transform, b = (r.SecondGameObject = Child("Second", t)).transform;
			r.ShopItemPlaceHolderFirst = a.gameObject.AddComponent<SpriteRenderer>(); r.ShopItemAmountFirst = Text("Amount", a);
			r.ShopItemPlaceHolderSecond = b.gameObject.AddComponent<SpriteRenderer>(); r.ShopItemAmountSecond = Text("Amount", b);
			r.Cost = Text("Cost", t); r.ColorBg = Child("ColorBg", t, false);
			return r.gameObject;
		});
		MenuController.RunFromLoader = true;
		Host.Build(() =>
		{
			UpperBarcontroller bar = Add<UpperBarcontroller>("UpperBar");
			bar.Gold = Text("Gold", bar.transform); bar.Silver = Text("Silver", bar.transform);
			Add<Clicker>("Clicker");
			popup = Add<PopupController>("Popups");
			Transform p = popup.transform;
			Transform g = (popup.BuyItemGoldPopup = Child("GoldPopup", p, false)).transform;
			popup.BuyItemGoldPopupDesc = Text("Desc", g); popup.BuyItemGoldPopupAmount = Text("Amount", g);
			popup.BuyItemNormalPopup = Child("NormalPopup", p, false);
			popup.InfoPupup = Child("InfoPopup", p, false);
			popup.InfoPopupDesc = Text("Desc", popup.InfoPupup.transform);
			LevelUP up = popup.levelUP = Add<LevelUP>("LevelUp", p);
			Transform u = up.transform;
			up.SilverReward = Text("Silver", u); up.GoldReward = Text("Gold", u); up.BoostAmount = Text("Boost", u);
			up.BoostRewardObj = Child("Boost", u); up.UnlockItems = Child("Unlock1", u); up.SecondUnlockItems = Child("Unlock2", u);
			// A single SpriteRenderer serves as the level-up popup's boost icon and both unlock
			// icons.
			up.BoostSptiteplaceHolder = up.FirstItemUnlockedSprite = up.SecondItemUnlockedSprite = Add<SpriteRenderer>("Icon", u);
			up.gameObject.SetActive(false);
			popup.SuggestionPopup = Child("Suggestion", p, false);
			popup.SuggestionPopupPlaceHolder = popup.SuggestionPopup.AddComponent<SpriteRenderer>();
			popup.ExitPopup = Child("Exit", p, false);
			popup.AppRater = Child("AppRater", p, false);
			menu = Add<MenuController>("Menu");
			menu.upperBarcontroller = bar; menu.popupController = popup; popup.menuController = menu;
			shop = menu.shopController = Add<ShopController>("Shop");
			Transform s = shop.transform;
			shop.menuController = menu;
			shop.ShowHideSound = shop.gameObject.AddComponent<AudioSource>();
			// Books, icons, fade and bonus panel only tween: one object stands for them.
			shop.LeftBook = shop.RightBook = shop.BankIco = shop.BoostIco = shop.ItemIco = shop.Fade = shop.FirstPurchaseBonus = Child("Deco", s);
			shop.BankMenu = Child("BankMenu", s, false);
			shop.bankItemsController = Add<BankItemsController>("Bank", shop.BankMenu.transform);
			shop.BoostMenu = Child("BoostMenu", s, false);
			boosts = shop.boostItemController = Add<BoostItemController>("Boosts", shop.BoostMenu.transform);
			Transform b = boosts.transform;
			boosts.shopController = shop; boosts.popupController = popup; boosts.BoostItemPrefab = boostRow;
			boosts.ClickAudio = boosts.gameObject.AddComponent<AudioSource>();
			boosts.DoubleExpAmount = Text("DoubleExp", b); boosts.FireRateAmount = Text("FireRate", b); boosts.PowerUpAmount = Text("PowerUp", b);
			boosts.DoubleCashAmount = Text("DoubleCash", b); boosts.DoubleFatal = Text("DoubleFatal", b);
			// Boost 2 is locked until level 3. Boosts 0 to 2 are unlimited, and the others are
			// counted.
			boosts.BoostObjects = Enumerable.Range(0, 8).Select(i => new BoostObject { Name = ((BoostEnum)i).ToString(), boost = (BoostEnum)i, LvLock = i == 2 ? 3 : 1, UnlimitedUse = i < 3, Cost = BoostPrices[i] }).ToArray();
			shop.ItemsMenu = Child("ItemsMenu", s, false);
			items = shop.shopItemController = Add<ShopItemController>("Items", shop.ItemsMenu.transform);
			items.popupController = popup; items.upperBarcontroller = bar; items.ShopItemPrefab = itemRow;
			items.ClickSound = items.gameObject.AddComponent<AudioSource>();
			items.MedkitAmount = Text("Medkits", items.transform); items.GranadeAmount = Text("Grenades", items.transform);
			int[] amounts = { 10, 3, 10, 10, 3, 3, 1, 1 };
			// Only items 0 and 1 have a second sprite and a coloured background. Both halves carry
			// the same amount.
			items.shopItemObjects = Enumerable.Range(0, 8).Select(i => new ShopItemObject { FirstSprite = new Sprite(), SecondSprite = i < 2 ? new Sprite() : null, FirstAmount = amounts[i], SecondAmount = amounts[i], Cost = ItemCosts[i], BgColored = i < 2 }).ToArray();
			video = Add<WatchVideo>("WatchVideo");
			video.menuController = menu;
		});
		// One frame lets the built components start before any test acts on them.
		Host.Frame();
	}

	protected void Open(ShopEnum tab)
	{
		BuildMenu();
		menu.ShowShopBank("");
		// The bank opens first, and then the requested tab is switched in.
		shop.SwitchMenu(tab);
		Host.Frame();
	}

	protected static decimal Gold { get { return Unibiller.GetCurrencyBalance("GoldCoins"); } }
	protected static string Bar { get { return UpperBarcontroller.instance.Gold.text; } }

	/// <summary>
	/// With two heights the drag loop is empty, so this is a press and release at the same point
	/// with no hold.
	/// </summary>
	protected static void Tap(Component c) { Swipe(c, 0, 360, 360); }

	// Press at height y[0], drag through the middle ones, release at the last hold seconds later.
	protected static void Swipe(Component c, float hold, params float[] y)
	{
		Host.PointerDown(c.gameObject, new Vector3(600, y[0]));
		for (int i = 1; i < y.Length - 1; i++) Host.PointerDrag(c.gameObject, new Vector3(600, y[i]));
		// Time moves on before the release, so a swipe with a hold can cross time-based
		// thresholds.
		Host.Seconds(hold);
		Host.PointerUp(c.gameObject, new Vector3(600, y[y.Length - 1]));
	}
}

public class PopupTests : MenuTest
{
	// Job 9, Popups
	[Fact]
	public void BuyPopupButtonsRunTheirActionOnceAndLockTaps()
	{
		BuildMenu();
		int yes = 0, no = 0;
		popup.ShowBuyItemGoldPopup(7, () => yes++, () => no++);
		// The popup's question and the price 7 come right after the first two screen texts.
		Assert.Equal(new[] { "Do you want to buy this item? \n It cost:", "7" }, Host.ScreenTexts().Skip(2).Take(2));
		// Button1NoHide runs the yes action but leaves the popup open.
		popup.Button1NoHide();
		Assert.True(popup.BuyItemGoldPopup.activeSelf);
		popup.Button1();
		// The second Button1 comes after the popup has hidden and does not run yes again, so yes
		// ends at 2.
		popup.Button1();
		Assert.False(popup.BuyItemGoldPopup.activeSelf);
		Assert.Equal(new[] { 2, 0 }, new[] { yes, no });
		Assert.Equal(1.5f, Clicker.lockTime);
		// With time stopped, Button2 still runs the no action and sets the same 1.5-second touch
		// lock.
		Time.timeScale = 0;
		popup.ShowInfoPopup("Paused", null);
		popup.Button2();
		Assert.Equal(new[] { 2, 1 }, new[] { yes, no });
		Assert.False(popup.InfoPupup.activeSelf);
		Assert.Equal(1.5f, Clicker.lockTime);
		// After 1.6 seconds the 1.5-second lock has run out.
		Host.Seconds(1.6f);
		Assert.False(Clicker.touchLock);
	}

	[Fact]
	public void BackClosesPopupsAndLevelUpShowsItsRewards()
	{
		BuildMenu();
		popup.ShowBuyItemGoldPopup(7, null, null);
		popup.ShowInfoPopup("Info", null);
		Host.PressKey(KeyCode.Escape);
		// One Back closes both open popups.
		Assert.False(popup.BuyItemGoldPopup.activeSelf || popup.InfoPupup.activeSelf);
		popup.ShowLevelUp(100, 2, new Sprite(), null, new Sprite(), null);
		Assert.Equal(new[] { "x100", "x2", "x3" }, Host.ScreenTexts().Skip(2).Take(3));
		Assert.False(popup.levelUP.UnlockItems.activeSelf);
		// The first unlock slot stays hidden, while the second slot and the boost reward show.
		Assert.True(popup.levelUP.SecondUnlockItems.activeSelf && popup.levelUP.BoostRewardObj.activeSelf);
		Host.PressKey(KeyCode.Escape);
		Assert.False(popup.levelUP.gameObject.activeSelf);
		popup.ShowSuggestionPopup(null, () => popup.ShowExitPopup());
		// CheckIt runs the second action, which opens the exit popup, and closes the suggestion.
		popup.CheckItSuggestionPopup();
		Assert.True(popup.ExitPopup.activeSelf && !popup.SuggestionPopup.activeSelf);
		popup.ShowExitPopup();
		// A second ShowExitPopup closes it again, so the call toggles.
		Assert.False(popup.ExitPopup.activeSelf);
	}

	// Job 9, Back in the menu: the bonus panel's step, a popup closed by its button, then the shop, then the
	// exit popup, which Back toggles.
	[Fact]
	public void BackRunsTheBackActionThenClosesTheShopThenTogglesTheExitPopup()
	{
		BuildMenu();
		menu.ShowShopBank("");
		// This first Back is taken by the shop's bonus panel step, so the shop stays open.
		Host.PressKey(KeyCode.Escape);
		popup.ShowBuyItemGoldPopup(5, null, null);
		popup.Button2();
		// Closing a popup with its button does not close the shop behind it.
		Assert.True(shop.Fade.activeSelf);
		Host.PressKey(KeyCode.Escape);
		Assert.False(shop.Fade.activeSelf || popup.ExitPopup.activeSelf);
		Host.PressKey(KeyCode.Escape);
		Assert.True(popup.ExitPopup.activeSelf);
		Host.PressKey(KeyCode.Escape);
		Assert.False(popup.ExitPopup.activeSelf);
	}

	[Fact]
	public void AppRaterShowsOncePerSessionUntilRated()
	{
		BuildMenu();
		popup.RateGame = true;
		// While RateGame is set the rater is not offered.
		bool rated = popup.WillShowAppRater();
		popup.RateGame = false;
		Assert.True(!rated && popup.WillShowAppRater());
		popup.ShowAppRater();
		Host.PressKey(KeyCode.Escape);
		// Once shown and closed with Back, the rater is not offered again in this session.
		Assert.False(popup.WillShowAppRater() || popup.AppRater.activeSelf);
	}

	// Job 10, Rewarded video: a tap through Clicker shows the ready video; watching it pays 2 gold.
	[Fact]
	public void WatchedVideoCreditsTwoGold()
	{
		BuildMenu();
		AdManager.MakeReady(false, false, true);
		Tap(video);
		Assert.Equal("video", AdManager.Showing);
		AdManager.CloseAd(true);
		// The store balance and the bar's text both read 2 after a fully watched video.
		Assert.Equal(new[] { "2", "2" }, new[] { Gold + "", Bar });
	}

	[Fact]
	public void NoVideoOrUnwatchedVideoPaysNothing()
	{
		BuildMenu();
		Tap(video);
		Assert.Equal("Video not available. \nCheck your internet connection \nor try again later.", popup.InfoPopupDesc.text);
		AdManager.MakeReady(false, false, true);
		popup.Button1();
		// A tap right after the info popup closes does not show the video. The same tap 0.6
		// seconds later does.
		Tap(video);
		Assert.Null(AdManager.Showing);
		Host.Seconds(0.6f);
		Tap(video);
		Assert.Equal("video", AdManager.Showing);
		// Closing the ad without a full watch leaves gold at 0.
		AdManager.CloseAd(false);
		WatchVideo.VideoSystemEnabled = false;
		Tap(video);
		// With the video system off, a tap shows "Coming soon." and no ad.
		Assert.Equal("Coming soon.", popup.InfoPopupDesc.text);
		Assert.Equal(0m, Gold);
	}
}
