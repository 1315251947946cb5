/*
 * Wraps the Google Mobile Ads SDK: a top banner, a lazily created middle banner, an interstitial
 * and the shared rewarded-video instance. Init must run before RequestAd, and RequestAd before
 * ShowAd or ShowAdFrominterstitial, because both dereference the ad objects those calls create.
 * ShowRewardedVideo records why a video is shown. The open and reward events track in IsReward
 * whether the reward was earned. The close event then uses the purpose and IsReward to pick a 0.1
 * second coroutine that calls into the game's managers. Each shown interstitial or video is
 * reloaded after it closes, so the next show normally finds a loaded ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class AdMobManager : MonoBehaviour
{    
    /// <summary>
    /// Purpose of a rewarded video, kept in m_RewardVideoType so the close handler and the
    /// not-loaded path know what to grant or unblock.
    /// </summary>
    public enum ADMobRewardVideoType
    { 
        None,
        ChangeThema,
        RewardCoin,
        RewardItem,
        RewardBottom,
    }

    private BannerView bannerViewTop;
    private BannerView bannerViewMiddle;
    private RewardBasedVideoAd rewardVideo;
    private InterstitialAd interstitialAd;

    /// <summary>
    /// Holds the caller's callback between interstitialAd.Show() and the close event, which invokes
    /// it with true.
    /// </summary>
    private Action<bool> m_CallbackInterstitial;

    /// <summary>
    /// Set by ShowRewardedVideo and reset to None once a close or a failed show has been handled.
    /// </summary>
    private ADMobRewardVideoType m_RewardVideoType;
    /// <summary>
    /// Cleared when a video opens and set when the SDK reports the reward, so a video closed early
    /// leaves it false.
    /// </summary>
    private bool IsReward = false;

    /// <summary>
    /// Becomes true after RequestAd has started loading the top banner, interstitial and video.
    /// </summary>
    public bool InitData { get; private set; } = false;

    public void Awake()
    {
        // Registers this component as the global ad entry point other managers call through.
        Global.AdMob = this;
    }

    public void Init()
    {
        // The SDK is initialized before any ad object is created or loaded.
        MobileAds.Initialize("ADMOB_APP_ID");
        // The rewarded video is a single SDK-wide instance, so handlers are attached once here
        // rather than per load.
        rewardVideo = RewardBasedVideoAd.Instance;
        rewardVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    /// <summary>
    /// Every load uses a plain request with no extra targeting options.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                   .Build();
    }

    /// <summary>
    /// The middle banner is not loaded here; ShowAd creates it the first time it is asked for.
    /// </summary>
    public void RequestAd()
    {
        RequestAd(ADMob_advertisingType.banner_top);
        RequestAd(ADMob_advertisingType.interstitial);
        RequestAd(ADMob_advertisingType.video);

        InitData = true;
    }

    public void ShowAd(ADMob_advertisingType type)
    {
        switch (type)
        {
            case ADMob_advertisingType.banner_top:
                // bannerViewTop is null until RequestAd has run, so this case requires that order.
                bannerViewTop.Show();
                break;
            case ADMob_advertisingType.banner_middle:
                // The first request for the middle banner only creates and loads it; later calls
                // show the existing view.
                if (bannerViewMiddle != null)
                {
                    bannerViewMiddle.Show();
                }
                else
                {
                    RequestAd(ADMob_advertisingType.banner_middle);
                }
                break;
            case ADMob_advertisingType.interstitial:
                // Interstitials go through ShowAdFrominterstitial, which needs a completion
                // callback.
                Debug.LogError("call ShowAdFrominterstitial");
                break;
            case ADMob_advertisingType.video:
                // A loaded video pauses background music and sets PassADPause before showing; the
                // close handler restarts the music.
                if (rewardVideo.IsLoaded())
                {
                    Global.SoundAction.PauseBGM();
                    Global.GameMgr.PassADPause = true;
                    rewardVideo.Show();
                }
                else
                {
                    // With no video ready, a new load starts, the user gets an error box, and the
                    // flow the caller started is ended so input is not left blocked.
                    RequestAd(ADMob_advertisingType.video);

                    RewardVideoErrorMsg();

                    switch (m_RewardVideoType)
                    {
                        case ADMobRewardVideoType.ChangeThema:
                            // A theme change still proceeds, with false meaning no reward was
                            // earned.
                            Global.PanMgr.PlayGame(false);
                            break;
                        case ADMobRewardVideoType.RewardCoin:
                        case ADMobRewardVideoType.RewardItem:
                        case ADMobRewardVideoType.RewardBottom:
                            Global.PanMgr.UnlockInputPass();
                            break;
                        default:
                            Global.PanMgr.UnlockInputPass();
                            Debug.LogWarning("[AdMob] ShowAd RewardVideoType... out of range");
                            // None and unknown values return here, so the reset below is skipped;
                            // the field is already None in that case.
                            return;
                    }

                    m_RewardVideoType = ADMobRewardVideoType.None;
                }
                break;
            default:
                Debug.LogWarningFormat("Out of Range... ShowBannerAd type:{0}", type.ToString());
                break;
        }
    }


    /// <summary>
    /// Only the middle banner can be hidden; other types just log a warning.
    /// </summary>
    public void HideAd(ADMob_advertisingType type)
    {
        switch (type)
        {
            case ADMob_advertisingType.banner_middle:
                if (bannerViewMiddle != null)
                {
                    bannerViewMiddle.Hide();
                }
                break;
            default:
                Debug.LogWarning("check ADType");
                break;
        }
    }

    /// <summary>
    /// Maps each ad type to its fixed unit id string. Any other value logs an error and returns
    /// null.
    /// </summary>
    private string GetAdvertisingID(ADMob_advertisingType type)
    {
        switch (type)
        {
            case ADMob_advertisingType.banner_top:
                return "ADMOB_BANNER_TOP_UNIT_ID";
            case ADMob_advertisingType.banner_middle:
                return "ADMOB_BANNER_MIDDLE_UNIT_ID";
            case ADMob_advertisingType.interstitial:
                return "ADMOB_INTERSTITIAL_UNIT_ID";
            case ADMob_advertisingType.video:
                return "ADMOB_REWARDED_VIDEO_UNIT_ID";
            default:
                Debug.LogErrorFormat("out of range... type:{0}", type.ToString());
                return null;
        }
    }

    /// <summary>
    /// Dispatches to the per-format request method with that format's unit id.
    /// </summary>
    private void RequestAd(ADMob_advertisingType type)
    {
        switch (type)
        {
            case ADMob_advertisingType.banner_top:
                RequestBannerTop(GetAdvertisingID(type));
                break;
            case ADMob_advertisingType.banner_middle:
                RequestBannerMiddle(GetAdvertisingID(type));
                break;
            case ADMob_advertisingType.interstitial:
                RequestInterstitial(GetAdvertisingID(type));
                break;
            case ADMob_advertisingType.video:
                RequestVideoLoad(GetAdvertisingID(type));
                break;
            default:
                Debug.LogWarningFormat("Out of Range... type:{0}", type.ToString());
                break;
        }
    }

    /// <summary>
    /// When the interstitial is not ready, the callback gets false immediately and a reload starts.
    /// Otherwise the callback is stored and later receives true from the close handler after a 0.1
    /// second delay.
    /// </summary>
    public void ShowAdFrominterstitial(Action<bool> callback)
    {
        // interstitialAd is null if RequestAd never ran.
        if (interstitialAd.IsLoaded() == false)
        {
            RequestAd(ADMob_advertisingType.interstitial);
            callback.Invoke(false);
            return;
        }
        Global.SoundAction.PauseBGM();
        Global.GameMgr.PassADPause = true;

        m_CallbackInterstitial = callback;
        
        interstitialAd.Show();
    }

    private void RequestInterstitial(string Id)
    {
        // Clean up interstitial ad before creating a new one.

        if (interstitialAd != null)
        {
            // The previous interstitial is destroyed before being replaced, so only one exists at
            // a time.
            interstitialAd.Destroy();
        }

        // Create an interstitial.
        interstitialAd = new InterstitialAd(Id);

        // Load an interstitial ad.
        interstitialAd.LoadAd(CreateAdRequest());

        // Called when the ad is closed.
        interstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;
    }

    /// <summary>
    /// A closed interstitial is destroyed and a new one is requested right away. Then the pending
    /// callback is delivered through a coroutine. Stopping by name first means a second close
    /// restarts the wait instead of running two.
    /// </summary>
    private void HandleOnInterstitialAdClosed(object sender, EventArgs args)
    {
        if(interstitialAd != null)
        {
            interstitialAd.Destroy();
            interstitialAd = null;
        }

        RequestInterstitial(GetAdvertisingID(ADMob_advertisingType.interstitial));

        StopCoroutine("Co_WaitinginterstitialCallback");
        StartCoroutine("Co_WaitinginterstitialCallback");
    }

    /// <summary>
    /// One WaitForSeconds of 0.1 seconds is shared by every delayed callback in this class.
    /// </summary>
    WaitForSeconds coWait = new WaitForSeconds(0.1f);
    private IEnumerator Co_WaitinginterstitialCallback()
    {
        yield return coWait;
        m_CallbackInterstitial?.Invoke(true);
        // Cleared after use, so a close with nothing pending invokes nothing.
        m_CallbackInterstitial = null;
    }

    private void RequestBannerTop(string Id)
    {
        // Clean up banner ad before creating a new one.
        if (bannerViewTop != null)
        {
            bannerViewTop.Destroy();
        }

        // A SmartBanner at the top; any existing top banner was destroyed first.
        bannerViewTop = new BannerView(Id, AdSize.SmartBanner, AdPosition.Top);
        // Load a banner ad.
        bannerViewTop.LoadAd(CreateAdRequest());


        bannerViewTop.OnAdFailedToLoad += HandleOnAdFailedToLoad;
    }

    private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failed top banner load is handed to GameControlMgr.WaitADBannerTop.
        Global.GameControlMgr.WaitADBannerTop();
    }

    private void RequestBannerMiddle(string Id)
    {
        // Clean up banner ad before creating a new one.
        if (bannerViewMiddle != null)
        {
            bannerViewMiddle.Destroy();
        }

        // A medium rectangle placed at the bottom of the screen, replacing any earlier middle
        // banner.
        bannerViewMiddle = new BannerView(Id, AdSize.MediumRectangle, AdPosition.Bottom);
        // Load a banner ad.
        bannerViewMiddle.LoadAd(CreateAdRequest());

        bannerViewMiddle.OnAdFailedToLoad += HandleOnAdFailedToLoadMiddle;
    }

    private void HandleOnAdFailedToLoadMiddle(object sender, AdFailedToLoadEventArgs args)
    {
        // Failure of the middle banner calls the same WaitADBannerTop handler as the top banner.
        Global.GameControlMgr.WaitADBannerTop();
    }

    public void ShowRewardedVideo(ADMobRewardVideoType Type)
    {
        // The purpose must be stored before ShowAd, since both its not-loaded branch and the later
        // close event read it.
        m_RewardVideoType = Type;
        ShowAd(ADMob_advertisingType.video);
    }

    private void RequestVideoLoad(string Id)
    {
        // The shared instance takes the unit id on each load rather than at construction.
        rewardVideo.LoadAd(CreateAdRequest(), Id);
    }

    //load
    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("[AdMob] HandleRewardBasedVideoFailedToLoad");
    }
    //loadFaile
    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogFormat("[AdMob] HandleRewardBasedVideoFailedToLoad event received with message: {0}", args.Message);
    }
    //show
    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        IsReward = false;
    }
    //reward ok
    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        IsReward = true;
    }
    //close
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The purpose and IsReward choose the result. For example, RewardCoin with IsReward true
        // starts the coin coroutine, which calls SetRewardVideoFromCoin after 0.1 seconds. A
        // RewardCoin video closed early only unlocks input. ChangeThema always continues, passing
        // IsReward to PlayGame.
        switch (m_RewardVideoType)
        {
            case ADMobRewardVideoType.ChangeThema:
                StopCoroutine("Co_WaitingPlayGame");
                StartCoroutine("Co_WaitingPlayGame");
                break;
            case ADMobRewardVideoType.RewardCoin:
                if (IsReward)
                {
                    StopCoroutine("Co_WaitingSetRewardVideoFromCoin");
                    StartCoroutine("Co_WaitingSetRewardVideoFromCoin");
                }
                else
                {
                    Global.PanMgr.UnlockInputPass();
                }
                break;
            case ADMobRewardVideoType.RewardItem:
                if(IsReward)
                {
                    StopCoroutine("Co_WaitingSetRewardVideoFromItem");
                    StartCoroutine("Co_WaitingSetRewardVideoFromItem");
                }
                else
                {
                    Global.PanMgr.UnlockInputPass();
                }
                break;
            case ADMobRewardVideoType.RewardBottom:
                if (IsReward)
                {
                    StopCoroutine("Co_WaitingSetRewardVideoFromBottom");
                    StartCoroutine("Co_WaitingSetRewardVideoFromBottom");
                }
                else
                {
                    Global.PanMgr.UnlockInputPass();
                }
                break;
            default:
                Global.PanMgr.UnlockInputPass();
                Debug.LogWarning("HandleRewardBasedVideoClosed.... out of range");
                // For None or an unknown purpose this returns early, so music is not restarted and
                // no new video is requested.
                return;
        }

        m_RewardVideoType = ADMobRewardVideoType.None;

        // Music restarts one frame later, after the close has been processed.
        StartCoroutine("Co_WaitingRestartBGM");

        // A fresh video is loaded so the next ShowAd call can find one ready.
        RequestAd(ADMob_advertisingType.video);
    }

    private IEnumerator Co_WaitingRestartBGM()
    {
        yield return null;
        Global.SoundAction.RestartBGM();
    }

    private IEnumerator Co_WaitingPlayGame()
    {
        yield return coWait;
        // IsReward is read when the delay ends, not when the video closed.
        Global.PanMgr.PlayGame(IsReward);
    }

    private IEnumerator Co_WaitingSetRewardVideoFromCoin()
    {
        yield return coWait;
        Global.userDataMgr.SetRewardVideoFromCoin();
    }

    private IEnumerator Co_WaitingSetRewardVideoFromItem()
    {
        yield return coWait;
        Global.userDataMgr.SetRewardVideoFromItem();
    }

    private IEnumerator Co_WaitingSetRewardVideoFromBottom()
    {
        yield return coWait;
        Global.userDataMgr.SetRewardVideoFromBottom();
    }

    private void RewardVideoErrorMsg()
    {
        // The error text comes from interface text entry 900 and is shown in a single-button box.
        string str = Global.DataMgr.GetInterFaceText(900);

        Global.WindowMgr.CreateMsgBox(str, EMSG_BOX_STYLE.OK, null, null);
    }
}
