/*
 * Presents the game's ad calls (rewarded video, interstitial, offer wall) as one scene singleton.
 * As written, each availability, capability and show method returns false, and each register,
 * subscribe and lifecycle method has an empty body. Only IsOfferWallAvaiable consults another
 * object, the AdsFyber singleton. Callers can therefore read false as nothing shown and no
 * callback coming.
 */
using System;
using UnityEngine;

public class AdsManager : SingletonMono<AdsManager>
{
  public bool AutoRequestVideo;
  private event Action<bool> OnAdsVideoAvaiable;

  public event Action<bool> OnOfferRewardAvaiable;

  private void OnDisable()
  {
  }

  public void UnRegisterAdsAvailableCallback(Action<bool> callback)
  {
  }

  public void UnsubscribeOfferReward(Action<bool> callback)
  {
  }

  public void RequestVideo()
  {
  }

  /// <summary>
  /// Returns false and never invokes callback; ShowVideoWithCallback behaves the same way.
  /// </summary>
  public bool ShowVideo(Action<AdsVideoEndError> callback)
  {
    return false;
  }

  public void RegisterVideoCallback(Action<bool> callback)
  {
  }

  public void RegisterAdsAvailableCallback(Action<bool> callback)
  {
  }

  public void InitializeAds()
  {
  }

  public bool IsInterstitialAvaiable()
  {
    return false;
  }

  public bool CanShowInterstitial()
  {
    return false;
  }

  public bool ShowInterstitial()
  {
    return false;
  }

  public bool IsOfferWallAvaiable()
  {
    return Singleton<AdsFyber>.I.IsOfferWallAvaiable();
  }

  public bool ShowOfferWall(Action<int> callback)
  {
    return false;
  }

  public void SubscribeOfferReward(Action<bool> callback)
  {
  }

  public bool CanShowOfferWall()
  {
    return false;
  }

  public bool IsVideoAvaiable()
  {
    return false;
  }

  private void OnEnable()
  {
  }

  public bool ShowVideoWithCallback(Action<AdsVideoEndError> callback)
  {
    return false;
  }

  public void UnRegisterVideoCallback(Action<bool> callback)
  {
  }

  public bool IsAdsReady()
  {
    return false;
  }

  private void Start()
  {}

  public bool CanShowVideo()
  {
    return false;
  }

  public bool ShowOfferWallReward(Action<int> callback)
  {
    return false;
  }

  /// <summary>
  /// UserCancel is the first member, so it is the default value of an uninitialised
  /// AdsVideoEndError, not None.
  /// </summary>
  public enum AdsVideoEndError
  {
    UserCancel,
    None
  }
}
