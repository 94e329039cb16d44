/*
 * Loads and shows Google interstitial ads and Unity rewarded videos, and pays out the reward when
 * a video finishes. Awake caches a UI component for the active scene (the Buttons under UI in
 * "Main Scene", Information anywhere else), requests the first interstitial and resumes any
 * free-coin cooldown. ShowRewardedAd checks the cooldown and whether a video is ready, then
 * HandleShowResult gives a Launch reward, a revival, level-clear coins or 1000 free coins,
 * depending on launch and ADSAction. Library.CoolDownFreeCoins is the shared countdown in seconds,
 * and CooldownFreeCoins ticks it down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour {
    [HideInInspector]
    public Lose lose;
    [HideInInspector]
    public Launch launch;
    [HideInInspector]
    public InterstitialAd interstitial;
    private Buttons buttons;
    private Information ifm;
    /// <summary>
    /// Set by callers before a video is shown. Revival sends a finished video to revival or
    /// level-clear coins, and any other value sends it to the 1000 free coins.
    /// </summary>
    public ADSActions ADSAction;
    private bool IsMainScene;
    /// <summary>
    /// True while a rewarded video is on screen, so a second call returns true without starting
    /// another video.
    /// </summary>
    private bool isShowing;

    private void Awake() {
        if (SceneManager.GetActiveScene().name.Equals("Main Scene")) {
            buttons = GameObject.Find("UI").transform.FindChild("Buttons").GetComponent<Buttons>();
            IsMainScene = true;
        }
        else
            ifm = GameObject.Find("Information").GetComponent<Information>();
        RequestInterstitial();
        StartCoroutine(CooldownFreeCoins());
    }

    private void RequestInterstitial() {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build(); 
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Shows the cached interstitial only if it has finished loading, then requests a new one
    /// either way, so the next call has a fresh ad.
    /// </summary>
    public void OnShowInterstitial() {
        if (interstitial.IsLoaded()) {
            interstitial.Show();
        }
        RequestInterstitial();
    }

    /// <summary>
    /// Returns false when nothing was shown, because of the cooldown or an unready video, after
    /// telling the player why. Returns true when a video starts or one is already showing. The
    /// cooldown blocks videos only in the main scene.
    /// </summary>
    public bool ShowRewardedAd() {
        if (isShowing) return true;
        if (IsMainScene && Library.CoolDownFreeCoins != 0) {
            Msgbox.Instance.Show("Please wait after " + Library.CoolDownFreeCoins + "s", MsgboxButtons.OK, MsgboxStatus.Information, CallbackExit);
            return false;
        }
        if (Advertisement.IsReady("rewardedVideo")) {
            isShowing = true;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else {
            // Messages go to Library.alert outside the main scene and to Msgbox inside it.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                if (!IsMainScene) Library.alert.Show("Please connect network to load ads!", 3f);
                else Msgbox.Instance.Show("Please connect network to load ads!", MsgboxButtons.OK, MsgboxStatus.Error, CallbackExit);
            }
            else {
                if (!IsMainScene) Library.alert.Show("Please try again, this ads are currently loaded!", 3f);
                else Msgbox.Instance.Show("Please try again, this ads are currently loaded!", MsgboxButtons.OK, MsgboxStatus.Error, CallbackExit);
            }
            return false;
        }
        return true;
    }

    private void HandleShowResult(ShowResult result) {
        // Cleared before the result is checked, so a Skipped or Failed result also lets the next
        // video through.
        isShowing = false;
        if (ifm != null)
            ifm.transform.FindChild("Level Clear").FindChild("Gift").gameObject.SetActive(false);
        switch (result) {
            case ShowResult.Finished: {
                if (launch != null) {
                    launch.OnReward();
                    // Cleared so that a later video with no Launch set goes to the ADSAction
                    // branch.
                    launch = null;
                }
                else {
                    if (ADSAction == ADSActions.Revival) {
                        if (ifm.isLevelClear) {
                            // Range with int arguments excludes the maximum, so the bonus is 800
                            // to 999 coins.
                            int value = UnityEngine.Random.Range(800, 1000);
                            ifm.PlusCoins(value);
                            Library.alert.Show("You've just received " + value + " coins.", 3f);   
                        }
                        else lose.OnRevivalPlayer();
                    }
                    else {
                        Library.Coins += 1000; 
                        // Starts a 60 second cooldown, and the coroutine takes one off each
                        // second, so ShowRewardedAd blocks free coins for about a minute.
                        Library.CoolDownFreeCoins = 60;
                        StartCoroutine(CooldownFreeCoins());
                        Msgbox.Instance.Show("You've just received 1000 coins.", MsgboxButtons.OK, MsgboxStatus.Information, CallbackExit); 
                    }                        
                }; break;
            }
            case ShowResult.Failed: {
                if (ADSAction == ADSActions.Revival) Library.alert.Show("The ad failed to be shown.", 3f);
                break;
            }
        }
    }

    private void CallbackExit() {
        buttons.OnOpen();
    }

    /// <summary>
    /// Counts Library.CoolDownFreeCoins down to zero, one step per second. Awake starts it so that
    /// a cooldown still above zero when this object wakes keeps counting down.
    /// </summary>
    private IEnumerator CooldownFreeCoins() {
        if (Library.CoolDownFreeCoins != 0) {
            while (Library.CoolDownFreeCoins != 0) {
                yield return new WaitForSeconds(1f);
                Library.CoolDownFreeCoins -= 1;
            }
        }
    }
}
