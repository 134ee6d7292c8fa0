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
		ShopController.ShowFPB = true;
	}

	// A menu load that the loader did not start builds the bank and refreshes the bar here; on the
	// launch's load the loader does it once the catalogue is registered.
	void Start () {
		if (!RunFromLoader) {
			shopController.bankItemsController.Init();
			upperBarcontroller.UpdateStats();
		}
		RunFromLoader = false;
	}

	// Back priority, as in the round: the registered back action (run once, then cleared), then the
	// open shop, then the exit popup. While the loader is there, it answers Back.
	void Update () {
		if (!Input.GetKeyDown(KeyCode.Escape) || !BackButtonActive || Loader.instance != null)
			return;
		if (Global.BackAction != null) {
			Global.BackAction();
			Global.BackAction = null;
		} else if (shopController.Fade.activeSelf) {
			Back();
		} else {
			popupController.ShowExitPopup();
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
