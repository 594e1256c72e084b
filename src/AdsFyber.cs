/*
 * Wraps the Fyber ad SDK for rewarded videos, interstitials and the offer wall, keeping at most
 * one loaded ad per format in a field. Init starts the SDK and, with AutoRequestAds, launches
 * polling coroutines on AdsManager. Every request goes through a method that checks network
 * reachability, an empty slot and the single shared waitingForAd flag, so only one request of any
 * format is in flight at a time. Fyber events, once subscribed through OnEnable or
 * SubscribeCallbacks, fill or clear the slots and report availability through the two bool
 * callbacks. Show methods start a stored ad and park a completion callback that OnAdFinished or
 * the currency handlers fire once and then clear.
 */
using System;
using System.Collections;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;
using FyberPlugin;

public class AdsFyber : Singleton<AdsFyber> {
    /// <summary>
    /// Shared by all three formats. It is set when any request is sent and cleared by AdAvailable,
    /// AdNotAvailable or RequestFail, so one pending request blocks requests for the other formats.
    /// </summary>
    private bool waitingForAd = false;
    private Action<bool> offerWallCallback;
    private Action<bool> rewardVideoCallback;
    /// <summary>
    /// Each Ad slot holds a loaded ad until it is started. A non-null slot makes the reachability
    /// check for that format fail, so no second ad of that format is requested.
    /// </summary>
    private Ad rewardedVideo = null;
    private Ad interstitial = null;
    /// <summary>
    /// Set by the offer-wall show methods and fired at most once by the currency handlers, which
    /// then clear it.
    /// </summary>
    private Action<int> virtualCurrencyCallback;
    public bool AutoRequestAds;
    /// <summary>
    /// Set just before a rewarded video starts; OnAdFinished invokes it and clears it.
    /// </summary>
    private Action<AdsManager.AdsVideoEndError> advVideoCallback;
    private Action<bool> interstitialCallback;
    private Ad offerWall = null;

    public void Init(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback)
    {
        string appId = string.Empty;
        string securityToken = string.Empty;

        appId = "YOUR_FYBER_APP_ID";
        securityToken = "YOUR_FYBER_SECURITY_TOKEN";

        if (appId == string.Empty)
        {
            return;
        }

        // += adds to any delegates already registered, so calling Init again or
        // InitSecondaryAccount makes each availability event notify every listener added so far.
        rewardVideoCallback += rewardVideoAvailableCallback;
        offerWallCallback += offerWallAvailableCallback;
        Fyber.With(appId).WithSecurityToken(securityToken).Start();

        //ad requesting
        if (AutoRequestAds)
        {
            // The coroutines run on AdsManager's instance. Each Init call with AutoRequestAds
            // starts another pair of loops.
            SingletonMono<AdsManager>.I.StartCoroutine(StartLoadingRewardVideos());
            SingletonMono<AdsManager>.I.StartCoroutine(StartLoadingInterstitials());
        }
    }

    public void OnEnable()
    {
        // Same subscriptions as SubscribeCallbacks. Using both without unsubscribing adds each
        // handler twice, so each event runs it twice.
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.NativeError += OnNativeError;
        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
        FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
        FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
    }

    public void OnDisable()
    {
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.RequestFail -= OnRequestFail;
        FyberCallback.NativeError -= OnNativeError;
        FyberCallback.AdStarted -= OnAdStarted;
        FyberCallback.AdFinished -= OnAdFinished;
        FyberCallback.VirtualCurrencySuccess -= OnCurrencyResponse;
        FyberCallback.VirtualCurrencyError -= OnCurrencyErrorResponse;
    }

    private void OnNativeError(string error)
    {
        
    }

    public void OnCurrencyResponse(VirtualCurrencyResponse response)
    {
        // The saved transaction id skips responses that were already credited. If the saved id is
        // T1 and a response arrives with T1 again, nothing is paid. A response with T2 saves T2
        // and passes on its DeltaOfCoins.
        if (PlayerPrefs.GetString("OFFER_WALL_LAST_TRANSACTION_ID", string.Empty) != response.LatestTransactionId)
        {
            PlayerPrefs.SetString("OFFER_WALL_LAST_TRANSACTION_ID", response.LatestTransactionId);

            if (virtualCurrencyCallback != null)
            {
                // DeltaOfCoins is cast to int, dropping any fractional part. The callback is
                // cleared so a later response cannot pay the same caller again.
                virtualCurrencyCallback((int)response.DeltaOfCoins);
                virtualCurrencyCallback = null;
            }
        }
    }

    private bool IsVideoReachable()
    {
        // Blocks a new rewarded-video request when the device is offline, when a request of any
        // format is pending, or when a video is already loaded.
        if (Application.internetReachability == NetworkReachability.NotReachable ||
            waitingForAd || rewardedVideo != null)
        {
            return false;
        }

        return true;

    }

    private void OnAdAvailable(Ad ad)
    {
        switch (ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardedVideo = ad;
                break;
            case AdFormat.INTERSTITIAL:
                interstitial = ad;
                break;
            case AdFormat.OFFER_WALL:
                offerWall = ad;
                break;
        }

        // Both availability callbacks are sent on every result, whatever its format, and each
        // reports the current state of its own slot.
        waitingForAd = false;
        rewardVideoCallback(rewardedVideo != null);
        offerWallCallback(offerWall != null);
    }

    private void OnAdNotAvailable(AdFormat adFormat)
    {
        switch (adFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardedVideo = null;
                break;
            case AdFormat.INTERSTITIAL:
                interstitial = null;
                break;
            case AdFormat.OFFER_WALL:
                offerWall = null;
                break;
        }

        waitingForAd = false;
        rewardVideoCallback(rewardedVideo != null);
        offerWallCallback(offerWall != null);
    }

    private void OnRequestFail(RequestError error)
    {
        // Only the pending flag is reset. The slots keep their previous contents and no
        // availability callback is sent.
        waitingForAd = false;
    }

    private void RequestVirtualCurrency()
    {
        VirtualCurrencyRequester.Create().Request();
    }

    private void OnAdStarted(Ad ad)
    {
        // Clearing the slot once an ad starts stops it from being shown twice and lets the polling
        // loops request a replacement.
        switch (ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardedVideo = null;
                break;
            case AdFormat.INTERSTITIAL:
                interstitial = null;
                break;
            case AdFormat.OFFER_WALL:
                offerWall = null;
                break;
        }
    }

    private void OnAdFinished(AdResult result)
    {
        // Defaults to UserCancel. Only an OK result for a rewarded video whose message is
        // CLOSE_FINISHED becomes None, and non-OK results reach no callback.
        AdsManager.AdsVideoEndError error = AdsManager.AdsVideoEndError.UserCancel;

        if (result.Status == AdStatus.OK)
        {
            switch (result.AdFormat)
            {
                case AdFormat.REWARDED_VIDEO:
                    if (result.Message == "CLOSE_FINISHED")
                    {
                        error = AdsManager.AdsVideoEndError.None;
                    }

                    if (advVideoCallback != null)
                    {
                        advVideoCallback(error);
                        advVideoCallback = null;
                    }

                    // Requests the next video as soon as one ends, subject to IsVideoReachable.
                    onRewardedVideoAdRequest();
                    break;
                case AdFormat.INTERSTITIAL:
                    break;
                case AdFormat.OFFER_WALL:
                    // Closing the offer wall starts a currency query, whose answer arrives in
                    // OnCurrencyResponse or OnCurrencyErrorResponse.
                    RequestVirtualCurrency();
                    break;
            }
        }
    }

    public void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
    {
        if (virtualCurrencyCallback != null)
        {
            // On error the parked callback receives the fixed value 5 and is then cleared.
            virtualCurrencyCallback(5);
            virtualCurrencyCallback = null;
        }
    }

    /*************************************************************************************************
    * REWARDED VIDEO
    ***************************************************************************************************/
    public bool IsVideoAvaiable()
    {
        return rewardedVideo != null;
    }

    public void RequestVideo()
    {
        onRewardedVideoAdRequest();
    }

    public bool PlayRewardVideo(Action<AdsManager.AdsVideoEndError> callback)
    {
        return false;
    }



    private void onRewardedVideoAdRequest()
    {
        if (!IsVideoReachable())
        {
            return;
        }

        waitingForAd = true;
        RewardedVideoRequester.Create().Request();
    }

    IEnumerator StartLoadingRewardVideos()
    {
        //delay
        yield return new WaitForSecondsRealtime(10);

        while (true)
        {
            // While requests are allowed, one is sent every 10 s. Once a video is loaded or a
            // request is pending, the loop waits 25 s before checking again. Example: a request at
            // 10 s is answered with an ad at 12 s, so the check at 20 s fails and the next check
            // comes at 45 s.
            while (IsVideoReachable())
            {
                onRewardedVideoAdRequest();
                yield return new WaitForSecondsRealtime(10);
            }

            //check rarely
            yield return new WaitForSecondsRealtime(25);
        }
    }

    private bool IsInterstitialReachable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable ||
            waitingForAd || interstitial != null)
        {
            return false;
        }

        return true;

    }

    private void onInterstitialAdRequest()
    {
        if (!IsInterstitialReachable())
        {
            return;
        }

        waitingForAd = true;
        InterstitialRequester.Create().Request();
    }

    IEnumerator StartLoadingInterstitials()
    {
        //delay
        yield return new WaitForSecondsRealtime(10);

        while (true)
        {
            while (IsInterstitialReachable())
            {

                onInterstitialAdRequest();
                // Interstitials wait 20 s between requests and 45 s between idle checks.
                yield return new WaitForSecondsRealtime(20);
            }

            //check rarely
            yield return new WaitForSecondsRealtime(45);
        }
    }

    public bool IsInterstitialAvaiable()
    {
        return interstitial != null;
    }

    public bool ShowInterstitial()
    {
        if (interstitial != null)
        {
            // The slot is cleared right after Start so the same interstitial is not started again.
            // No completion callback is kept for interstitials.
            interstitial.Start();
            interstitial = null;
            return true;
        }
        return false;
    }

    /*************************************************************************************************
    * OFFER WALL
    ***************************************************************************************************/
    private void OnOfferWallRequest()
    {
        if (!IsOfferWallReachable())
        {
            return;
        }

        waitingForAd = true;
        // CloseOnRedirect(true) asks the SDK to close the wall when it redirects the user away.
        OfferWallRequester.Create().CloseOnRedirect(true).Request();
    }

    private bool IsOfferWallReachable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable ||
            waitingForAd || offerWall != null)
        {
            return false;
        }

        return true;

    }

    public bool IsOfferWallAvaiable()
    {
        return offerWall != null;
    }

    public bool ShowOfferWall(Action<int> callback)
    {
        if (offerWall != null)
        {
            offerWall.Start();
            // Stored after Start. Currency is reported only after the wall finishes and
            // OnAdFinished requests it.
            virtualCurrencyCallback = callback;
            offerWall = null;
            return true;
        }
        else
        {
            // With nothing loaded, this starts a request and returns false. The caller has to try
            // again after the availability callback reports true.
            OnOfferWallRequest();
        }
        return false;
    }

    //ADS
    public void InitSecondaryAccount(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback)
    {
        string appId = string.Empty;
        string securityToken = string.Empty;

        // Follows the same steps as Init with a second app id and token. Its listeners and loops
        // are added on top of any that Init registered.
        appId = "YOUR_SECONDARY_FYBER_APP_ID";
        securityToken = "YOUR_SECONDARY_FYBER_SECURITY_TOKEN";

        if (appId == string.Empty)
        {
            return;
        }

        rewardVideoCallback += rewardVideoAvailableCallback;
        offerWallCallback += offerWallAvailableCallback;
        Fyber.With(appId).WithSecurityToken(securityToken).Start();

        if (AutoRequestAds)
        {
            SingletonMono<AdsManager>.I.StartCoroutine(StartLoadingRewardVideos());
            SingletonMono<AdsManager>.I.StartCoroutine(StartLoadingInterstitials());
        }
    }

    public void SubscribeCallbacks()
    {
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.NativeError += OnNativeError;
        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
        FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
        FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
    }

    public void UnsubscribeCallbacks()
    {
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.RequestFail -= OnRequestFail;
        FyberCallback.NativeError -= OnNativeError;
        FyberCallback.AdStarted -= OnAdStarted;
        FyberCallback.AdFinished -= OnAdFinished;
        FyberCallback.VirtualCurrencySuccess -= OnCurrencyResponse;
        FyberCallback.VirtualCurrencyError -= OnCurrencyErrorResponse;
    }

    /// <summary>
    /// Same dedup-and-pay logic as OnCurrencyResponse, for callers that route currency events
    /// themselves.
    /// </summary>
    public void HandleCurrencyResponse(VirtualCurrencyResponse response)
    {
        if (PlayerPrefs.GetString("OFFER_WALL_LAST_TRANSACTION_ID", string.Empty) != response.LatestTransactionId)
        {
            PlayerPrefs.SetString("OFFER_WALL_LAST_TRANSACTION_ID", response.LatestTransactionId);

            if (virtualCurrencyCallback != null)
            {
                virtualCurrencyCallback((int)response.DeltaOfCoins);
                virtualCurrencyCallback = null;
            }
        }
    }

    public void HandleCurrencyError(VirtualCurrencyErrorResponse vcsError)
    {
        if (virtualCurrencyCallback != null)
        {
            // Like OnCurrencyErrorResponse, this passes 5 to the parked callback once and then
            // clears it.
            virtualCurrencyCallback(5);
            virtualCurrencyCallback = null;
        }
    }

    public bool HasOfferWallAd()
    {
        return offerWall != null;
    }

    public bool IsRewardVideoReady()
    {
        return rewardedVideo != null;
    }

    public void ReloadRewardVideo()
    {
        onRewardedVideoAdRequest();
    }

    public bool PlayRewardedVideo(Action<AdsManager.AdsVideoEndError> callback)
    {
        if (rewardedVideo != null)
        {
            // The callback is parked before Start so that OnAdFinished can find it. The slot
            // itself is cleared by OnAdStarted, not here.
            advVideoCallback = callback;
            rewardedVideo.Start();
            return true;
        }
        else
        {
            // With no video loaded, a request is sent and the callback gets UserCancel at once, so
            // the caller never waits for a video.
            RequestVideo();
            if (callback != null)
            {
                callback(AdsManager.AdsVideoEndError.UserCancel);
            }
        }
        return false;
    }

    public bool IsInterstitialReady()
    {
        return interstitial != null;
    }

    public bool ShowInterstitialNow()
    {
        if (interstitial != null)
        {
            interstitial.Start();
            interstitial = null;
            return true;
        }
        return false;
    }

    public bool ShowOfferWallAndNotify(Action<int> callback)
    {
        if (offerWall != null)
        {
            offerWall.Start();
            virtualCurrencyCallback = callback;
            offerWall = null;
            return true;
        }
        // Unlike ShowOfferWall, the request path here needs no else branch, because the loaded
        // case has already returned true.
        OnOfferWallRequest();
        return false;
    }
}
