/*
 * Builds the round scene by hand and tests GameController through start, goals, payout, loss,
 * revive and the in-round controls. Round wires every inspector field with placeholder objects and
 * leaves the player and the side widgets inactive. Play sets the mission and balances, builds the
 * round and runs one frame. Tests then change HP, kill counts and time and read Global, the store
 * balances and the screen texts. LastClaim writes the stored daily-reward date and streak before
 * the round reads them. Payouts are asserted 1.6 seconds after the result, when they are credited.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

// Jobs 14-17, the round (GameController): start, goals, payout, in-round controls.
public class RoundTests : GameTest
{
	/// <summary>
	/// A bare IShootingDown, so the test can tell shooting-down objects apart from plain ones.
	/// </summary>
	class Crate : MonoBehaviour, IShootingDown { }

	static GameObject Prefab<T>(string name, float hp) where T : MonoBehaviour, new()
	{
		// Sets the public HP field by reflection. T must declare a public field named HP.
		return Host.Prefab(() => { T t = new GameObject(name).AddComponent<T>(); typeof(T).GetField("HP").SetValue(t, hp); return t.gameObject; });
	}

	static GunController Gun(int id, Transform player)
	{
		GunController g = Add<GunController>("Gun" + id, player);
		// Each gun starts with 5 of a 30-round magazine and 40 in reserve. An ammo pack adds 60
		// and costs 100.
		g.ID = id; g.Ammo = 5; g.AmmoTotal = 40; g.MagazineSize = 30; g.AmmoPack = 60; g.AmmoPackPrice = 100;
		return g;
	}

	// The round scene as Unity holds it: GameController with its inspector fields wired.
	internal static GameController Round()
	{
		GameController gc = null;
		GameObject[] bosses = { Prefab<BossController>("Boss0", 500), Prefab<BossController>("Boss1", 500) };
		GameObject merc = Prefab<MercenaryAIController>("Merc", 40);
		Host.Build(() =>
		{
			gc = Add<GameController>("GameController");
			gc.TestObjs = new GameObject[0];
			PlayerController p = gc.playercontroller = Add<PlayerController>("Player");
			p.PrimaryGun = Gun(1, p.transform);
			p.SecondaryGun = Gun(2, p.transform);
			p.MedkitGO = Add<MedkitController>("Medkit", p.transform);
			// The player starts inactive and is activated only when the round starts after the
			// loader.
			p.gameObject.SetActive(false);
			GUIController gui = gc.guicontroller = Add<GUIController>("GUI");
			gui.Bonus = Child("Bonus", gui.transform, false);
			gui.BonusText = Text("BonusText", gui.Bonus.transform);
			gui.InGameShop = Child("InGameShop", gui.transform, false);
			gui.PauseButton = Child("PauseMenu", gui.transform, false);
			gui.GameInterface = Child("Interface", gui.transform);
			gui.skull = Child("Skull", gui.GameInterface.transform, false);
			gui.time = Child("Time", gui.GameInterface.transform, false);
			GameplayMissionStatus st = gc.gameplayMissionStatus = Add<GameplayMissionStatus>("Status");
			st.Result = Text("Result", st.transform);
			st.Reward = Text("Reward", st.transform);
			gc.wavemanager = Add<WaveManagerv2>("Waves");
			gc.countingObj = Add<CountingObj>("Counting");
			gc.countingObj.text = Text("CountText", gc.countingObj.transform);
			gc.sharePopup = Add<SharePopup>("Share");
			gc.buySilverHUDController = Add<BuySilverHUDController>("BuySilver");
			// These helpers start inactive; the round switches on the ones its mode needs.
			foreach (Component c in new Component[] { gc.wavemanager, gc.countingObj, gc.sharePopup, gc.buySilverHUDController }) c.gameObject.SetActive(false);
			gc.Revive = Child("Revive", null, false);
			gc.ExitPopup = Child("ExitPopup", null, false);
			gc.GrenadeHint = Child("GrenadeHint", null, false);
			gc.GunCamera = Child("GunCamera", null, false);
			gc.HealMercenaryButton = Child("Heal", null);
			gc.MerceneryPlaceHolder = Child("MercSpot", null);
			gc.MerceneryPlaceHolder.transform.position = new Vector3(3, 0, 8);
			gc.BossSpawnPlaceHolder = Child("BossSpot", null);
			gc.BossSpawnPlaceHolder.transform.position = new Vector3(0, 0, 30);
			gc.Bosses = bosses;
			gc.Mercerys = new[] { merc };
			gc.Win = gc.gameObject.AddComponent<AudioSource>();
			gc.Lose = gc.gameObject.AddComponent<AudioSource>();
			gc.LowHpSound = new[] { gc.gameObject.AddComponent<AudioSource>(), gc.gameObject.AddComponent<AudioSource>() };
		});
		return gc;
	}

	static GameController Play(int mission = 0, decimal gold = 0, decimal silver = 0)
	{
		// Mission 0 leaves MissionToRun as it is, and its default is 7.
		if (mission != 0) MissionData.MissionToRun = mission;
		Unibiller.CreditBalance("GoldCoins", gold);
		Unibiller.CreditBalance("NormalCoins", silver);
		GameController gc = Round();
		Host.Frame();
		return gc;
	}

	static void LastClaim(int daysAgo, int no)
	{
		// The claim date is written as an invariant yyyy-MM-dd string for Today minus daysAgo, so
		// it does not depend on the culture.
		PlayerPrefs.SetString("DailyRewardDate", DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("DailyRewardNo", no);
	}

	static decimal Gold => Unibiller.GetCurrencyBalance("GoldCoins");
	static decimal Silver => Unibiller.GetCurrencyBalance("NormalCoins");

	[Fact]
	public void Job14_RoundWaitsForTheLoaderThenSpawnsBossAndMercenary_Job15_BossDeathWins()
	{
		PlayerPrefs.SetInt("MercenaryHired", 1);
		MissionData.MissionToRun = 5;
		// The pause flag stands in for the loading screen, so nothing spawns until it is cleared.
		GameController.isPause = true;
		GameController gc = Play();
		Host.Frame(3);
		// With no stored claim this is day 1 of the streak, so the Silver x2 bonus shows even
		// while paused.
		Assert.Contains("Silver x2", Host.ScreenTexts());
		Assert.False(gc.playercontroller.gameObject.activeSelf);
		Assert.Null(gc.BossToKill);
		GameController.isPause = false;
		Host.Frame();
		Assert.Same(gc, GameController.instance);
		Assert.Equal(1, AdManager.gameCount);
		Assert.True(gc.playercontroller.gameObject.activeSelf && gc.GunCamera.activeSelf && gc.guicontroller.skull.activeSelf);
		Assert.False(gc.guicontroller.time.activeSelf || gc.HealMercenaryButton.activeSelf);
		Assert.Equal(GameModeEnum.KillBoss, gc.gamemode);
		// Mission 5 is odd, so Boss1 spawns at the boss spot.
		Assert.Equal("Boss1", gc.BossToKill.name);
		Assert.Equal(new Vector3(0, 0, 30), gc.BossToKill.transform.position);
		Assert.Same(gc.MerceneryPlaceHolder.transform, gc.MercenaryHired.transform.parent);
		Assert.Same(gc, gc.MercenaryHired.gameController);
		Assert.True(gc.wavemanager.gameObject.activeSelf);
		Assert.Equal(5, gc.wavemanager.Mission);
		gc.BossToKill.HP = 0;
		Host.Frame();
		Assert.True(GameController.isPause);
		// The result and its payout come 1.6 seconds after the win pauses the round.
		Host.Seconds(1.6f);
		Assert.Contains("MISSION COMPLETE", Host.ScreenTexts());
		Assert.Equal(3500, Silver);
		Assert.Equal(2, Gold);
	}

	/// <summary>
	/// Indexed by DailyRewardEnum. Entry 0 is null because no bonus is shown.
	/// </summary>
	static readonly string[] Bonuses = { null, "Silver x2", "XP x2", "Silver x3", "XP x3", "Silver+XP x4" };

	[Theory]
	[InlineData(1, 1, 2)]
	[InlineData(1, 2, 3)]
	[InlineData(1, 3, 4)]
	[InlineData(1, 4, 5)]
	[InlineData(1, 5, 1)]
	[InlineData(2, 3, 1)]
	[InlineData(0, 3, 0)]
	public void DailyRewardIsClaimedOnceADayAlongTheStreak(int daysAgo, int no, int day)
	{
		LastClaim(daysAgo, no);
		GameController gc = Play();
		Assert.Equal((DailyRewardEnum)day, gc.dailyReward);
		Assert.Equal(day > 0, gc.guicontroller.Bonus.activeSelf);
		if (day > 0) Assert.Equal(Bonuses[day], gc.guicontroller.BonusText.text);
		Assert.False(DailyRewardController.CanGetDailyReward());
	}

	[Fact]
	public void Job15_KillCountdownThenWinStopsTheWaves()
	{
		MissionData.GameDifficultyToRun = GameDifficultyEnum.Hard;
		GameController gc = Play();
		EnemyController enemy = Add<EnemyController>("Enemy");
		enemy.HP = 80;
		gc.wavemanager.EnemysOnMap = new[] { enemy.gameObject };
		Assert.Equal(7, MissionData.MissionToRun);
		// Hard mission 7 needs 40 kills.
		Assert.Equal(40, gc.EnemyToKill);
		gc.EnemyKilled = 34;
		Host.Frame();
		// At 34 kills, with 6 left, the countdown is still hidden. It appears at 35 kills, with 5
		// left.
		Assert.False(gc.countingObj.gameObject.activeSelf);
		gc.EnemyKilled = 35;
		Host.Frame();
		Assert.Contains("5 zombie demons left!", Host.ScreenTexts());
		gc.EnemyKilled = 39;
		Host.Frame();
		// With exactly one left the text uses the singular.
		Assert.Contains("1 zombie demon left!", Host.ScreenTexts());
		gc.EnemyKilled = 41;
		Host.Frame();
		Assert.False(gc.wavemanager.gameObject.activeSelf);
		// Going past the target stops the waves, sets each enemy on the map to Stop and zeroes its
		// HP. The enemy is then destroyed within 3 seconds.
		Assert.Equal(EnemyAI.Stop, enemy.AI);
		Assert.Equal(0f, enemy.HP);
		Host.Seconds(3f);
		Assert.True(enemy == null);
		Assert.Contains("MISSION COMPLETE", Host.ScreenTexts());
		Assert.Equal(3850, Silver);
		Assert.Equal(3, Gold);
	}

	[Fact]
	public void Job15_SurviveCountdownThenWin()
	{
		GameController gc = Play(2);
		// Mission 2 is a survive mission, so the timer shows instead of the kill skull.
		Assert.True(gc.guicontroller.time.activeSelf);
		Assert.False(gc.guicontroller.skull.activeSelf);
		Host.Seconds(54.9f);
		Assert.False(gc.countingObj.gameObject.activeSelf);
		string seen = "";
		// Collects each new countdown text once per change, stopping when the win pauses the round
		// or after 160 frames.
		for (int i = 0; i < 160 && !GameController.isPause; i++) { Host.Frame(); if (!seen.EndsWith(gc.countingObj.text.text)) seen += gc.countingObj.text.text; }
		Assert.Equal("4 seconds left!3 seconds left!2 seconds left!1 second left!0 seconds left!", seen);
		Host.Seconds(1.6f);
		Assert.Contains("MISSION COMPLETE", Host.ScreenTexts());
	}

	// Mission 7 on Easy pays 550 silver and 1 gold before multipliers.
	[Theory]
	[InlineData(50, 0, 550)]
	[InlineData(75, 0, 687)]
	[InlineData(99, 0, 825)]
	[InlineData(100, 0, 962)]
	[InlineData(80, 1, 1650)]
	[InlineData(80, 4, 825)]
	[InlineData(100, 5, 3850)]
	public void Job16_PayoutSavesGunsAndStatsAndScalesSilverByRankThenDailyBonus(int hp, int day, int silver)
	{
		// day - 1 as yesterday's streak makes this round's daily reward equal to day. For day 0
		// the claim is made today, so there is no bonus.
		LastClaim(day > 0 ? 1 : 0, day - 1);
		Global.ZombieKilledTotal = 100;
		GameController gc = Play();
		PlayerController p = gc.playercontroller;
		p.HP = hp;
		p.ARMOR = 20;
		p.PrimaryGun.OVERHEATED = 0.5f;
		gc.Headshots = 3; gc.Shots = 50; gc.Hits = 30; gc.CriticalHits = 2;
		gc.EnemyKilled = 20;
		Host.Frame();
		// Nothing is credited until the result screen appears.
		Assert.Equal(0, Silver);
		Host.Seconds(1.6f);
		Assert.Equal(silver, Silver);
		Assert.Equal(1, Gold);
		Assert.Contains("Silver +" + silver + "  Gold +1", Host.ScreenTexts());
		Assert.False(gc.guicontroller.gameObject.activeSelf);
		// Each gun saves 5 + 40 = 45 rounds. The round's 20 kills raise the total from 100 to 120
		// and set today's count to 20.
		Assert.Equal(new[] { 45, 45, 120, 20, 3, 50, 30, 2, 20, hp, 1, 1 }, new[] { GunData.GetGunAmmo(1), GunData.GetGunAmmo(2), Global.ZombieKilledTotal, Global.ZombieKilledToday,
			Global.Headshots, Global.Shots, Global.Hits, Global.CriticalHits, Global.Armor, Global.HealthLeft, Global.TotalGameCounter, Global.MissionDone });
		Assert.Equal(0.5f, GunData.GetGunOVERHEATED(1));
	}

	[Fact]
	public void Job15_DeathOffersReviveForFiveGold_Job17_ReviveOkAndCancel()
	{
		GameController gc = Play(0, 10);
		gc.playercontroller.HP = 0.5f;
		Host.Frame();
		Assert.True(gc.Revive.activeSelf);
		// The revive offer stops time but does not set the pause flag.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(GameController.isPause);
		gc.ReviveOk();
		// Reviving costs 5 of the 10 gold. It also restores 100 HP and gives one grenade.
		Assert.Equal(5, Gold);
		Assert.Equal(1, Global.Grenade);
		Assert.Equal(100f, gc.playercontroller.HP);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gc.Revive.activeSelf);
		Host.Frame(60);
		// After the revive the round keeps running for 60 frames.
		Assert.False(GameController.isPause);
		gc.playercontroller.HP = 0.9f;
		Host.Frame();
		// A second death offers revive again.
		Assert.True(gc.Revive.activeSelf);
		gc.ReviveCancel();
		Host.Frame(2);
		Assert.Contains("MISSION FAILED", Host.ScreenTexts());
		// Cancelling ends the round as failed, keeps the remaining 5 gold and restores time.
		Assert.Equal(5, Gold);
		Assert.Equal(1f, Time.timeScale);
	}

	// Death with under 5 gold, or the exit button outside the tutorial: a loss that pays nothing.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LossPaysNothing(bool exit)
	{
		// 4 gold is under the revive price of 5, so death goes straight to the loss.
		GameController gc = Play(0, 4);
		gc.EnemyKilled = 12;
		if (exit) gc.ExitButton(); else gc.playercontroller.HP = 0;
		Host.Frame(2);
		Assert.False(gc.Revive.activeSelf);
		Assert.Contains("MISSION FAILED", Host.ScreenTexts());
		Assert.Contains("Silver +0  Gold +0", Host.ScreenTexts());
		Assert.True(gc.Lose.isPlaying);
		// Nothing is paid, and the gold stays at 4. The loss counters step by 1 and the 12 kills
		// still reach the total.
		Assert.Equal(new[] { 0, 4, 1, 1, 0, 12 }, new[] { (int)Silver, (int)Gold, Global.MissionDDone, Global.LostGameCounterInSesion, Global.MissionDone, Global.ZombieKilledTotal });
		Assert.Equal(LastGame.LOST, Global.LastGameStatus);
	}

	[Fact]
	public void Job17_TutorialRoundHasNoWavesAsksBeforeExitAndIsMarkedDone()
	{
		MenuController.IsTutorial = true;
		GameController gc = Play();
		Assert.False(gc.wavemanager.gameObject.activeSelf);
		gc.ExitButton();
		// In the tutorial the exit button asks first instead of ending the round.
		Assert.True(gc.ExitPopup.activeSelf);
		Host.PressKey(KeyCode.Escape);
		Assert.False(gc.ExitPopup.activeSelf);
		// Back closes that question and the round resumes unpaused.
		Assert.False(GameController.isPause || gc.guicontroller.PauseButton.activeSelf);
		gc.EnemyKilled = 20;
		Host.Frame(2);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
		Assert.False(MenuController.IsTutorial);
	}

	[Fact]
	public void Job17_BackClosesShareThenBackActionThenShopThenPausesAndResumes()
	{
		GameController gc = Play();
		GUIController gui = gc.guicontroller;
		bool ran = false;
		gc.sharePopup.gameObject.SetActive(true);
		Global.BackAction = () => ran = true;
		Host.PressKey(KeyCode.Escape);
		// An open share popup takes the first Back, and the Back action waits.
		Assert.False(gc.sharePopup.gameObject.activeSelf || ran);
		Host.PressKey(KeyCode.Escape);
		Assert.True(ran);
		// The Back action runs once and is then cleared.
		Assert.Null(Global.BackAction);
		gui.InGameShop.SetActive(true);
		gc.buySilverHUDController.gameObject.SetActive(true);
		Time.timeScale = 0;
		gc.PauseButton();
		// PauseButton does not open the pause menu while the shop and the silver HUD are open.
		Assert.False(gui.PauseButton.activeSelf);
		Host.PressKey(KeyCode.Escape);
		Assert.False(gui.InGameShop.activeSelf || gc.buySilverHUDController.gameObject.activeSelf);
		// Back closes the shop and the silver HUD together and restores time.
		Assert.Equal(1f, Time.timeScale);
		Host.PressKey(KeyCode.Escape);
		Assert.True(gui.PauseButton.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		gc.GrenadeHint.SetActive(true);
		Host.PressKey(KeyCode.Escape);
		// With the grenade hint up, Back closes the pause menu but time stays stopped.
		Assert.False(gui.PauseButton.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		gc.GrenadeHint.SetActive(false);
		gc.PauseButton();
		MenuController.BackButtonActive = false;
		// While BackButtonActive is false, Back is ignored.
		Host.PressKey(KeyCode.Escape);
		Assert.True(gui.PauseButton.activeSelf);
		MenuController.BackButtonActive = true;
		Host.PressKey(KeyCode.Escape);
		Assert.False(gui.PauseButton.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Job17_ReloadBuyAmmoHealSkipOverheatShootingDownAndLowHpSound()
	{
		PlayerPrefs.SetInt("MercenaryHired", 1);
		Global.Medkit = 1;
		GameController gc = Play(0, 0, 150);
		PlayerController p = gc.playercontroller;
		gc.Reload();
		// Reload fills the active primary gun from 5 to 30, taking 25 from its 40-round reserve
		// and leaving 15. The secondary gun is untouched.
		Assert.Equal(new[] { 30, 15, 5 }, new[] { p.PrimaryGun.Ammo, p.PrimaryGun.AmmoTotal, p.SecondaryGun.Ammo });
		p.weaponenum = WeaponEnum.Secondary;
		Time.timeScale = 0;
		gc.BuyAmmo();
		// While time is stopped, BuyAmmo does nothing.
		Assert.Equal(40, p.SecondaryGun.AmmoTotal);
		Time.timeScale = 1;
		gc.BuyAmmo();
		gc.BuyAmmo();
		// The first purchase adds 60 to the reserve of 40, making 100, and costs 100 of the 150
		// silver. The second purchase is refused because 50 silver is not enough.
		Assert.Equal(new[] { 100, 50 }, new[] { p.SecondaryGun.AmmoTotal, (int)Silver });
		gc.HealMercenary();
		gc.HealMercenary();
		// One medkit heals the mercenary from 40 to 100. The second call has no medkit left.
		Assert.Equal(new[] { 100, 0 }, new[] { (int)gc.MercenaryHired.HP, Global.Medkit });
		p.SecondaryGun.OVERHEATED = 6;
		// The skip costs 10 silver per unit of overheat. At 6 the cost of 60 is over the 50
		// silver, so it is returned but not applied.
		Assert.Equal(60, gc.SkipOverheat());
		Assert.Equal(6f, p.SecondaryGun.OVERHEATED);
		p.SecondaryGun.OVERHEATED = 4;
		Assert.Equal(40, gc.SkipOverheat());
		// At 4 the cost is 40, so the overheat clears and 10 silver remains.
		Assert.Equal(new[] { 0, 10 }, new[] { (int)p.SecondaryGun.OVERHEATED, (int)Silver });
		GameObject crate = Add<Crate>("Crate").gameObject, rock = Child("Rock", null);
		gc.AddShootingDownObjects(rock);
		gc.AddShootingDownObjects(crate);
		// Only the object with IShootingDown is kept, so the crate is first.
		Assert.Same(crate, gc.ShootingDownObjects[0]);
		gc.PlayLowHpSound();
		Assert.True(gc.LowHpSound[0].isPlaying || gc.LowHpSound[1].isPlaying);
		gc.ExitButton();
		Host.Frame();
		// Leaving the round destroys the registered crate and leaves the unregistered rock.
		Assert.True(crate == null);
		Assert.True(rock != null);
	}

	[Fact]
	public void Job14_RunFromFacebookGoesStraightToTheResult()
	{
		FacebookUnity.RunFromFaceBook = true;
		GameController gc = Play();
		Host.Seconds(1.6f);
		Assert.False(gc.playercontroller.gameObject.activeSelf);
		Assert.Contains("MISSION COMPLETE", Host.ScreenTexts());
		// The result comes without the player ever being activated and pays mission 7's full-HP
		// rate, 550 × 1.75 = 962.
		Assert.Equal(962, Silver);
	}
}
