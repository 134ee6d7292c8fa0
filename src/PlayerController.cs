/*
 * Holds player health, armor and guns. Revive restores 100 HP, and FreeGrenade adds one saved
 * grenade.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public float HP = 100f;
	public float ARMOR;
	public GunController PrimaryGun;
	public GunController SecondaryGun;
	public WeaponEnum weaponenum;
	public MedkitController MedkitGO;

	public void FreeGrenade () {
		Global.Grenade++;
	}

	public void Revive () {
		HP = 100f;
	}
}
