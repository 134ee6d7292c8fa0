/*
 * Exercises the boost shop opened through MenuTest. It covers the eight BoostItem rows, the gold
 * confirm popup, the price each boost debits, the level lock, the route to the bank when gold is
 * short, and scrolling. Rows reads the rows afresh on each call, so a test that buys sees rows
 * that were removed. Row finds a row by its boost value rather than its position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 7, Boost shop (BoostItemController, BoostItem).
public class BoostShopTests : MenuTest
{
	BoostItem[] OpenBoosts() { Open(ShopEnum.BOOSTS); return Rows(); }

	BoostItem[] Rows() { return boosts.GetComponentsInChildren<BoostItem>(); }

	/// <summary>
	/// First throws when no row has that boost, for example a one-time boost already bought.
	/// </summary>
	BoostItem Row(BoostEnum b) { return Rows().First(r => r.boost == b); }

	[Fact]
	public void BoostShopBuysTwoUsesAfterTheGoldConfirm()
	{
		Unibiller.CreditBalance("GoldCoins", 12);
		BoostItem[] rows = OpenBoosts();
		Assert.Equal(8, rows.Length);
		// The bar shows the 12 gold credited above; row 5 is DOUBLE_FATAL at price 5.
		Assert.Equal(new[] { "x0", "12", "DOUBLE_FATAL", "5" }, new[] { boosts.DoubleFatal.text, Bar, rows[5].Name.text, rows[5].Cost.text });
		// Rows sit 120 apart from 160, so row 5 is at 160 - 5*120 = -440.
		Assert.Equal(-440f, rows[5].transform.localPosition.y);
		Assert.True(rows[0].InfiniteIco.activeSelf && !rows[0].Amount.gameObject.activeSelf && !rows[5].InfiniteIco.activeSelf);
		Tap(rows[5]);
		Assert.Equal(new[] { "5", "12" }, new[] { popup.BuyItemGoldPopupAmount.text, Gold + "" });
		popup.Button1();
		// One confirm gives two uses and leaves 12 - 5 = 7 gold in both the bar and the balance.
		Assert.Equal(new[] { "x2", "7", "7" }, new[] { boosts.DoubleFatal.text, Bar, Gold + "" });
	}

	// The slip: each Buy… method debited a negative amount, so buying added gold.
	[Theory, InlineData(0), InlineData(1), InlineData(2), InlineData(3), InlineData(4), InlineData(5), InlineData(6), InlineData(7)]
	public void EachBoostDebitsThePriceItsCaseChecks(int i)
	{
		// Level 3 passes the level lock shown below on ARMOR_PIERCING_BULLET, so every row can be
		// bought.
		Global.Lvl = 3;
		// Exactly the price is credited, so a correct debit leaves 0.
		Unibiller.CreditBalance("GoldCoins", BoostPrices[i]);
		OpenBoosts();
		Tap(Row((BoostEnum)i));
		popup.Button1();
		Assert.Equal(0m, Gold);
		// Boosts 0 to 2 are expected at -1 after the buy, the others at 2.
		Assert.Equal(i < 3 ? -1 : 2, Global.GetBoostAmount((BoostEnum)i));
	}

	[Fact]
	public void BoughtOneTimeBoostsLeaveTheList()
	{
		// With one INFINITE_BULLETS already owned the list opens with 7 rows; buying NO_RELOAD
		// then leaves 6.
		Global.SetBoostAmountICloude(BoostEnum.INFINITE_BULLETS, 1);
		Unibiller.CreditBalance("GoldCoins", 300);
		Assert.Equal(7, OpenBoosts().Length);
		Tap(Row(BoostEnum.NO_RELOAD));
		popup.Button1();
		// One frame later the remaining rows are expected closed up at 160 and 40.
		Host.Frame();
		BoostItem[] rows = Rows();
		Assert.Equal(new[] { "ARMOR_PIERCING_BULLET", "DOUBLE_CASH" }, rows.Take(2).Select(r => r.Name.text));
		Assert.Equal(new[] { 160f, 40f }, rows.Take(2).Select(r => r.transform.localPosition.y));
		Assert.Equal(6, rows.Length);
	}

	[Fact]
	public void LevelLockTellsTheUnlockLevelUntilItIsReached()
	{
		Global.Lvl = 2;
		Unibiller.CreditBalance("GoldCoins", 600);
		OpenBoosts();
		Tap(Row(BoostEnum.ARMOR_PIERCING_BULLET));
		// The message names both the unlock level and the current one, and no buy popup opens.
		Assert.Equal("This extra item is \n unlocked at Level 3.\nYour Level is now 2.", popup.InfoPopupDesc.text);
		Assert.False(popup.BuyItemGoldPopup.activeSelf);
		popup.Button1();
		// A popup button is followed by a short window in which taps are ignored; 0.6 s, 18
		// frames, outlasts it.
		Host.Seconds(0.6f);
		Global.Lvl = 3;
		Tap(Row(BoostEnum.ARMOR_PIERCING_BULLET));
		Assert.Equal("500", popup.BuyItemGoldPopupAmount.text);
	}

	[Fact]
	public void NotEnoughGoldLeadsToTheBank()
	{
		Unibiller.CreditBalance("GoldCoins", 9);
		OpenBoosts();
		Tap(Row(BoostEnum.DOUBLE_CASH));
		Assert.Equal(new[] { "You don't have enough gold!", "10" }, new[] { popup.BuyItemGoldPopupDesc.text, popup.BuyItemGoldPopupAmount.text });
		// The short amount is tinted, so its green channel is no longer 1.
		Assert.NotEqual(1f, popup.BuyItemGoldPopupAmount.color.g);
		popup.Button1();
		// Confirming with too little gold opens the bank instead of buying, and both gold and the
		// boost count stay unchanged.
		Assert.Equal("booststore.DBLE_CASH.", ShopController.Msg);
		Assert.True(shop.BankMenu.activeSelf && !shop.BoostMenu.activeSelf);
		Assert.Equal(9m, Gold);
		Assert.Equal(0, Global.GetBoostAmount(BoostEnum.DOUBLE_CASH));
	}

	// Slow drags snap to the nearest row, a fling coasts to the end and snaps, neither buys; a locked touch is ignored.
	[Fact]
	public void RowsScrollFlingSnapAndIgnoreLockedTouches()
	{
		Unibiller.CreditBalance("GoldCoins", 100);
		BoostItem[] rows = OpenBoosts();
		Swipe(rows[3], 0.5f, 216, 324, 324);
		Host.Seconds(1);
		// The slow swipe snaps with row 0 one row above the top: 160 + 120 = 280.
		Assert.Equal(280f, rows[0].transform.localPosition.y);
		Swipe(rows[3], 0, 216, 288, 360);
		Host.Seconds(2);
		// The faster swipe coasts to the end, leaving row 7 at 160 - 3*120 = -200.
		Assert.Equal(-200f, rows[7].transform.localPosition.y);
		Assert.False(popup.BuyItemGoldPopup.activeSelf);
		popup.ShowInfoPopup("", null);
		popup.Button2();
		// The tap right after Button2 is ignored, and the same tap 18 frames later opens the buy
		// popup.
		Tap(rows[3]);
		Assert.False(popup.BuyItemGoldPopup.activeSelf);
		Host.Seconds(0.6f);
		Tap(rows[3]);
		Assert.True(popup.BuyItemGoldPopup.activeSelf);
	}
}
