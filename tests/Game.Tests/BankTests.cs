/*
 * Drives the shop scene through the Host frame loop to check the bank list. It checks how the ten
 * rows are filled and positioned, how the list moves to BankItemsController.BankFocus, and which
 * pointer gestures buy a pack. Each test starts from a new ShopScene and arms a purchase with
 * Unibiller.AllowNextPurchase where a buy may happen. Results are read back from row positions,
 * texts and the ShopScene balances.
 */
using UnityEngine;
using Xunit;

public class BankTests : GameTest
{
	static BankItem[] Items(ShopScene s) { return s.Bank.GetComponentsInChildren<BankItem>(); }
	static float Y(BankItem item) { return item.transform.localPosition.y; }

	// Job 3, Bank: ten packs from IAPS, store prices, Show moves to BankFocus, a tap buys the pack.
	[Fact]
	public void Job3_BankListIsBuiltFocusedAndATapBuysThePack()
	{
		ShopScene s = new ShopScene();
		BankItem[] items = Items(s);
		Assert.Equal(10, items.Length);
		Assert.Equal(new[] { "x1000", "x1400", "x2000000", "x3600000" }, new[] { items[2].FakeCurrency.text, items[2].RealCurrency.text, items[9].FakeCurrency.text, items[9].RealCurrency.text });
		Assert.True(items[2].MostPopular.activeSelf && items[2].BgColored.activeSelf && !items[2].BigSale.activeSelf);
		Assert.True(items[4].BigSale.activeSelf && !items[4].MostPopular.activeSelf);
		Assert.Same(s.Bank.bankSprites[7], items[7].MoneyPlaceHolder.sprite);
		// Rows sit 165 apart below 160, so row 2 is at 160 - 2*165 = -170.
		Assert.Equal(-170f, Y(items[2]));
		Unibiller.GetPurchasableItemById("silver37500").localizedPriceString = "0,99 €";
		// The changed store price is expected on row 5 only after one frame has run.
		Host.Frame();
		Assert.Equal("0,99 €", items[5].Cost.text);
		BankItemsController.BankFocus = 6;
		s.Popups.GoToShop();
		// Two seconds are ceil(2 / (1/30) - 0.001) = 60 frames. Focus 6 is expected to leave row 5
		// at the top, 160, and row 6 one row below it, 160 - 165 = -5.
		Host.Seconds(2f);
		Assert.Equal(160f, Y(items[5]), 2);
		Assert.Equal(-5f, Y(items[6]), 2);
		Unibiller.AllowNextPurchase();
		ShopScene.Tap(items[6].gameObject);
		Assert.Equal(235000m, ShopScene.Silver);
		Assert.Equal("235000", s.Menu.upperBarcontroller.Silver.text);
	}

	// Only a short touch that did not move buys: a long press, a slow drag, a fling and a locked touch do not.
	[Fact]
	public void DragsFlingsAndLockedTouchesScrollWithoutBuying()
	{
		ShopScene s = new ShopScene();
		BankItem[] items = Items(s);
		GameObject go = items[0].gameObject;
		// This one armed purchase is spent only by the last tap, so every gesture before it must
		// leave gold at 0.
		Unibiller.AllowNextPurchase();
		Host.PointerDown(go, ShopScene.At(0.3f));
		Host.Frame(6);
		Host.PointerUp(go, ShopScene.At(0.3f));
		Host.PointerDown(go, ShopScene.At(0.3f));
		Host.PointerDrag(go, ShopScene.At(0.52f));
		// While the finger is down the list follows it, and row 0 is expected 1.1 rows above its
		// rest place: 160 + 181.5 = 341.5.
		Assert.Equal(160f - 165f * -1.1f, Y(items[0]), 2);
		Host.Frame(6);
		Host.PointerUp(go, ShopScene.At(0.52f));
		Host.Seconds(1f);
		// After the release the slow drag settles on a whole row, with row 1 at the top.
		Assert.Equal(160f, Y(items[1]));
		Host.PointerDown(go, ShopScene.At(0.3f));
		Host.PointerDrag(go, ShopScene.At(0.4f));
		// Down, drag and up in three consecutive frames with the finger moving is a fling; two
		// seconds later row 7 is expected at the top.
		Host.PointerUp(go, ShopScene.At(0.6f));
		Host.Seconds(2f);
		Assert.Equal(160f, Y(items[7]));
		Host.PointerDown(go, ShopScene.At(0.1f));
		Host.PointerDrag(go, ShopScene.At(0.9f));
		// This time the expected offset is only 0.4 row, 160 + 66 = 226, against 1.1 row for the
		// earlier drag.
		Assert.Equal(160f - 165f * -0.4f, Y(items[7]), 2);
		Host.Frame(6);
		Host.PointerUp(go, ShopScene.At(0.9f));
		Host.Seconds(1f);
		Assert.Equal(160f, Y(items[7]));
		// With lockTime at 0.5 the tap one frame later is ignored. After Seconds(0.5), which is 15
		// frames, the same tap buys row 0 for 125 gold.
		Clicker.lockTime = 0.5f;
		Host.Frame();
		ShopScene.Tap(go);
		Assert.Equal(0m, ShopScene.Gold);
		Host.Seconds(0.5f);
		ShopScene.Tap(go);
		Assert.Equal(125m, ShopScene.Gold);
	}

	// The focus move settles on BankFocus from below it and from above it.
	[Fact]
	public void FocusMoveSettlesFromEitherSide()
	{
		ShopScene s = new ShopScene();
		BankItem[] items = Items(s);
		// Focus 8 first, then 6 and 1, so the later moves run back toward the top and the settle
		// is checked from both directions.
		foreach (int focus in new[] { 8, 6, 1 })
		{
			BankItemsController.BankFocus = focus;
			s.Shop.SwitchMenu(ShopEnum.BANK);
			Host.Seconds(3f);
			// BankFocus counts from 1: focus n puts row n-1 at 160 after 90 frames.
			Assert.Equal(160f, Y(items[focus - 1]), 2);
		}
	}

	[Fact]
	public void OfflineTapShowsNoInternetConnection()
	{
		ShopScene s = new ShopScene();
		// With no reachability, the armed purchase is refused through the info popup and no gold
		// arrives.
		Application.internetReachability = NetworkReachability.NotReachable;
		Unibiller.AllowNextPurchase();
		ShopScene.Tap(Items(s)[0].gameObject);
		Assert.True(s.Popups.InfoPupup.activeSelf);
		Assert.Equal("No internet connection.", s.Popups.InfoPopupDesc.text);
		Assert.Equal(0m, ShopScene.Gold);
	}
}
