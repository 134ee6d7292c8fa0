/*
 * Keeps itself as the static instance; UpdateStats refreshes the upper bar.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {
	public static WeaponController instance;

	void Awake () {
		instance = this;
	}

	public void UpdateStats () {
		UpperBarcontroller.UpdateUpperBarStats();
	}
}
