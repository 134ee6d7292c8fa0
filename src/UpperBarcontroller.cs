/*
 * Shows the gold and silver balances from Unibiller. The last instance to wake is the static
 * target, so UpdateUpperBarStats does nothing when no bar exists.
 */
using UnityEngine;

public class UpperBarcontroller : MonoBehaviour {
	public static UpperBarcontroller instance;
	public TextMesh Gold;
	public TextMesh Silver;

	void Awake () {
		instance = this;
	}

	public void UpdateStats () {
		Gold.text = Unibiller.GetCurrencyBalance(CurrencyEnum.GoldCoins.ToString()).ToString();
		Silver.text = Unibiller.GetCurrencyBalance(CurrencyEnum.NormalCoins.ToString()).ToString();
	}

	public static void UpdateUpperBarStats () {
		if (instance != null)
			instance.UpdateStats();
	}
}
