/*
 * Drives the first scene from its first frame to the loader's removal and checks what that launch
 * leaves behind: Global state, the store catalogue, the screen texts and the ad that follows the
 * notice. Launch registers and builds the first scene, and UntilNotice steps frames until the
 * privacy notice shows. Every test reads the Loader it gets back. Testing `loader == null` after
 * Back relies on Unity's destroyed-object equality. The final test reads the purchase, enemy and
 * boss AI tables directly and then reparses the purchase table with CRLF line endings.
 */
using UnityEngine;
using Xunit;

// Job 1, Launch (Loader in the first scene), and job 19, data lookups on the shipped tables.
public class LaunchTests : GameTest
{
	static Loader Launch()
	{
		FirstScene.Register();
		return FirstScene.Build();
	}

	static void UntilNotice(Loader loader)
	{
		// The 600-frame cap ends the wait if the notice never appears, so the assertion after it
		// fails instead of the test hanging.
		for (int i = 0; i < 600 && !loader.privacyPolicyPopup.gameObject.activeSelf; i++) Host.Frame();
	}

	[Fact]
	public void LaunchRunsFromFirstFrameToLoaderRemoval()
	{
		PlayerPrefs.SetInt("Lvl", 4);
		Loader loader = Launch();
		Host.Seconds(0.6f);
		Assert.Equal("Loading", loader.Loading.text);
		Host.Seconds(0.5f);
		Assert.Equal("Loading.", loader.Loading.text);
		// TutorialDone is not set, so the preset level 4 is not kept. Both the level and the
		// session counter start from 1.
		Assert.Equal(1, Global.Lvl);
		Assert.Equal(1, Global.SesionCounter);
		Assert.Equal(16, Unibiller.AllPurchasableItems.Length);
		Host.Seconds(7f);
		Assert.False(loader.privacyPolicyPopup.gameObject.activeSelf);
		UntilNotice(loader);
		Assert.True(loader.privacyPolicyPopup.gameObject.activeSelf);
		// The notice comes after more than 9 seconds, measured from 0.6 + 0.5 + 7 = 8.1 seconds of
		// waiting plus the frames UntilNotice added.
		Assert.True(Time.time > 9f);
		Assert.Contains("x37500", Host.ScreenTexts());
		Assert.Contains("x7200", Host.ScreenTexts());
		Assert.Equal("0", UpperBarcontroller.instance.Gold.text);
		Host.PressKey(KeyCode.Escape);
		Assert.False(loader.privacyPolicyPopup.gameObject.activeSelf);
		Host.Seconds(0.5f);
		// Half a second after Back closes the notice, the loader object is destroyed.
		Assert.True(loader == null);
		Assert.Contains("x3600000", Host.ScreenTexts());
	}

	// The launch's Back closes the notice only; once the loader is gone the menu's Back toggles the exit popup.
	[Fact]
	public void LaunchBackClosesTheNoticeButNotIntoTheExitPopup()
	{
		FirstScene.Register();
		ShopScene menu = new ShopScene(true);
		Loader loader = FirstScene.Build();
		UntilNotice(loader);
		Assert.Equal(10, menu.Bank.GetComponentsInChildren<BankItem>().Length);
		Host.PressKey(KeyCode.Escape);
		// One Back closes only the notice. The same press must not also open the menu's exit
		// popup.
		Assert.False(loader.privacyPolicyPopup.gameObject.activeSelf || menu.Popups.ExitPopup.activeSelf);
		Host.Seconds(0.5f);
		Assert.True(loader == null);
		Host.PressKey(KeyCode.Escape);
		Assert.True(menu.Popups.ExitPopup.activeSelf);
	}

	[Fact]
	public void PrefsAreKeptOnceTheTutorialIsDoneAndTodaysKillsStartOnANewDay()
	{
		PlayerPrefs.SetInt("TutorialDone", 1);
		PlayerPrefs.SetInt("Lvl", 4);
		Global.SesionCounter = 2;
		Global.ZombieKilledToday = 7;
		// Going offline keeps the launch from waiting for the entry ad, which
		// OfflineLaunchDoesNotWaitForTheEntryAd shows.
		Application.internetReachability = NetworkReachability.NotReachable;
		Launch();
		Host.Seconds(1f);
		Assert.Equal(4, Global.Lvl);
		// With TutorialDone set, the stored level 4 survives and the session counter goes up from
		// 2 to 3.
		Assert.Equal(3, Global.SesionCounter);
		Assert.Equal(0, Global.ZombieKilledToday);
		Global.ZombieKilledToday = 3;
		// A second Init on the same day keeps today's kills. Only the launch on a new day reset
		// them to 0.
		Global.Init();
		Assert.Equal(3, Global.ZombieKilledToday);
	}

	[Fact]
	public void OfflineLaunchDoesNotWaitForTheEntryAd()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Loader loader = Launch();
		Host.Seconds(1f);
		Assert.True(loader.privacyPolicyPopup.gameObject.activeSelf);
	}

	[Fact]
	public void ReadyEntryAdIsShownAfterTheNoticeFromItsSession()
	{
		PlayerPrefs.SetInt("TutorialDone", 1);
		Global.SesionCounter = AdManager.EntrySesionCounter;
		// The first flag readies the entry ad; other tests use the second for the in-game ad and
		// the third for the video.
		AdManager.MakeReady(true, false, false);
		Loader loader = Launch();
		UntilNotice(loader);
		Assert.True(Time.time < 2f);
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(0.35f);
		Assert.Equal("entry", AdManager.Showing);
		// At 0.35 seconds the entry ad is already showing while the loader still exists. By 0.65
		// seconds the loader is gone.
		Assert.True(loader != null);
		Host.Seconds(0.3f);
		Assert.True(loader == null);
		AdManager.CloseAd(false);
	}

	[Fact]
	public void DataLookupsReadTheShippedTables()
	{
		Assert.Equal(4000, PurchaseData.GetRealGold("GOLD4000"));
		Assert.Equal(2000000, PurchaseData.GetFakeSilver("SILVER3600000"));
		Assert.Equal("MostPopular", PurchaseData.GetDesc("GOLD1400"));
		Assert.Equal(9.99, PurchaseData.GetRealPriceInUSD("GOLD1400"));
		Assert.Equal("gold75", PurchaseData.GetIAPID("GOLD75"));
		Assert.Equal("SILVER37500", PurchaseData.GetIDByIAPID("silver37500"));
		// An unknown id gives a price of 0 rather than failing.
		Assert.Equal(0, PurchaseData.GetRealPriceInUSD("NOPE"));
		Assert.Equal("3", SpecialPurchaseData.GetWeaponIDByIAPID("weaponpack2"));
		Assert.Equal(string.Empty, SpecialPurchaseData.GetWeaponIDByIAPID("gold75"));
		Assert.Equal(50f, EnemysData.GetEnemyHP(EnemysNormalType.Newborn, EnemyColorEnum.Plain));
		Assert.Equal(5, EnemysData.GetEnemyARMOR(EnemysNormalType.Footman, EnemyColorEnum.Plain));
		Assert.Equal(8, EnemysData.GetEnemyEXP(EnemysNormalType.Footman, EnemyColorEnum.Plain));
		Assert.Equal(0.3f, BossMissionAIData.GetAIWalkZChance(3));
		Assert.Equal(0.4f, BossMissionAIData.GetAIJump1Chance(10));
		// The same table is re-registered with Windows line endings. ForcedInitialize then
		// reparses it, so the lookups below show that parsing copes with CRLF.
		Host.RegisterPrefab("Data/IAPS", new TextAsset(((TextAsset)Resources.Load("Data/IAPS")).text.Replace("\n", "\r\n")));
		PurchaseData.ForcedInitialize();
		Assert.True(PurchaseData.NormalPurchaseSKU("gold75"));
		Assert.Equal("SILVER37500", PurchaseData.GetIDByIAPID("silver37500"));
	}
}
