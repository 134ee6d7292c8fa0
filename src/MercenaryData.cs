using UnityEngine;

public static class MercenaryData
{
	// 0 for none, else the 1-based mercenary.
	public static int MercenaryHired()
	{
		return PlayerPrefs.GetInt("MercenaryHired");
	}
}
