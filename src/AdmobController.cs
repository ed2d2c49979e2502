/*
 * Lazily created MonoBehaviour that connects iOS ad handling to native functions imported from
 * __Internal. Each request stores its callbacks in public fields and then calls the native
 * function. The public Do* methods later run whichever callback is stored and skip it when it is
 * null. A new request overwrites the earlier callbacks, so only the latest request's handlers run.
 */
using UnityEngine;
using System.Runtime.InteropServices;//用于DllImport



public class AdmobController : MonoBehaviour
{
    #region 原生广告供外部调用的Native接口

    /// <summary>
    /// 请求获取IDFA值，IOS14及以上必须调用，IOS14以下不是必要
    /// </summary>
    [DllImport("__Internal")]
    public static extern void requestIDFA();

    /// <summary>
    ///  初始化广告
    /// </summary>
    /// <param name="adType">广告类型 可选值: Banner(0), Interstitial(1), Rewarded(2)</param>
    /// <param name="appId">AdmobAppId</param>
    /// <param name="adId">adUnitId</param>
    [DllImport("__Internal")]
    public static extern void AdmobInitAd(int adType, string appId, string adId);

    /// <summary>
    /// 播放插屏
    /// </summary>
    [DllImport("__Internal")]
    public static extern void AdmobShowInterstitialAd();

    /// <summary>
    /// 播放激励
    /// </summary>
    [DllImport("__Internal")]
    public static extern void AdmobShowRewarded();

    #endregion

    private static AdmobController AdmobControllerInsta;
    /// <summary>
    /// On first use this creates a GameObject named AdmobController with this component and then
    /// returns the same component. Unity's null check also treats a destroyed component as null, so
    /// a new one is created in that case.
    /// </summary>
    public static AdmobController GetAdController()
    {
        if (AdmobControllerInsta == null)
        {
            GameObject go = new GameObject();
            go.name = "AdmobController";
            AdmobControllerInsta = go.AddComponent<AdmobController>();
        }
        return AdmobControllerInsta;
    }

    public AdCallBack doIDFA;    //请求IDFA回调
    public AdCallBack doUserReward;//看广告成功回调
    public AdCallBack doNoUserReward;//看广告失败回调
    public AdCallBack doNoRewardVedioAd;//没有可看广告

    public void RequestIDFA(AdCallBack doIDFA)
    {
        this.doIDFA = doIDFA;
        AdmobController.requestIDFA();
    }

    /// <summary>
    /// 初始化广告
    /// </summary>
    /// <param name="adType">Banner(0), Interstitial(1), Rewarded(2)</param>
    /// <param name="appId">appId</param>
    /// <param name="adUnitId">adUnitId</param>
    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        // Maps the enum to the native integer codes 0, 1 and 2. Any other type, such as
        // FullScreenAd, is ignored without a native call.
        switch (adType)
        {
            case enAdType.Banner:
                AdmobInitAd(0, appId, adUnitId);
                break;
            case enAdType.Interstitial:
                AdmobInitAd(1, appId, adUnitId);
                break;
            case enAdType.Rewarded:
                AdmobInitAd(2, appId, adUnitId);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 播放激励视频广告
    /// </summary>
    /// <param name="doUserReward"></param>
    /// <param name="doNoUserReward"></param>
    /// <param name="doNoRewardVedioAd"></param>
    public void ShowRewardVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        // The callbacks must be stored before the native show call so they are in place when a Do*
        // method runs.
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;
        AdmobShowRewarded();
    }

    public void ShowInteractionAd()
    {
        AdmobShowInterstitialAd();
    }
    public void ShowFullScreenAd()
    {

    }

    public void StopBanner()
    {

    }

    /// <summary>
    /// IDFA请求回调
    /// </summary>
    public void DoRequestIDFA()
    {
        // Runs the callback saved by RequestIDFA, or does nothing if none was given.
        doIDFA?.Invoke();
    }

    /// <summary>
    /// 广告播放完成回调
    /// </summary>
    public void DoRewardVerify()
    {
        doUserReward?.Invoke();
    }

    /// <summary>
    /// 广告未播放完成回调
    /// </summary>
    public void DoNotRewardVerify()
    {
        doNoUserReward?.Invoke();
    }

    /// <summary>
    /// 没有可播放的视频广告
    /// </summary>
    public void DoNoRewardVideoAd()
    {
        doNoRewardVedioAd?.Invoke();
    }
}
