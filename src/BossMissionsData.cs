using UnityEngine;

// Boss missions' rewards, from their rows in the MISSIONS table.
public static class BossMissionsData
{
	public static int GetNormalCoinsReward(GameDifficultyEnum difficulty, int Mission)
	{
		return MissionData.GetNormalCoinsReward(difficulty, Mission);
	}

	public static int GetGoldCoinsReward(GameDifficultyEnum difficulty, int Mission)
	{
		return MissionData.GetGoldCoinsReward(difficulty, Mission);
	}
}
