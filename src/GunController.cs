/*
 * A gun's ammo: ForceReload moves rounds from reserve into the magazine, BuyAmmo adds a pack only
 * when Unibiller debits the NormalCoins price, and UpdateOverHeat re-reads OVERHEATED from
 * GunData.
 */
using UnityEngine;

public class GunController : MonoBehaviour {
	public int ID;
	public int Ammo;
	public int AmmoTotal;
	public float OVERHEATED;
	public int MagazineSize;
	public int AmmoPack;
	public int AmmoPackPrice;

	public void ForceReload () {
		// With magazine 30, 12 loaded and 5 in reserve, only 5 rounds move.
		int n = Mathf.Min(MagazineSize - Ammo, AmmoTotal);
		Ammo += n;
		AmmoTotal -= n;
	}

	public void BuyAmmo () {
		if (Unibiller.DebitBalance(CurrencyEnum.NormalCoins.ToString(), AmmoPackPrice))
			AmmoTotal += AmmoPack;
	}

	public void UpdateOverHeat () {
		OVERHEATED = GunData.GetGunOVERHEATED(ID);
	}
}
