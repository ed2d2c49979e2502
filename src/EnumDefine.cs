/// <summary>
/// 游戏状态：Idel 在界面中，Game 正在闯关
/// </summary>
public enum enGameStatus
{
    Idel,
    Game,
}

/// <summary>
/// 广告SDK类型
/// </summary>
public enum enSDKType
{
    ADMOB = 1,
    CSJ = 2,
    Sigmob,
}

/// <summary>
/// 广告类型
/// </summary>
public enum enAdType
{
    Banner = 0,
    Interstitial = 1,
    Rewarded = 2,
    FullScreenAd,
}

/// <summary>
/// 发布渠道
/// </summary>
public enum enChannelId
{
    TapTap,
}

/// <summary>
/// 玩家属性类型
/// </summary>
public enum enShuXingType
{
    RuningSpeed,
    TurningSpeed,
}

/// <summary>
/// 广告回调
/// </summary>
public delegate void AdCallBack();
