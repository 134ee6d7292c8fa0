/*
 * Sets the end-of-mission result text and shows the silver and gold rewards read from
 * FacebookUnity's static counters.
 */
using UnityEngine;

public class GameplayMissionStatus : MonoBehaviour {
	public TextMesh Result;
	public TextMesh Reward;

	public void Win () {
		Result.text = "MISSION COMPLETE";
	}

	public void Lose () {
		Result.text = "MISSION FAILED";
	}

	public void StartShow () {
		Reward.text = "Silver +" + FacebookUnity.RewardNormal + "  Gold +" + FacebookUnity.RewardGold;
	}
}
