/*
 * Spends one medkit to set a hired mercenary's HP back to 100, only when both exist.
 */
using UnityEngine;

public class MedkitController : MonoBehaviour {
	public void HealMerc () {
		if (Global.Medkit > 0 && GameController.instance.MercenaryHired != null) {
			Global.Medkit--;
			GameController.instance.MercenaryHired.HP = 100f;
		}
	}
}
