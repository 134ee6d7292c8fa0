/*
 * Manages a persistent overlay cloned from the LoadingAdHack prefab that covers a return to the
 * Menu3.0 scene. ShowOverlay activates the overlay and has its component load the menu
 * asynchronously. Once loading finishes, NavToMenuC either shows an in-game interstitial or goes
 * straight to ContinueLoading. ContinueLoading may show the app rater before the overlay is hidden
 * and Global.BackAction is cleared. Both the overlay and instance are static and are created on
 * first access.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MIVEFEN.Rater.Example;
using MIVEFEN.Rater.Standard;

public class LoadingAdHack : MonoBehaviour
{
    public static LoadingAdHack instance;

    static GameObject _overlay = null;

    /// <summary>
    /// Creates the overlay on demand, so ShowOverlay and HideOverlay work even if Initialize was
    /// never called.
    /// </summary>
    private static GameObject overlay
    {
        get
        {
            if (_overlay == null)
            {
                Initialize();
            }
            return _overlay;
        }
    }

    public static void Initialize()
    {
        var res = Resources.Load("LoadingAdHack") as GameObject;
        // The loaded prefab is deactivated before cloning so the clone starts hidden until
        // ShowOverlay turns it on.
        res.SetActive(false);
        _overlay = UnityEngine.Object.Instantiate(res) as GameObject;
        instance = _overlay.GetComponent<LoadingAdHack>();
        UnityEngine.Object.DontDestroyOnLoad(_overlay);
    }

    public static void ShowOverlay()
    {
        overlay.SetActive(true);
        instance.TryAd();
    }

    public static void HideOverlay()
    {
        overlay.SetActive(false);
    }

    public void TryAd()
    {
        // The coroutine runs on the overlay's own component, which is DontDestroyOnLoad, so it
        // keeps running across the scene switch.
        this.StartCoroutine(NavToMenuC);
    }

    void InterstitialClosed()
    {
        overlay.SetActive(false);
        AdManager.InterstitialClosedEvent -= new System.Action(InterstitialClosed);
    }


    void ContinueLoading()
    {
        overlay.SetActive(false);

        if (MIVEFEN.Rater.Standard.StandardRaterBase<StandartAppRaterNew>.Instance.CanShow("show_apprater_1"))
        {
            MIVEFEN.Rater.Standard.StandardRaterBase<StandartAppRaterNew>.Instance.Show("show_apprater_1");
            // When the rater is shown, ContinueLoadingv2 and the clearing of Global.BackAction
            // wait until the rater closes.
            StandartAppRaterNew.OnCloseApprater += ContinueLoadingv2;
        }
        else
        {
            ContinueLoadingv2();
        }
    }

    void ContinueLoadingv2()
    {
        HideOverlay();
        Global.BackAction = null;
    }

    IEnumerator NavToMenuC()
    {
        var asyncOp = Application.LoadLevelAsync("Menu3.0");
        while (!asyncOp.isDone)
        {
            yield return null;
        }

        // An interstitial is tried only when Lvl is at most LvlShowPopup, no rater prompt is due,
        // ads are on and one is ready, and either the game count has reached the rotation
        // threshold or this is the first game in a row. Every other branch goes straight to
        // ContinueLoading.
        if (Global.Lvl <= Global.LvlShowPopup)
        {
            if (!MIVEFEN.Rater.Standard.StandardRaterBase<StandartAppRaterNew>.Instance.CanShow("show_apprater_1"))
            {
                if (!Global.NoAds && AdManager.IsInterstitialReady())
                {
                    if (AdManager.gameCount >= AdManager.adRotationCounter || Global.GameCounterInRow == 1)
                    {
                        AdManager.InterstitialClosedEvent += new System.Action(InterstitialClosed);

                        AdManager.ShowInGameInterstitial();
                        // ContinueLoading fires 0.25 s after the ad is shown whether or not it has
                        // closed, and the game counter resets right away.
                        Invoke("ContinueLoading", 0.25f);
                        AdManager.ResetGameCounter();
                    }
                    else
                    {
                        ContinueLoading();
                    }
                }
                else
                {
                    ContinueLoading();
                }
            }
            else
            {
                ContinueLoading();
            }
        }
        else
        {
            ContinueLoading();
        }
    }
}
