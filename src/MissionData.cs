using UnityEngine;
using System;
using System.Globalization;

// Missions from Resources/Data/MISSIONS: header row 0, one tab-separated row per mission.
// Columns: mission, mode, shown number, scene, loader enemy ID, kill goal E/N/H, survive seconds E/N/H, silver E/N/H, gold E/N/H.
public static class MissionData
{
	static string[] lines;
	static int missionToRun;

	public static int MissionToRuntxt;
	public static GameModeEnum GameModeToRun;
	public static GameDifficultyEnum GameDifficultyToRun;

	// Choosing a mission also loads its mode and shown number.
	public static int MissionToRun
	{
		get { return missionToRun; }
		set
		{
			missionToRun = value;
			string[] d = GetRow(value);
			GameModeToRun = (GameModeEnum)Enum.Parse(typeof(GameModeEnum), d[1]);
			MissionToRuntxt = GetInt(d[2]);
		}
	}

	static string[] GetRow(int Mission)
	{
		if (lines == null)
			lines = (Resources.Load("Data/MISSIONS") as TextAsset).text.Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] d = lines[i].Split('\t');
			if (GetInt(d[0]) == Mission)
				return d;
		}
		return null;
	}

	static int GetInt(string s)
	{
		return int.Parse(s, CultureInfo.InvariantCulture);
	}

	// Mission 0 (none chosen yet, as in the tutorial) has no row and no enemy to show.
	public static int GetZombieIDinLoader(int Mission)
	{
		string[] d = GetRow(Mission);
		return d == null ? 0 : GetInt(d[4]);
	}

	public static string GetMissionScene()
	{
		return GetRow(MissionToRun)[3];
	}

	public static int GetConditionToPassKillMode(GameDifficultyEnum difficulty, int Mission)
	{
		return GetInt(GetRow(Mission)[5 + (int)difficulty]);
	}

	public static float GetConditionToPassSurvive(GameDifficultyEnum difficulty, int Mission)
	{
		return float.Parse(GetRow(Mission)[8 + (int)difficulty], CultureInfo.InvariantCulture);
	}

	public static int GetNormalCoinsReward(GameDifficultyEnum difficulty, int Mission)
	{
		return GetInt(GetRow(Mission)[11 + (int)difficulty]);
	}

	public static int GetGoldCoinsReward(GameDifficultyEnum difficulty, int Mission)
	{
		return GetInt(GetRow(Mission)[14 + (int)difficulty]);
	}
}
