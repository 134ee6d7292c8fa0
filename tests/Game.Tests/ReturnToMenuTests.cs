/*
 * Tests the return from a round to the menu through LoadingAdHack.ShowOverlay. Return registers
 * the first scene, readies or withholds the in-game ad, sets a placeholder Back action, shows the
 * overlay and runs one frame, after which the menu's upper bar must exist. The tests then check
 * whether the in-game ad or the app rater takes over, whether the overlay stays up and whether
 * Back is cleared. They also check that the menu built after a round fills its bank and bar and
 * scrolls the bank to BankFocus.
 */
using MIVEFEN.Rater.Example;
using UnityEngine;
using Xunit;

// Job 2, the return to the menu (LoadingAdHack.ShowOverlay), as the round's result screen calls it.
public class ReturnToMenuTests : GameTest
{
	static GameObject Overlay => LoadingAdHack.instance.gameObject;

	static void Return(bool adReady = true)
	{
		FirstScene.Register();
		AdManager.MakeReady(false, adReady, false);
		// A placeholder Back action, so each test can see whether the return clears it or replaces
		// it.
		Global.BackAction = () => { };
		LoadingAdHack.ShowOverlay();
		Assert.True(Overlay.activeSelf);
		Host.Frame();
		Assert.NotNull(UpperBarcontroller.instance);
	}

	[Fact]
	public void Job2_MenuLoadsThenTheInGameAdShowsAndTheOverlayHides()
	{
		Global.GameCounterInRow = 1;
		AdManager.gameCount = 1;
		Return();
		Assert.Equal("inGame", AdManager.Showing);
		// Showing the ad resets the game count from 1 to 0.
		Assert.Equal(0, AdManager.gameCount);
		Assert.True(Overlay.activeSelf);
		// The overlay stays up under the ad for under 0.25 seconds and then hides. Back is cleared
		// at the same point.
		Host.Seconds(0.25f);
		Assert.False(Overlay.activeSelf);
		Assert.Null(Global.BackAction);
		AdManager.CloseAd(false);
		Assert.False(Overlay.activeSelf);
	}

	[Theory]
	[InlineData(false, true, 3, 2, 10, true)]
	[InlineData(false, true, 2, 2, 1, false)]
	[InlineData(true, true, 3, 1, 1, false)]
	[InlineData(false, false, 3, 1, 1, false)]
	[InlineData(false, true, 3, 1, 11, false)]
	public void InGameAdNeedsAdsOnReadyAndItsTurn(bool noAds, bool ready, int games, int inRow, int lvl, bool shown)
	{
		Global.NoAds = noAds;
		Global.Lvl = lvl;
		Global.GameCounterInRow = inRow;
		AdManager.gameCount = games;
		Return(ready);
		// Only the first row shows the ad. When no ad shows, the overlay is already hidden after
		// one frame and Back is cleared.
		Assert.Equal(shown ? "inGame" : null, AdManager.Showing);
		Assert.Equal(shown, Overlay.activeSelf);
		Assert.Equal(shown, Global.BackAction != null);
	}

	// Job 2 then job 3: the menu loaded after a round builds its own bank and bar; the bank opens on BankFocus.
	[Fact]
	public void MenuAfterARoundBuildsItsBankAndBar()
	{
		new ShopScene();
		FirstScene.Register();
		ShopScene menu = new ShopScene(true);
		Unibiller.CreditBalance("GoldCoins", 40);
		// BankFocus 6 selects items[5], the sixth row, which after GoToShop and two seconds sits
		// at local y 160.
		BankItemsController.BankFocus = 6;
		LoadingAdHack.ShowOverlay();
		Host.Frame(2);
		BankItem[] items = menu.Bank.GetComponentsInChildren<BankItem>();
		Assert.Equal(10, items.Length);
		Assert.Equal("x37500", items[5].RealCurrency.text);
		Assert.Equal("40", menu.Menu.upperBarcontroller.Gold.text);
		menu.Popups.GoToShop();
		Host.Seconds(2f);
		Assert.Equal(160f, items[5].transform.localPosition.y, 2);
	}

	[Fact]
	public void DueRaterComesFirstAndItsCloseClearsBack()
	{
		// Init makes the rater due, so it opens ahead of the in-game ad and keeps its own Back
		// action.
		StandartAppRaterNew.Instance.Init();
		Global.GameCounterInRow = 1;
		Return();
		Assert.True(StandartAppRaterNew.Instance.IsOpen);
		Assert.Null(AdManager.Showing);
		Assert.False(Overlay.activeSelf);
		Assert.NotNull(Global.BackAction);
		StandartAppRaterNew.Instance.Answer();
		Assert.Null(Global.BackAction);
		// After the answer the rater does not open again, and the in-game ad shows on the next
		// return.
		Return();
		Assert.False(StandartAppRaterNew.Instance.IsOpen);
		Assert.Equal("inGame", AdManager.Showing);
	}
}
