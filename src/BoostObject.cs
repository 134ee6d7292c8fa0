/*
 * Serializable boost entry: name, boost, sprite, level lock, unlimited flag, cost.
 */
using UnityEngine;

[System.Serializable]
public class BoostObject
{
    public string Name;
	public BoostEnum boost;
	public Sprite BoostTexture;
	public int LvLock;
	public bool UnlimitedUse;
    public int Cost;
}
