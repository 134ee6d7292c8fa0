/*
 * Each property reads or writes one PlayerPrefs key on every access, so nothing is cached and each
 * change is stored at once. Plain statics hold per-session counters and the back handler. Two
 * events announce music and sound switches. Boost counts pair a count key with a flag key for
 * permanent purchases. Init zeroes today's kill count the first time it runs on a new date.
 */
using UnityEngine;
using System;
using System.Globalization;

// Saved player state (PlayerPrefs, one key per stat) and session statics.
public static class Global
{
	/// <summary>
	/// These plain statics are not saved, so they start over each time the process starts, unlike
	/// the PlayerPrefs properties below.
	/// </summary>
	public static Action BackAction;
	public static int GameCounterInRow;
	public static int LostGameCounterInSesion;
	public static int LvlShowPopup = 10;

	public static event Action ChangeMusicVolume;
	public static event Action ChangeSoundVolume;

	/// <summary>
	/// Because each access goes to PlayerPrefs, Medkit-- is one read and one write. Lvl reads 1
	/// when unset, and the other ints read 0.
	/// </summary>
	public static int Lvl { get => PlayerPrefs.GetInt("Lvl", 1); set => PlayerPrefs.SetInt("Lvl", value); }
	public static int Armor { get => PlayerPrefs.GetInt("Armor"); set => PlayerPrefs.SetInt("Armor", value); }
	public static int Grenade { get => PlayerPrefs.GetInt("Grenade"); set => PlayerPrefs.SetInt("Grenade", value); }
	public static int Medkit { get => PlayerPrefs.GetInt("Medkit"); set => PlayerPrefs.SetInt("Medkit", value); }
	public static int ShopEntry { get => PlayerPrefs.GetInt("ShopEntry"); set => PlayerPrefs.SetInt("ShopEntry", value); }
	public static int PurchaseCounter { get => PlayerPrefs.GetInt("PurchaseCounter"); set => PlayerPrefs.SetInt("PurchaseCounter", value); }
	public static int SesionCounter { get => PlayerPrefs.GetInt("SesionCounter"); set => PlayerPrefs.SetInt("SesionCounter", value); }
	public static int ZombieKilledToday { get => PlayerPrefs.GetInt("ZombieKilledToday"); set => PlayerPrefs.SetInt("ZombieKilledToday", value); }
	public static int ZombieKilledTotal { get => PlayerPrefs.GetInt("ZombieKilledTotal"); set => PlayerPrefs.SetInt("ZombieKilledTotal", value); }
	public static int Headshots { get => PlayerPrefs.GetInt("Headshots"); set => PlayerPrefs.SetInt("Headshots", value); }
	public static int Hits { get => PlayerPrefs.GetInt("Hits"); set => PlayerPrefs.SetInt("Hits", value); }
	public static int Shots { get => PlayerPrefs.GetInt("Shots"); set => PlayerPrefs.SetInt("Shots", value); }
	public static int CriticalHits { get => PlayerPrefs.GetInt("CriticalHits"); set => PlayerPrefs.SetInt("CriticalHits", value); }
	public static int HealthLeft { get => PlayerPrefs.GetInt("HealthLeft"); set => PlayerPrefs.SetInt("HealthLeft", value); }
	public static int TotalGameCounter { get => PlayerPrefs.GetInt("TotalGameCounter"); set => PlayerPrefs.SetInt("TotalGameCounter", value); }
	public static int MissionDone { get => PlayerPrefs.GetInt("MissionDone"); set => PlayerPrefs.SetInt("MissionDone", value); }
	public static int MissionSDone { get => PlayerPrefs.GetInt("MissionSDone"); set => PlayerPrefs.SetInt("MissionSDone", value); }
	public static int MissionADone { get => PlayerPrefs.GetInt("MissionADone"); set => PlayerPrefs.SetInt("MissionADone", value); }
	public static int MissionBDone { get => PlayerPrefs.GetInt("MissionBDone"); set => PlayerPrefs.SetInt("MissionBDone", value); }
	public static int MissionCDone { get => PlayerPrefs.GetInt("MissionCDone"); set => PlayerPrefs.SetInt("MissionCDone", value); }
	public static int MissionDDone { get => PlayerPrefs.GetInt("MissionDDone"); set => PlayerPrefs.SetInt("MissionDDone", value); }

	/// <summary>
	/// Saved as the enum's int, so an unset key reads 0, which is WIN.
	/// </summary>
	public static LastGame LastGameStatus { get => (LastGame)PlayerPrefs.GetInt("LastGameStatus"); set => PlayerPrefs.SetInt("LastGameStatus", (int)value); }

	/// <summary>
	/// Saved as 1 or 0, and any other stored int reads as false.
	/// </summary>
	public static bool NoAds { get => PlayerPrefs.GetInt("NoAds") == 1; set => PlayerPrefs.SetInt("NoAds", value ? 1 : 0); }
	public static bool FirstPurchaseBonusRewarded { get => PlayerPrefs.GetInt("FirstPurchaseBonusRewarded") == 1; set => PlayerPrefs.SetInt("FirstPurchaseBonusRewarded", value ? 1 : 0); }

	public static bool MusicVolume
	{
		// An on/off switch, saved as 1 or 0 and on when unset. The setter raises ChangeMusicVolume
		// even when the value does not change.
		get => PlayerPrefs.GetInt("MusicVolume", 1) == 1;
		set { PlayerPrefs.SetInt("MusicVolume", value ? 1 : 0); ChangeMusicVolume?.Invoke(); }
	}

	public static bool SoundVolume
	{
		get => PlayerPrefs.GetInt("SoundVolume", 1) == 1;
		set { PlayerPrefs.SetInt("SoundVolume", value ? 1 : 0); ChangeSoundVolume?.Invoke(); }
	}

	// Uses left; a one-time boost bought for good reads -1.
	public static int GetBoostAmount(BoostEnum boost)
	{
		return GetBoostAmountICloude(boost);
	}

	public static int GetBoostAmountICloude(BoostEnum boost)
	{
		// There are two keys per boost, both built from the enum name: for NO_RELOAD the flag is
		// NO_RELOADICloude and the count is NO_RELOAD. A flag of 1 hides the count and returns -1.
		if (PlayerPrefs.GetInt(boost + "ICloude") == 1)
			return -1;
		return PlayerPrefs.GetInt(boost.ToString());
	}

	public static void SetBoostAmountICloude(BoostEnum boost, int value)
	{
		// Stores the value as given, so only exactly 1 turns the flag on; any other value lets the
		// plain count show again.
		PlayerPrefs.SetInt(boost + "ICloude", value);
	}

	public static void AddBoostAmount(BoostEnum boost, int amount)
	{
		// Adds to the count even while the flag is set, and a negative amount can take it below
		// zero.
		PlayerPrefs.SetInt(boost.ToString(), PlayerPrefs.GetInt(boost.ToString()) + amount);
	}

	// New day: today's kill count starts over.
	public static void Init()
	{
		// Invariant culture keeps this Gregorian yyyy-MM-dd form under any device locale, so
		// today's string matches the stored one.
		string today = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		if (PlayerPrefs.GetString("Today") != today)
		{
			ZombieKilledToday = 0;
			PlayerPrefs.SetString("Today", today);
		}
	}
}
