using System.Linq;
using UnityEngine;
using Xunit;

// Job 13, the mission loading screen (LoadingGame) over the round's scene.
public class MissionLoadingTests : GameTest
{
	GameController round;
	string loaded;

	LoadingGame Open(int mission)
	{
		// Each loader records which level was chosen and builds a fresh round scene, so a test can
		// check both `loaded` and the started round.
		foreach (string s in new[] { "Level_01", "Level_02", "Level_03", "Level_04" }) Host.RegisterScene(s, () => { loaded = s; round = RoundTests.Round(); });
		// Mission 0 leaves MissionToRun unchanged. The tutorial test relies on this to run with
		// its default value, which the round later reports as 7.
		if (mission != 0) MissionData.MissionToRun = mission;
		LoadingGame lg = null;
		Host.Build(() =>
		{
			lg = Add<LoadingGame>("LoadingGame");
			lg.Loading = Text("Loading", lg.transform);
			lg.Button = Child("Button", lg.transform);
			lg.Title = Text("Title", lg.transform);
			lg.ZombieDesc = Text("Desc", lg.transform);
			lg.ZombieDesc2 = Text("Desc2", lg.transform);
			// All nine zombie models start inactive; the screen activates only the one for the
			// mission's enemy.
			lg.Zombies = Enumerable.Range(0, 9).Select(i => Child("Zombie" + i, lg.transform, false)).ToArray();
			lg.ZombiesRenderer = lg.Zombies.Select(z => z.AddComponent<Renderer>()).ToArray();
			lg.Bosses = new[] { Child("Boss0", lg.transform, false), Child("Boss1", lg.transform, false) };
		});
		Host.Frame();
		return lg;
	}

	[Fact]
	public void Job13_LoadingScreenShowsTheEnemyLoadsTheMissionAndATapStartsIt()
	{
		LoadingGame lg = Open(7);
		Assert.Equal("NEW ZOMBIE DEMON", lg.Title.text);
		Assert.Equal("Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.", lg.ZombieDesc.text);
		// Mission 7's enemy is model index 1, tinted yellow (1, 1, 0), while the other renderers
		// keep white.
		Assert.Equal(new[] { false, true, false }, lg.Zombies.Take(3).Select(z => z.activeSelf));
		Assert.Equal(new Color(1f, 1f, 0f), lg.ZombiesRenderer[1].material.color);
		Assert.Equal(Color.white, lg.ZombiesRenderer[0].material.color);
		Assert.False(lg.Bosses[0].activeSelf || lg.Bosses[1].activeSelf);
		Host.Frame();
		Assert.Equal("Level_03", loaded);
		Assert.True(GameController.isPause);
		Host.Seconds(0.5f);
		Assert.Equal("Loading.", lg.Loading.text);
		Host.Seconds(1.4f);
		// A close before the loading finishes is ignored. The screen stays and the game stays
		// paused.
		lg.CloseLoader();
		Host.Frame();
		Assert.True(lg != null && GameController.isPause);
		Assert.False(lg.Button.activeSelf);
		// The start button appears two frames after that ignored close, and the Loading text is
		// then hidden.
		Host.Frame(2);
		Assert.True(lg.Button.activeSelf);
		Assert.False(lg.Loading.gameObject.activeSelf);
		Assert.False(round.playercontroller.gameObject.activeSelf);
		// Only this second close, made once the button shows, destroys the screen, unpauses,
		// clears Back and activates the player.
		lg.CloseLoader();
		Host.Frame();
		Assert.True(lg == null);
		Assert.False(GameController.isPause);
		Assert.Null(Global.BackAction);
		Assert.True(round.playercontroller.gameObject.activeSelf);
		Assert.Equal(7, round.Mission);
	}

	// Job 14: the session's second round starts when Back dismisses its loading screen instead of winning at once.
	[Fact]
	public void SecondRoundStartsWhenBackDismissesItsLoadingScreen()
	{
		LoadingGame lg = Open(7);
		// 2.5 seconds is long enough for the first screen's button to show.
		Host.Seconds(2.5f);
		lg.CloseLoader();
		Host.Frame();
		Assert.True(GameController.inGame);
		lg = Open(4);
		Host.Seconds(2.5f);
		// Back on the second screen must start mission 4 rather than skip to MISSION COMPLETE.
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(2f);
		Assert.False(GameController.isPause);
		Assert.DoesNotContain("MISSION COMPLETE", Host.ScreenTexts());
		Assert.True(round.playercontroller.gameObject.activeSelf);
		Assert.Equal(4, round.Mission);
	}

	[Fact]
	public void BossMissionShowsItsBossByParity()
	{
		LoadingGame lg = Open(5);
		Assert.Equal("BOSS FIGHT", lg.Title.text);
		// Mission 5 is odd and shows boss model 1; an even boss mission would show model 0.
		Assert.True(lg.Bosses[1].activeSelf);
		Assert.False(lg.Bosses[0].activeSelf);
		Assert.DoesNotContain(lg.Zombies, z => z.activeSelf);
		Assert.Equal("BOSS IS VULNERABLE WHEN IT TURNS RED", lg.ZombieDesc2.text);
		Assert.Equal("", lg.ZombieDesc.text);
		Host.Frame();
		// The boss mission loads Level_04, where mission 7 loaded Level_03.
		Assert.Equal("Level_04", loaded);
	}

	// The tutorial's first round has no mission chosen: enemy 0, no model, no description.
	[Fact]
	public void TutorialLoadsLevel02WithoutAnEnemyAndBackStartsIt()
	{
		MenuController.IsTutorial = true;
		LoadingGame lg = Open(0);
		Assert.Equal("NEW ZOMBIE DEMON", lg.Title.text);
		Assert.Equal("", lg.ZombieDesc.text);
		Assert.DoesNotContain(lg.Zombies, z => z.activeSelf);
		Host.Seconds(1f);
		Assert.Equal("Level_02", loaded);
		Host.PressKey(KeyCode.Escape);
		// Back pressed during loading is ignored, just as an early CloseLoader is.
		Assert.True(lg != null && GameController.isPause);
		Host.Seconds(1.1f);
		// After 1.1 more seconds loading is done, and Back now starts the round.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(lg == null);
		Assert.Null(Global.BackAction);
		Assert.True(round.playercontroller.gameObject.activeSelf);
		Assert.Equal(7, round.Mission);
	}
}
