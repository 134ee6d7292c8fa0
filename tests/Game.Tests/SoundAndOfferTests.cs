/*
 * Tests three independent pieces: the SoundAudioSource volume rules, the SpecialOfferController
 * timer and the stored offer event, and the Test component's touch-to-shoot region. Sound sources
 * are built with maxVolume 0.8. Expected volumes change as soon as a Global flag changes, with no
 * frame in between. The touch tests feed one touch per frame through Host.SetTouches.
 */
using System;
using UnityEngine;
using Xunit;

// Job 11, sound toggles (SoundAudioSource); job 12, special offer timer; job 20, touch-to-shoot region (Test).
public class SoundAndOfferTests : GameTest
{
	static AudioSource Source(bool music)
	{
		SoundAudioSource s = null;
		// The component is added during Build, so its start code sees Music and maxVolume set
		// before it runs.
		Host.Build(() => { s = Add<AudioSource>("Audio").gameObject.AddComponent<SoundAudioSource>(); s.Music = music; s.maxVolume = 0.8f; });
		Host.Frame();
		return s.GetComponent<AudioSource>();
	}

	[Fact]
	public void Job11_SoundTogglesSetEachSourceVolume()
	{
		Global.SoundVolume = false;
		AudioSource music = Source(true), sound = Source(false);
		Assert.Equal(0.8f, music.volume);
		Assert.True(music.isPlaying);
		Assert.Equal(0f, sound.volume);
		Assert.False(sound.isPlaying);
		Global.SoundVolume = true;
		// Sound plays at half of maxVolume, so 0.8 gives 0.4, while music gets the full 0.8.
		Assert.Equal(0.4f, sound.volume);
		Global.MusicVolume = false;
		Assert.Equal(0f, music.volume);
		Assert.Equal(0.4f, sound.volume);
		Global.SoundVolume = false;
		Assert.Equal(0f, sound.volume);
	}

	[Fact]
	public void Job12_SpecialOfferRunsUntilRemoved()
	{
		SpecialOfferButton offer = null;
		Host.Build(() => { offer = Add<SpecialOfferButton>("Offer"); offer.Button = Child("Button", offer.transform); });
		SpecialOfferController.SetTimeToEndOffer(TimeSpan.FromHours(2));
		SpecialOfferController.SetCurrentSpecialOfferEvent("weekend");
		SpecialOfferController.SetSpecialOffer("weekend");
		// The lower bound leaves room for the moment that passes between setting and reading the
		// end time.
		Assert.InRange(SpecialOfferController.TimeToEndOffer().TotalMinutes, 119.9, 120);
		SpecialOfferButton.UpdateSpecialOffer();
		Assert.True(offer.Button.activeSelf);
		Assert.Equal("weekend", SpecialOfferController.GetCurrentSpecialOfferEvent());
		Assert.False(SpecialOfferController.SpecialOfferShowed("weekend"));
		// Only the current event reports as not yet shown; another name reports true.
		Assert.True(SpecialOfferController.SpecialOfferShowed("spring"));
		SpecialOfferController.RemoveSpecialOffer();
		Assert.False(offer.Button.activeSelf);
		Assert.Equal(TimeSpan.Zero, SpecialOfferController.TimeToEndOffer());
		Assert.Equal("", SpecialOfferController.GetCurrentSpecialOfferEvent());
	}

	[Theory, InlineData(null), InlineData("soon")]
	public void ExpiredOrUnreadableOfferEndsAndIsCleared(string stored)
	{
		SpecialOfferController.SetTimeToEndOffer(TimeSpan.FromMinutes(-5));
		// With null, the end time stored by SetTimeToEndOffer is kept; otherwise it is overwritten
		// with an unreadable string.
		if (stored != null) PlayerPrefs.SetString("offerEndDate", stored);
		Assert.Equal(TimeSpan.Zero, SpecialOfferController.TimeToEndOffer());
		// Reading an expired or unreadable end time also clears the stored key.
		Assert.Equal("", PlayerPrefs.GetString("offerEndDate"));
	}

	static Test Region()
	{
		Test t = null;
		// The shoot sprite sits at x 400; the touches at x 1000 count as inside the region.
		Host.Build(() => { t = Add<Test>("Touch"); t.ShootSpritePosition = Child("Shoot", null); t.ShootSpritePosition.transform.position = new Vector3(400, 0, 0); });
		return t;
	}

	static void Touch(float x, float y, TouchPhase phase)
	{
		Host.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
		Host.Frame();
	}

	[Fact]
	public void Job20_TouchNearTheShootSpriteShootsWhileHeld()
	{
		Test t = Region();
		Touch(1000, 300, TouchPhase.Began);
		Assert.True(t.shooting);
		Touch(1010, 310, TouchPhase.Stationary);
		Assert.True(t.shooting);
		Touch(1010, 310, TouchPhase.Ended);
		Assert.False(t.shooting);
		Touch(1000, 300, TouchPhase.Began);
		// A touch that began inside and ends elsewhere still stops shooting.
		Touch(700, 300, TouchPhase.Ended);
		Assert.False(t.shooting);
	}

	/// <summary>
	/// A touch at x 870 is left of the region and one at y 190 is below it.
	/// </summary>
	[Theory, InlineData(870, 300), InlineData(1000, 190)]
	public void TouchLeftOfOrBelowTheRegionDoesNotShoot(float x, float y)
	{
		Test t = Region();
		Touch(x, y, TouchPhase.Began);
		Assert.False(t.shooting);
	}
}
