using UnityEngine;
using System.Runtime.InteropServices;//用于DllImport

/// <summary>
/// iOS bridge to the CSJ ad SDK: the native side shows a CSJ rewarded video and sends its result
/// back to this object's public methods.
/// </summary>
public class CSJiOSAdController : MonoBehaviour
{
    /// <summary>
    /// 播放穿山甲激励视频
    /// </summary>
    [DllImport("__Internal")]
    public static extern void CSJShowRewardVideoAd();

    private static CSJiOSAdController csjiOSAdControllerInsta;
    /// <summary>
    /// Created on first use on a new GameObject named "CSJiOSAdController"; the native side reaches
    /// it by that name.
    /// </summary>
    public static CSJiOSAdController GetAdController()
    {
        if (csjiOSAdControllerInsta == null)
        {
            GameObject go = new GameObject();
            go.name = "CSJiOSAdController";
            csjiOSAdControllerInsta = go.AddComponent<CSJiOSAdController>();
        }
        return csjiOSAdControllerInsta;
    }

    public AdCallBack doUserReward;//看广告成功回调
    public AdCallBack doNoUserReward;//看广告失败回调
    public AdCallBack doNoRewardVedioAd;//没有可看广告

    public void ShowRewardVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;
        CSJShowRewardVideoAd();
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
