/*
 * Tests tutorial pieces against a minimal round built by Round, whose wave manager starts inactive
 * and is set as GameController.instance. EventStep changes the wave manager and a static timer
 * flag. TutorialButtonController moves its objects toward the camera and puts them back when
 * disabled. Swings checks that an arrow keeps swinging ten units either side of where it started.
 */
using UnityEngine;
using Xunit;

// Job 18, tutorial pieces: TutorialController steps and timers, TutorialButtonController, TutorialArrow(Left).
public class TutorialTests : GameTest
{
	static GameController Round()
	{
		GameController gc = Host.Prefab(() => new GameObject("Round").AddComponent<GameController>().gameObject).GetComponent<GameController>();
		gc.wavemanager = Child("Waves", null, false).AddComponent<WaveManagerv2>();
		return GameController.instance = gc;
	}

	[Fact]
	public void Job18_EventStepsStartWavesAndStopTheDirectionsTimer()
	{
		GameController gc = Round();
		TutorialController.bool_time_to_pass_minus_directions_InGame = true;
		// Step 17 leaves the waves off, step 18 turns them on and only step 22 clears the
		// directions timer flag.
		TutorialController.EventStep(17);
		Assert.False(gc.wavemanager.gameObject.activeSelf);
		TutorialController.EventStep(18);
		Assert.True(gc.wavemanager.gameObject.activeSelf);
		Assert.True(TutorialController.bool_time_to_pass_minus_directions_InGame);
		TutorialController.EventStep(22);
		Assert.False(TutorialController.bool_time_to_pass_minus_directions_InGame);
	}

	[Fact]
	public void AtributesReportWholeSecondsSinceStart()
	{
		// The expected "1" means 57 frames total at least one whole second but less than two.
		Host.Frame(57);
		Assert.Equal("1", TutorialController.GetAtributes()["time_overall"]);
	}

	[Fact]
	public void Job18_TutorialButtonsComeForwardAndAreRestored()
	{
		TutorialButtonController tut = null;
		GameObject play = null;
		Host.Build(() =>
		{
			play = Child("Play", Child("Menu", null).transform);
			play.transform.parent.position = new Vector3(0, 0, 100);
			play.transform.localPosition = new Vector3(5, 6, 10);
			tut = Add<TutorialButtonController>("Tutorial");
			tut.objects = new[] { play };
		});
		// The parent's z of 100 plus the local z of 10 would give 110, but the button is moved to
		// a world z of -900 while x and y keep their world values.
		Assert.Equal(new Vector3(5, 6, -900), play.transform.position);
		play.transform.position = new Vector3(7, 6, 3);
		Host.Frame();
		// The controller pushes the z back to -900 every frame, whatever was set in between.
		Assert.Equal(new Vector3(7, 6, -900), play.transform.position);
		tut.gameObject.SetActive(false);
		Assert.Equal(new Vector3(5, 6, 10), play.transform.localPosition);
		Round();
		// With a round present, the button is placed at z -40 instead of -900.
		tut.gameObject.SetActive(true);
		Assert.Equal(-40f, play.transform.position.z);
		Host.Frame();
		Assert.Equal(-40f, play.transform.position.z);
	}

	static void Swings<T>(float first) where T : MonoBehaviour, new()
	{
		GameObject arrow = null;
		Host.Build(() => { arrow = Child("Arrow", null); arrow.transform.position = new Vector3(100, 50, 0); arrow.AddComponent<T>(); });
		Host.Frame(2);
		// After two frames the arrow has already moved to one side of x 100, which gives its first
		// direction.
		Assert.Equal(first, arrow.transform.position.x - 100 > 0 ? 10 : -10);
		int crossings = 0;
		float min = 100, max = 100, last = first;
		for (int i = 0; i < 200; i++)
		{
			Host.Frame();
			float x = arrow.transform.position.x;
			// Counts each time the offset from 100 changes sign, so 12 or more means the arrow
			// keeps swinging and does not settle.
			if ((x - 100) * last < 0) { crossings++; last = x - 100; }
			min = Mathf.Min(min, x);
			max = Mathf.Max(max, x);
		}
		// The extremes must reach 90 and 110 to three decimal places, and y never changes.
		Assert.Equal(90, min, 3);
		Assert.Equal(110, max, 3);
		Assert.True(crossings >= 12);
		Assert.Equal(50, arrow.transform.position.y);
	}

	[Fact]
	public void Job18_ArrowsSwingTenUnitsEachWayForever()
	{
		Swings<TutorialArrow>(10);
		Swings<TutorialArrowLeft>(-10);
	}
}
