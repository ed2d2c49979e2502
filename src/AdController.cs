/*
 * Routes ad requests from game code to the platform ad controllers. Initialization, interstitial,
 * full-screen, banner stop and rewarded calls go to AndroidAdController, and the IDFA request goes
 * to AdmobController. It records which ad types each SDK has initialized, so a type is not set up
 * twice for one SDK and only one banner exists across all SDKs. For rewarded ads it stores the
 * caller's three callbacks and gives the native side its own wrappers for the success and no-ad
 * paths. Each wrapper runs the stored callback and then logs an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdController  {

    /// <summary>
    /// Single shared instance, created when the class loads; other classes reach the controller
    /// only through this field.
    /// </summary>
    public static AdController adControllerInsta = new AdController();

    private AdCallBack doUserReward;
    private AdCallBack doNoUserReward;
    private AdCallBack doNoRewardVedioAd;

    /// <summary>
    /// Which ad types have been initialized, keyed by SDK; only InitAd adds to it.
    /// </summary>
    private Dictionary<enSDKType, List<enAdType>> adDatas = new Dictionary<enSDKType, List<enAdType>>();


    /// <summary>
    /// 请求获取IDFA值，IOS14及以上必须调用，IOS14以下不是必要
    /// </summary>
    /// <param name="doIDFA"></param>
    public void RequestIDFA(AdCallBack doIDFA)
    {
        AdmobController.GetAdController().RequestIDFA(doIDFA);
    }

    /// <summary>
    /// 初始化配置广告
    /// 重要：Banner类型只能选择初始化一种，不能同时初始化多种
    /// </summary>
    /// <param name="sdkType">SDK类型，可选值：enSDKType.ADMOB=1，enSDKType.CSJ=2</param>
    /// <param name="adType">广告类型，可选值：enAdType.Banner=0，enAdType.Interstitial=1，enAdType.Rewarded=2，enAdType.FullScreenAd</param>
    /// <param name="appId">appId</param>
    /// <param name="adUnitId">adUnitId</param>
    public void InitAd(enSDKType sdkType, enAdType adType, string appId, string adUnitId, string appKey = "")
    {
        //保证banner广告只能初始化一种，不允许初始化多个
        if (adType == enAdType.Banner)
        {
            // A banner already held by any SDK blocks a new one: after InitAd(ADMOB, Banner), a
            // call to InitAd(CSJ, Banner) logs an error and returns without a native call.
            foreach (var item in adDatas)
            {
                if (item.Value.Contains(enAdType.Banner))
                {
                    Debug.LogError("Banner被重复初始化，只能选择一种Banner");
                    return;
                }
            }
        }

        if (adDatas.ContainsKey(sdkType))
        {
            if (adDatas[sdkType].Contains(adType))
            {
                Debug.LogError("重复初始化，sdkType=" +sdkType.ToString()+",adType=" + adType.ToString());
                return;
            }
            else
            {
                // The pair is recorded before the native init call, so a repeat call is rejected
                // whatever that native call did.
                adDatas[sdkType].Add(adType);
            }
        }
        else
        {
            adDatas.Add(sdkType,new List<enAdType>() { adType});
        }
        AndroidAdController.GetAdController().InitAd(sdkType,adType, appId, adUnitId, appKey);
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInterstitialAd()
    {
        AndroidAdController.GetAdController().ShowInteractionAd();
    }

    /// <summary>
    /// 显示全屏广告
    /// </summary>
    public void ShowFullScreenAd()
    {
        AndroidAdController.GetAdController().ShowFullScreenAd();
    }

    /// <summary>
    /// 显示激励广告
    /// </summary>
    /// <param name="doUserReward"></param>
    /// <param name="doNoUseReward"></param>
    public void ShowRewardBasedVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;
        Umeng.Analytics.Event("QingQiuGuangGao");
        // Success and no-ad results go through this class's wrappers, which add analytics events.
        // The not-finished path is given the caller's callback directly, so no event is logged for
        // it.
        AndroidAdController.GetAdController().ShowRewardVideoAd(DoUserReward, doNoUserReward, DoNoRewardVedioAd);

    }

    public void DoUserReward()
    {
        if (doUserReward != null)
        {
            doUserReward.Invoke();
        }
        Umeng.Analytics.Event("WanChengGuanKan");
    }

    /// <summary>
    /// If CSJ rewarded ads were set up, that SDK is tried before reporting that no ad is
    /// available.
    /// </summary>
    public void DoNoAdmobRewardVedioAd()
    {
        // The fallback reuses the callbacks stored by the most recent ShowRewardBasedVideoAd call.
        if (adDatas.ContainsKey(enSDKType.CSJ) && adDatas[enSDKType.CSJ].Contains(enAdType.Rewarded))
        {
            CSJiOSAdController.GetAdController().ShowRewardVideoAd(DoUserReward, doNoUserReward, DoNoRewardVedioAd);
            return;
        }
        DoNoRewardVedioAd();
    }

    public void DoNoRewardVedioAd()
    {
        if (doNoRewardVedioAd != null)
        {
            doNoRewardVedioAd();
        }
        Umeng.Analytics.Event("WuGuangGao");
    }

    /// <summary>
    /// 为了隐藏Banner广告，SDK只会释放广告资源
    /// </summary>
    public void StopBanner()
    {
        AndroidAdController.GetAdController().StopBanner();
    }

}
