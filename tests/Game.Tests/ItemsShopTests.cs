/*
 * Checks the items shop opened through MenuTest. It covers the row texts and layout, what each row
 * debits and grants after the gold confirm, the route to the bank when gold is short, and fling,
 * snap and touch-stop scrolling. OpenItems asks for inactive rows too, so all eight ShopItem rows
 * come back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 8, Items shop (ShopItemController, ShopItem).
public class ItemsShopTests : MenuTest
{
	ShopItem[] OpenItems() { Open(ShopEnum.ITEMS); return items.GetComponentsInChildren<ShopItem>(true); }

	[Fact]
	public void ItemsShopSellsGrenadesForGoldAfterConfirm()
	{
		Unibiller.CreditBalance("GoldCoins", 40);
		ShopItem[] rows = OpenItems();
		Assert.Equal(8, rows.Length);
		Assert.Equal(new[] { "x10", "x10", "50" }, new[] { rows[0].ShopItemAmountFirst.text, rows[0].ShopItemAmountSecond.text, rows[0].Cost.text });
		Assert.True(rows[0].ColorBg.activeSelf && rows[0].SecondGameObject.activeSelf);
		Assert.True(!rows[2].ColorBg.activeSelf && !rows[2].SecondGameObject.activeSelf);
		// Rows are 120 apart from 160, so row 2 sits at -80.
		Assert.Equal(160 - 2 * 120, rows[2].transform.localPosition.y);
		Tap(rows[2]);
		Assert.Equal(new[] { "33", "40" }, new[] { popup.BuyItemGoldPopupAmount.text, Gold + "" });
		popup.Button1();
		// Row 2 costs 33 of the 40 gold; confirming grants ten grenades, no medkits, and leaves 7.
		Assert.Equal(new[] { "x10", "x0", "7", "7" }, new[] { items.GranadeAmount.text, items.MedkitAmount.text, Bar, Gold + "" });
	}

	/// <summary>
	/// Each case gives the row and the grenades and medkits it should grant; ItemCosts[row] credits
	/// exactly that row's price.
	/// </summary>
	[Theory, InlineData(0, 10, 10), InlineData(1, 3, 3), InlineData(2, 10, 0), InlineData(3, 0, 10), InlineData(4, 3, 0), InlineData(5, 0, 3), InlineData(6, 1, 0), InlineData(7, 0, 1)]
	public void EachRowDebitsItsPriceForItsItems(int row, int grenades, int medkits)
	{
		Unibiller.CreditBalance("GoldCoins", ItemCosts[row]);
		Tap(OpenItems()[row]);
		// Nothing is granted before the confirm.
		Assert.Equal(0, Global.Grenade + Global.Medkit);
		popup.Button1();
		Assert.Equal(0m, Gold);
		Assert.Equal(new[] { grenades, medkits }, new[] { Global.Grenade, Global.Medkit });
	}

	[Fact]
	public void ShortGoldLeadsToTheBankAndCancelBuysNothing()
	{
		Unibiller.CreditBalance("GoldCoins", 2);
		ShopItem[] rows = OpenItems();
		Tap(rows[7]);
		Assert.Equal("You don't have enough gold!", popup.BuyItemGoldPopupDesc.text);
		// Button2 cancels: it closes the popup and leads nowhere.
		popup.Button2();
		Assert.False(popup.BuyItemGoldPopup.activeSelf || shop.BankMenu.activeSelf);
		// The wait of 18 frames outlasts the tap lock that follows a popup button.
		Host.Seconds(0.6f);
		Tap(rows[7]);
		popup.Button1();
		Assert.Equal("itemsstore.Mdkt.InM1.", ShopController.Msg);
		Assert.True(shop.BankMenu.activeSelf);
		// The confirm on a short balance opens the bank and leaves the 2 gold and the medkits
		// untouched.
		Assert.Equal(new[] { 2, 0 }, new[] { (int)Gold, Global.Medkit });
	}

	[Fact]
	public void RowsFlingToTheEndAndSnap()
	{
		ShopItem[] rows = OpenItems();
		Swipe(rows[1], 0, 216, 288, 360);
		Host.Seconds(2);
		// The fling ends at the end of the list: row 4 at the top and row 7 at 160 - 3*120 = -200.
		Assert.Equal(new[] { 160f, -200f }, new[] { rows[4].transform.localPosition.y, rows[7].transform.localPosition.y });
		Swipe(rows[5], 0.5f, 360, 216, 216);
		Host.Seconds(1);
		// The slow reverse swipe snaps with row 3 at the top.
		Assert.Equal(160f, rows[3].transform.localPosition.y);
		Assert.False(popup.BuyItemGoldPopup.activeSelf);
		// A slow fling coasts, then a single snap moves under 0.17 rows a frame; a touch stops the snap.
		Swipe(rows[5], 0.25f, 360, 360, 367.2f);
		float last = rows[0].transform.localPosition.y, step = 0;
		for (int i = 0; i < 90; i++, last = rows[0].transform.localPosition.y)
		{
			Host.Frame();
			step = Mathf.Max(step, Mathf.Abs(rows[0].transform.localPosition.y - last));
		}
		// After 90 frames, 3 s, row 0 rests four rows above the top: 160 + 480 = 640.
		Assert.Equal(160f + 4 * 120, rows[0].transform.localPosition.y);
		// 20 units is one sixth of a 120-unit row.
		Assert.True(step < 20f);
		Swipe(rows[5], 0.5f, 360, 324, 324);
		last = rows[0].transform.localPosition.y;
		// A press during the snap holds the list still for five frames.
		Host.PointerDown(rows[5].gameObject, new Vector3(600, 324));
		Host.Frame(5);
		Assert.Equal(last, rows[0].transform.localPosition.y);
	}
}
