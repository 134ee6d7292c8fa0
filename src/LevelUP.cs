/*
 * Holds the level-up popup's reward texts, boost and unlock sprites, and the callback field
 * ChcekItButton.
 */
using UnityEngine;

public class LevelUP : MonoBehaviour {
	public TextMesh SilverReward;
	public TextMesh GoldReward;
	public TextMesh BoostAmount;
	public System.Action ChcekItButton;
	public GameObject BoostRewardObj;
	public GameObject UnlockItems;
	public GameObject SecondUnlockItems;
	public SpriteRenderer BoostSptiteplaceHolder;
	public SpriteRenderer FirstItemUnlockedSprite;
	public SpriteRenderer SecondItemUnlockedSprite;
}
