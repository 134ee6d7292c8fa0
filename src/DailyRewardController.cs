/*
 * State is two PlayerPrefs keys: the last claim date and its number. GetReward saves GetRewardNo's
 * result with today's date, which keeps CanGetDailyReward false until the date changes.
 */
using UnityEngine;
using System;
using System.Globalization;

// Daily bonus: one claim a day, numbered 1..5 by the run of consecutive days.
public static class DailyRewardController
{
	static string Day(int offset)
	{
		return DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
	}

	public static bool CanGetDailyReward()
	{
		return PlayerPrefs.GetString("DailyRewardDate") != Day(0);
	}

	public static int GetRewardNo()
	{
		string last = PlayerPrefs.GetString("DailyRewardDate");
		int no = PlayerPrefs.GetInt("DailyRewardNo");
		if (last == Day(0))
			return no;
		// Claiming 3 yesterday gives 4 today; claiming 5 yesterday, or any older claim, gives 1.
		if (last == Day(-1) && no < 5)
			return no + 1;
		return 1;
	}

	public static void GetReward()
	{
		PlayerPrefs.SetInt("DailyRewardNo", GetRewardNo());
		PlayerPrefs.SetString("DailyRewardDate", Day(0));
	}
}
