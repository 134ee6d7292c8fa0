/*
 * Shows a rewarded video when clicked, or an info popup when videos are turned off or none is
 * ready. It credits 2 gold coins when the ad manager reports that the video was watched.
 */
using UnityEngine;
using Unibill;
using P31RestKit;
using SimpleJSON;
using MIVEFEN.Ads;


public class WatchVideo : MonoBehaviour,IClickable {

	public static bool VideoSystemEnabled=true;
	public MenuController menuController;

	public static bool VideoLoaded=false;

	public static WatchVideo instance;
	// Use this for initialization

	void Awake () {
		instance = this;
	}

	void OnEnable () {
		 // Subscribed only while enabled and removed in OnDisable, so rewards are credited only
		 // while this object is active.
		 AdManager.RewardedVideoClosedEvent += VideoWatched;
	}

	void OnDisable () {
		 AdManager.RewardedVideoClosedEvent -= VideoWatched;
	}
	
	public float Clicked()
	{
		if (VideoSystemEnabled) {
			if (AdManager.IsRewardedVideoReady()) {
				AdManager.ShowRewardedVideo();
			}else{
				menuController.popupController.ShowInfoPopup("Video not available. \nCheck your internet connection \nor try again later.",null);
			}
		}else{
			menuController.popupController.ShowInfoPopup("Coming soon.",null);
		}
		return 0;
	}

	public void VideoWatched(bool watched)
	{
		// A video that closes without being watched credits nothing.
		if (watched) {
			int amount =2;
			Unibiller.CreditBalance(CurrencyEnum.GoldCoins.ToString(), amount);
			menuController.upperBarcontroller.UpdateStats();
		}
	}

}
