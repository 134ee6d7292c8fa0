using UnityEngine;

// Per-gun state saved in PlayerPrefs by gun ID.
public static class GunData
{
	public static int GetGunAmmo(int id)
	{
		return PlayerPrefs.GetInt("GunAmmo" + id);
	}

	public static void SetGunAmmo(int id, int ammo)
	{
		PlayerPrefs.SetInt("GunAmmo" + id, ammo);
	}

	public static float GetGunOVERHEATED(int id)
	{
		return PlayerPrefs.GetFloat("GunOVERHEATED" + id);
	}

	public static void SetGunOVERHEATED(int id, float value)
	{
		PlayerPrefs.SetFloat("GunOVERHEATED" + id, value);
	}

	// Silver to clear the saved overheat.
	public static float GetGunOVERHEATCost(int id, int level)
	{
		return GetGunOVERHEATED(id) * 10f;
	}

	public static void GunBuy(int id)
	{
		PlayerPrefs.SetInt("GunBought" + id, 1);
	}
}
