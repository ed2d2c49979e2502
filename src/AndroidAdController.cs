/*
 * Lazily created MonoBehaviour that forwards ad calls by name to Java methods on the current
 * Android activity through Unity's JNI helpers. Rewarded requests store three callbacks, which the
 * public Do* methods run later; each callback is skipped when null.
 */
using UnityEngine;

public class AndroidAdController : MonoBehaviour
{
    private static AndroidAdController csjAdControllerInsta;
    /// <summary>
    /// AddComponent runs Awake at once on the new active GameObject, so mJo is set before the
    /// instance is returned.
    /// </summary>
    public static AndroidAdController GetAdController()
    {
        if (csjAdControllerInsta == null)
        {
            GameObject go = new GameObject();
            go.name = "CSJAdController";
            csjAdControllerInsta = go.AddComponent<AndroidAdController>();
        }
        return csjAdControllerInsta;
    }


    public AdCallBack doUserReward;//看广告成功回调
    public AdCallBack doNoUserReward;//看广告失败回调
    public AdCallBack doNoRewardVedioAd;//没有可看广告
  
    /// <summary>
    /// These fields are static and shared by every instance. They hold the UnityPlayer class and
    /// its currentActivity object, which receives every call.
    /// </summary>
    static AndroidJavaClass mJc = null;
    static AndroidJavaObject mJo = null;
    private void Awake()
    {
        mJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mJo = mJc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void InitAd(enSDKType sdkType, enAdType adType, string appId, string adUnitId, string appKey)
    {
        // The SDK is sent as its enum name and the ad type as a string code from "1" to "4", one
        // higher than the iOS codes in AdmobController. An unlisted type makes no call.
        switch (adType)
        {
            case enAdType.Banner:
                mJo.Call("InitAd", sdkType.ToString(), "1", appId, adUnitId, appKey);
                break;
            case enAdType.Interstitial:
                mJo.Call("InitAd", sdkType.ToString(), "2", appId, adUnitId, appKey);
                break;
            case enAdType.Rewarded:
                mJo.Call("InitAd", sdkType.ToString(), "3", appId, adUnitId, appKey);
                break;
            case enAdType.FullScreenAd:
                mJo.Call("InitAd", sdkType.ToString(), "4", appId, adUnitId, appKey);
                break;
            default:
                break;
        }
    }

    public void ShowRewardVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;
        // Overwrites the earlier callbacks, so only the latest request's handlers run.
        mJo.Call("ShowRewardVideoAd");
    }

   public void ShowInteractionAd()
    {
        mJo.Call("ShowInteractionAd");
    }

    public void ShowFullScreenAd()
    {
        mJo.Call("ShowFullScreenVideoAd");
    }

    public void StopBanner()
    {
        mJo.Call("StopBanner");
    }

    public void DoRewardVerify()
    {
        doUserReward?.Invoke();

    }

    public void DoNotRewardVerify()
    {
        doNoUserReward?.Invoke();
    }

    public void DoNoRewardVideoAd()
    {
        doNoRewardVedioAd?.Invoke();
    }
}
