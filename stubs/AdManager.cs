// Stand-in for the ad network manager: no ad is ready unless a test makes it ready.
using UnityEngine;
using System;

public class AdManager {
	static AdManager instance;
	public static AdManager Instance { get { return instance ?? (instance = new AdManager()); } }

	public static event Action InterstitialClosedEvent;
	public static event Action<bool> RewardedVideoClosedEvent;
	public static int gameCount;
	public static int adRotationCounter = 3;
	public static int EntrySesionCounter = 2;
	public static string Showing;
	static bool entryReady, inGameReady, videoReady;

	// No ad network to start here.
	public void Init() {
	}

	public static void CloseLoader() {
	}

	public static bool IsEntryInterstitialReady() { return entryReady; }
	public static bool IsInterstitialReady() { return inGameReady; }
	public static bool IsRewardedVideoReady() { return videoReady; }

	public static void ShowEntryInterstitial() { Showing = "entry"; entryReady = false; }
	public static void ShowInGameInterstitial() { Showing = "inGame"; inGameReady = false; }
	public static void ShowRewardedVideo() { Showing = "video"; videoReady = false; }

	public static void IncrementGameCounter() { gameCount++; }
	public static void ResetGameCounter() { gameCount = 0; }

	// Test hooks: make ads ready, close the ad showing.
	public static void MakeReady(bool entry, bool inGame, bool video) {
		entryReady = entry;
		inGameReady = inGame;
		videoReady = video;
	}

	public static void CloseAd(bool watched) {
		string ad = Showing;
		Showing = null;
		if (ad == "video")
			RewardedVideoClosedEvent?.Invoke(watched);
		else if (ad != null)
			InterstitialClosedEvent?.Invoke();
	}
}
