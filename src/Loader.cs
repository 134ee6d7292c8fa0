/*
 * Drives the startup loader. Start wipes saved prefs for players who have not finished the
 * tutorial, initializes the rater, counts the session, keeps this object across scenes and starts
 * both the animated label and Load. Load switches to the menu scene and waits up to adLoadTimeout
 * seconds for an entry interstitial. It then initializes the shop, bank and global state and shows
 * the privacy popup, with the back action bound to closing it. When the popup closes, the previous
 * back action is restored, the entry interstitial may be shown, and the loader destroys itself.
 */
using UnityEngine;
using System.Collections;
using MIVEFEN.Rater.Example;
using MIVEFEN.Rater.Standard;
using MIVEFEN.Ads;
using MIVEFEN.Other.Info;
using System;

public class Loader : MonoBehaviour {

    public static Loader instance;

    public TextMesh Loading;
    public GameObject Button;

    public PrivacyPolicy privacyPolicyPopup;
    private Action oldBackAction;
    private float adLoadTimeout = 9.0f;

    /// <summary>
    /// The popup must survive the scene load started in Load, because it is shown only after the
    /// menu scene has finished loading.
    /// </summary>
    void Awake(){
        DontDestroyOnLoad(privacyPolicyPopup.gameObject);
        AdManager.Instance.Init();
    }

    void Update() {
      if(Input.GetKeyDown(KeyCode.Escape)){

        // Escape runs Global.BackAction once and then clears it, so each registered action fires
        // at most once. Nothing happens while MenuController.BackButtonActive is false.
        if (!MenuController.BackButtonActive)
          return;

        if (Global.BackAction != null){
          Global.BackAction();
          Global.BackAction = null;
          return;
        }
      }
    }

	IEnumerator Start () {
		instance = this;

        yield return null;
        // A missing or zero TutorialDone key erases every PlayerPrefs entry before the rest of
        // startup runs.
        if (PlayerPrefs.GetInt("TutorialDone", 0) == 0) {
            PlayerPrefs.DeleteAll();
        }

        yield return new WaitForSeconds(0.5f);
        StandardRaterBase<StandartAppRaterNew>.Instance.Init();

        Global.SesionCounter++;
        SessionInfo.Session = Global.SesionCounter;
        DontDestroyOnLoad(gameObject);

        StartCoroutine("TextLoading");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        MenuController.RunFromLoader = true;

        Button.SetActive(false);
        Loading.gameObject.SetActive(true);

        LoadingAdHack.Initialize ();

		Application.backgroundLoadingPriority = ThreadPriority.Low;
        StartCoroutine("Load");
	}

	IEnumerator Load(){


        AsyncOperation asyncOp = Application.LoadLevelAsync("Menu3.0");
        while (!asyncOp.isDone) {
            yield return null;
        }

        ShopController.InitUnibill();
        yield return StartCoroutine(WaitForInterstitialCache());

        BankItemsController.instance.Init();
        Global.Init();
        UpperBarcontroller.UpdateUpperBarStats();
        Shader.WarmupAllShaders();

        // The earlier back action is saved here so that CloseLoaderReallyC can restore it after
        // the popup is dismissed.
        oldBackAction = Global.BackAction;
        Global.BackAction = privacyPolicyPopup.Close;

        // Closing the popup, either through its own UI or through Escape via BackAction, leads to
        // CloseLoaderReally.
        PrivacyPolicy.onClosed += (obj) => { CloseLoaderReally(); };
        privacyPolicyPopup.ShowPopup();
    }

  private IEnumerator WaitForInterstitialCache(){
      float timeout = adLoadTimeout;
      // The wait is skipped when offline or when the Buy pref is nonzero. Otherwise the loop polls
      // once per frame and subtracts frame time, so with 9 s it gives up after about 9 s if no ad
      // becomes ready.
      if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("Buy", 0) == 0) {
        while (!AdManager.IsEntryInterstitialReady() && timeout > 0) {
            timeout -= Time.deltaTime;
            yield return null;
        }
    }
  }

	IEnumerator TextLoading () {

		Loading.text = "Loading";
		
		yield return new WaitForSeconds (0.5f);
		
		Loading.text += ".";
		
		yield return new WaitForSeconds (0.5f);
		
		Loading.text += ".";
		
		yield return new WaitForSeconds (0.5f);
		
		Loading.text += ".";
		
		yield return new WaitForSeconds (0.5f);
		
		// Restarts after the fourth half-second wait, so the label cycles from "Loading" to
		// "Loading..." every 2 seconds until the object is destroyed.
		StartCoroutine("TextLoading");


	}

    public void CloseLoader() {
    }

    public void CloseLoaderReally()
    {
        StartCoroutine(CloseLoaderReallyC());
    }

    IEnumerator CloseLoaderReallyC() {
        yield return new WaitForSeconds(0.3f);
        Global.BackAction = oldBackAction;
        AdManager.InterstitialClosedEvent += new System.Action(InterstitialClosed);
        // The ad is shown only when it is ready, EntrySesionCounter has been reached and NoAds is
        // off. The loader is then destroyed by HideLoader after 0.25 s, or earlier by
        // InterstitialClosed.
        if (AdManager.IsEntryInterstitialReady() && AdManager.EntrySesionCounter <= Global.SesionCounter && !Global.NoAds){
            AdManager.ShowEntryInterstitial();
            Invoke("HideLoader", 0.25f);
        } else {
          // No ad path: the handler added above is removed and the loader is destroyed at once.
          AdManager.InterstitialClosedEvent -= new System.Action(InterstitialClosed);           
          Destroy(gameObject);
          gameObject.SetActive(false);
        }
        AdManager.CloseLoader ();
    }

    void HideLoader() {
        if (gameObject != null){
          Destroy(gameObject);
          gameObject.SetActive(false);
        }
    }

    void InterstitialClosed() {
        // Unity's destroyed-object comparison skips Destroy when HideLoader has already removed
        // this object.
        if (this != null) {
            Destroy(gameObject);
            gameObject.SetActive(false);
        }
        AdManager.InterstitialClosedEvent -= new System.Action(InterstitialClosed);
    }
}
