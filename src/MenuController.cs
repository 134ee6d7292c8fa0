using UnityEngine;

public class MenuController : MonoBehaviour {
	public static bool IsTutorial;
	public static int TutorialPage;
	public static bool BackButtonActive = true;
	public static bool RunFromLoader;
	public UpperBarcontroller upperBarcontroller;
	public PopupController popupController;
	public ShopController shopController;

	void Awake () {
		IsTutorial = PlayerPrefs.GetInt("TutorialDone", 0) == 0;
	}

	// Escape runs the menu's current back action once, as the loader and the round do.
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && BackButtonActive && Global.BackAction != null) {
			Global.BackAction();
			Global.BackAction = null;
		}
	}

	public void ShowShopBank (string msg) {
		ShopController.Msg = msg;
		// Set before Show, so the first-purchase bonus panel's own back action can replace it.
		Global.BackAction = Back;
		((IPane)shopController).Show();
	}

	public void Back () {
		((IPane)shopController).Hide();
	}
}
