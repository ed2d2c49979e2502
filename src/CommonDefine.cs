/*
 * Holds game-wide static settings and helpers. InitGameData loads saved flags, the skin, the
 * speeds and finished-level progress from PlayerPrefs into static fields that other code reads and
 * changes, and the matching Save methods write them back, each followed by PlayerPrefs.Save.
 * Several saved flags count by whether a key exists, not by its value. The class also parses a
 * comma-separated product table from Resources, draws weighted random numbers, turns strings into
 * digit strings with a reversible XOR, hashes text with MD5, shortens large numbers for display
 * and loads level and player prefabs by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.ComponentModel;//DescriptionAttribute
using System.Security.Cryptography;
using System.Text;

public class CommonDefine
{
    public const enChannelId channelId = enChannelId.TapTap;
    public const string AppId = "YOUR_APP_ID";

    public static string admobBannerID;
    public static string admobinterID;
    public static string admobRewardID;

    /// <summary>
    /// Set by InitCurrentLauguage to true for any of the three Chinese system language values; the
    /// UI code in GameManager.cs picks Chinese or English text from it.
    /// </summary>
    public static bool isChinese;
    public static bool isShowAd = true;

    public const string splitChar = ",";
    public const string AudioKey = "AudioKey";
    public const string MusicKey = "MusicKey";
    public const string VibrateKey = "VibrateKey";
    public const string isShowAdKey = "isShowAdKey";
    public const string BestScoreKey = "BestScoreKey";
    const string HaoPingKey = "HaoPingKey";
    const string GameCountKey = "GameCountKey";

    const string FinishedMazeLevelIndexKey = "FinishedMazeLevelIndexKey5";
    public static int totalMazeLevelCount = 50;
    public static int finishedMazeLevelIndex;


    const string BuyShangPinIndexKey = "BuyShangPinIndexKey1";
    const string BuySkinIndexKey = "BuySkinIndexKey";
    const string CurrentSkinIndexKey = "CurrentSkinIndexKey1";
    public static int currentSkinIndex;

    /// <summary>
    /// Read by GetShangPinConfigData; ReadShangPinConfigData builds and returns a new dictionary
    /// rather than filling this one, so a caller has to assign it.
    /// </summary>
    public static Dictionary<int, ShangPinData> shangPinConfigData = new Dictionary<int, ShangPinData>();

    const string PlayerRunningSpeedKey = "PlayerRunningSpeedKey";
    /// <summary>
    /// Cached running speed, 0.5 when nothing is saved; SavePlayerRunningSpeed writes whatever this
    /// field holds, so change the field before saving. The turning speed works the same way.
    /// </summary>
    public static float playerRunningSpeed;

    const string PlayerTurningSpeedKey = "PlayerTurningSpeedKey";
    public static float playerTurningSpeed;

    /// <summary>
    /// Level being played, in the 1-based numbering of the level chooser; it lives only in memory,
    /// and SaveFinishedMazeIndex copies it into the saved progress.
    /// </summary>
    public static int currentMazeLevelIndex;

    public static void InitGameID()
    {
   
        admobBannerID = "YOUR_ADMOB_BANNER_ID";
        admobinterID = "YOUR_ADMOB_INTERSTITIAL_ID";
        admobRewardID = "YOUR_ADMOB_REWARDED_ID";

            InitCurrentLauguage();
    }

    public static void InitCurrentLauguage()
    {

        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            isChinese = true;
        }
        else
        {
            isChinese = false;
        }
    }

    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    public static void InitGameData()
    {
        // Ads stay on until isShowAdKey exists with any value; nothing in this file writes that
        // key.
        isShowAd = !PlayerPrefs.HasKey(isShowAdKey);
        InitGameID();

        currentSkinIndex = GetCurrentSkinIndex();

        playerRunningSpeed = GetPlayerRunningSpeed();
        playerTurningSpeed = GetPlayerTurningSpeed();

        finishedMazeLevelIndex = GetFinishedMazeLevelIndex();

    }

    #region 配置表加载和访问

    /// <summary>
    ///  加载商品表
    /// </summary>
    public static Dictionary<int, ShangPinData> ReadShangPinConfigData()
    {
        Dictionary<int, ShangPinData> data = new Dictionary<int, ShangPinData>();

        var configFile = Resources.Load("ShangPinConfigData") as TextAsset;
        // Lines split on "\r\n" or "\n"; empty lines, such as after a trailing line break, are skipped.
        string[] lines = configFile.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var line in lines)
        {
            // Each row needs at least four comma-separated numbers: id, jiaGe, touZiHuiShouQi and
            // profitPerWeek. Extra fields are ignored, fewer throw IndexOutOfRangeException,
            // non-numeric text throws FormatException, and a repeated id makes Add throw
            // ArgumentException.
            string[] words = line.Split(new string[] { CommonDefine.splitChar }, StringSplitOptions.None);
            int id = int.Parse(words[0]);

            long jiaGe = long.Parse(words[1]);
            //投资回收期
            long touZiHuiShouQi = long.Parse(words[2]);
            //供应效益/周
            long profitPerWeek = long.Parse(words[3]);

            ShangPinData item = new ShangPinData(jiaGe, touZiHuiShouQi, profitPerWeek);
            data.Add(id, item);
        }

        return data;
    }

    /// <summary>
    /// 通过索引获得产品配置数据 
    /// </summary>
    /// <param name="shangPinIndex"></param>
    /// <returns></returns>
    public static ShangPinData GetShangPinConfigData(int shangPinIndex)
    {
        foreach (var item in shangPinConfigData)
        {
            // Returns the first entry, in the dictionary's enumeration order, whose key is at
            // least the index, so keys act as upper bounds of ranges: with keys 10 then 20, index
            // 15 gets the entry under 20, and index 25 falls through to null.
            if (shangPinIndex <= item.Key)
            {
                return item.Value;
            }

        }
        return null;
    }

    #endregion

    #region 本地数据的存取
    public static bool IsOpenAudio()
    {
        // An absent key means never saved, which counts as on; after SaveAudio(false) the stored 0
        // turns it off. IsOpenMusic and IsOpenVibrate follow the same rule.
        return !PlayerPrefs.HasKey(AudioKey) || PlayerPrefs.GetInt(AudioKey) == 1;
    }

    public static void SaveAudio(bool isOpen)
    {
        PlayerPrefs.SetInt(AudioKey, isOpen ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool IsOpenMusic()
    {
        return !PlayerPrefs.HasKey(MusicKey) || PlayerPrefs.GetInt(MusicKey) == 1;
    }
    public static void SaveMusic(bool isOpen)
    {
        PlayerPrefs.SetInt(MusicKey, isOpen ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool IsOpenVibrate()
    {
        return !PlayerPrefs.HasKey(VibrateKey) || PlayerPrefs.GetInt(VibrateKey) == 1;
    }
    public static void SaveVibrate(bool isOpen)
    {
        PlayerPrefs.SetInt(VibrateKey, isOpen ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>  
    /// 获得最佳积分  
    /// </summary>  
    public static int GetBestSocre()
    {
        if (PlayerPrefs.HasKey(BestScoreKey))
        {
            return PlayerPrefs.GetInt(BestScoreKey);
        }
        return 0;
    }

    /// <summary>  
    /// 保存最佳积分  
    /// </summary>  
    public static void SaveBestScore(int score)
    {
        // Only a strictly higher score is written: with a best of 120, saving 120 or 90 does
        // nothing, while 121 replaces it.
        if (score <= GetBestSocre())
        {
            return;
        }

        PlayerPrefs.SetInt(BestScoreKey, score);
        PlayerPrefs.Save();
    }

    /// <summary>  
    /// 获得已完成的最大迷宫序号
    /// </summary>  
    public static int GetFinishedMazeLevelIndex()
    {
        if (PlayerPrefs.HasKey(FinishedMazeLevelIndexKey))
        {
            return PlayerPrefs.GetInt(FinishedMazeLevelIndexKey);
        }
        return 0;
    }

    /// <summary>  
    /// 保存已完成迷宫最大序号  
    /// </summary>  
    public static void SaveFinishedMazeIndex()
    {
        if (currentMazeLevelIndex > finishedMazeLevelIndex)
        {
            finishedMazeLevelIndex = currentMazeLevelIndex;
            PlayerPrefs.SetInt(FinishedMazeLevelIndexKey, finishedMazeLevelIndex);
            PlayerPrefs.Save();
        }
    }

    /// <summary>  
    /// 皮肤是否需要被购买  
    /// </summary>  
    public static bool SkinNeedBuy(int index)
    {
        //默认皮肤不需要购买
        if (index == 0)
        {
            return false;
        }
        // A skin counts as bought when its key, BuySkinIndexKey followed by the index, exists at
        // all; the stored value is never read.
        return !PlayerPrefs.HasKey(BuySkinIndexKey + index.ToString());
    }

    /// <summary>  
    /// 设置皮肤已经被购买  
    /// </summary>  
    public static void SetBuySkinIndex(int index)
    {
        PlayerPrefs.SetInt(BuySkinIndexKey + index.ToString(), 0);
        PlayerPrefs.Save();
    }

    /// <summary>  
    /// 获得当前皮肤的序号  
    /// </summary>  
    public static int GetCurrentSkinIndex()
    {
        if (PlayerPrefs.HasKey(CurrentSkinIndexKey))
        {
            return PlayerPrefs.GetInt(CurrentSkinIndexKey);
        }
        return 0;
    }

    /// <summary> 
    /// 保存当前皮肤的序号，玩家当前使用的皮肤 
    /// </summary>  
    public static void SaveCurrentSkinIndex(int index)
    {
        // Compares against the cached currentSkinIndex, so before InitGameData has loaded it,
        // saving index 0 is skipped because the field already defaults to 0.
        if (index == currentSkinIndex)
        {
            return;
        }
        currentSkinIndex = index;
        PlayerPrefs.SetInt(CurrentSkinIndexKey, index);
        PlayerPrefs.Save();
    }

    /// <summary>  
    /// 商品是否需要被购买  
    /// </summary>  
    public static bool ShangPinNeedBuy(int index)
    {
        //默认商品不需要购买
        if (index == 0)
        {
            return false;
        }

        return !PlayerPrefs.HasKey(BuyShangPinIndexKey + index.ToString());

    }

    /// <summary>  
    /// 设置商品已经被购买  
    /// </summary>  
    public static void SetBuyShangPinIndex(int index)
    {
        PlayerPrefs.SetInt(BuyShangPinIndexKey + index.ToString(), 0);
        PlayerPrefs.Save();
    }



    public static void SetShangPinIndexNeedBuy(int index)
    {
        // Deleting the marker key makes ShangPinNeedBuy report the item as unbought again; for
        // index 0 this has no effect, because that case returns false first.
        PlayerPrefs.DeleteKey(BuyShangPinIndexKey + index.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>  
    /// 获得玩家移动速度 
    /// </summary>  
    public static float GetPlayerRunningSpeed()
    {
        if (PlayerPrefs.HasKey(PlayerRunningSpeedKey))
        {
            return PlayerPrefs.GetFloat(PlayerRunningSpeedKey);
        }
        return 0.5f;
    }

    /// <summary> 
    /// 保存玩家移动速度
    /// </summary>  
    public static void SavePlayerRunningSpeed()
    {
        PlayerPrefs.SetFloat(PlayerRunningSpeedKey, playerRunningSpeed);
        PlayerPrefs.Save();
    }

    /// <summary>  
    /// 获得玩家转身速度 
    /// </summary>  
    public static float GetPlayerTurningSpeed()
    {
        if (PlayerPrefs.HasKey(PlayerTurningSpeedKey))
        {
            return PlayerPrefs.GetFloat(PlayerTurningSpeedKey);
        }
        return 0.5f;
    }

    /// <summary> 
    /// 保存玩家转身速度
    /// </summary>  
    public static void SavePlayerTurningSpeed()
    {
        PlayerPrefs.SetFloat(PlayerTurningSpeedKey, playerTurningSpeed);
        PlayerPrefs.Save();
    }

    /// <summary>  
    /// 游戏次数 
    /// </summary>  
    public static int GetGameCount()
    {
        if (PlayerPrefs.HasKey(GameCountKey))
        {
            return PlayerPrefs.GetInt(GameCountKey);
        }
        return 0;
    }
    public static void SaveGameCount()
    {
        PlayerPrefs.SetInt(GameCountKey, GetGameCount() + 1);
        PlayerPrefs.Save();
    }

    public static void SaveHaoPing()
    {
        PlayerPrefs.SetInt(HaoPingKey, 0);
        PlayerPrefs.Save();
    }

    public static bool IsHaoPing()
    {
        return (PlayerPrefs.HasKey(HaoPingKey));
    }
    #endregion

    #region 关卡UI色块
    /// <summary>  根据序号返回某个迷宫关卡按钮颜色，方便区分 </summary>  
    /// <param name="colorIndex">迷宫左右关卡的随机序号 </param>  

    public static Color GetColorIndex(int colorIndex)
    {
        // Indexes 0, 1 and 2 give a green, red and yellow tint at alpha 90/255; any other index
        // returns opaque white.
        Color color = Color.white;
        if (colorIndex == 0)
        {
            color = new Color(92.0f / 255, 1, 120.0f / 255, 90.0f / 255);
        }
        else if (colorIndex == 1)
        {
            color = new Color(1, 92.0f / 255, 92.0f / 255, 90.0f / 255);
        }
        else if (colorIndex == 2)
        {
            color = new Color(1, 238.0f / 255, 103.0f / 255, 90.0f / 255);
        }

        return color;
    }

    #endregion

    #region 枚举定义的描述

    /// <summary>
    /// 获取枚举描述标注
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string GetEnumDescription(Enum enumValue)
    {
        //获取枚举常数名称。
        string EnumName = enumValue.ToString();
        //获取枚举字段。
        System.Reflection.FieldInfo EnumInfo = enumValue.GetType().GetField(EnumName);
        // A value with no named member, such as a combination of flags, makes GetField return null
        // and this line throw a NullReferenceException.
        object[] EnumAttributes = EnumInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
        if (EnumAttributes == null || EnumAttributes.Length == 0)
        {
            return EnumName;
        }
        DescriptionAttribute EnumDescript = EnumAttributes[0] as DescriptionAttribute;
        return EnumDescript.Description;
    }
    #endregion

    #region 坐标转换
    /// <summary>
    /// 全局坐标（屏幕坐标）转化为本地UI坐标
    /// </summary>
    /// <param name="canvas">Canvas</param>
    /// <param name="screenPosition">屏幕坐标</param>
    /// <returns></returns>
    public static Vector3 GetCanvasPosition(Canvas canvas, Vector3 screenPosition)
    {
        Vector2 localPosition = Vector2.one;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, screenPosition, null, out localPosition);
        return localPosition;
    }
    #endregion

    #region 随机生成
    //返回随机数
    public static int RandomInt(int min, int max)
    {
        System.Random rd_n1 = new System.Random(System.Guid.NewGuid().GetHashCode());
        // Next excludes its upper bound, hence max + 1: RandomInt(1, 6) returns 1 to 6 inclusive.
        return rd_n1.Next(min, max + 1);
    }

    /// <summary>
    /// 根据随机机率，判断是否命中了
    /// </summary>
    public static bool RandomHit(float rate)
    {
        int MaxRate = 1000000;
        // Draws 1 to 1,000,000 and hits when the draw is at most rate times a million: rate 0.25
        // hits on draws up to 250,000, a 25% chance. A rate of 0 or less never hits, and 1 or more
        // always does.
        if (RandomInt(1, MaxRate) <= rate * MaxRate)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 根据随机机率，判断是否命中了,多个物品，那种机率高
    /// </summary>
    public static int RandomHit(double[] rates)
    {
        int MaxRate = 1000000;
        int randTemp = RandomInt(1, MaxRate);

        int totalRate = 0;
        for (int i = 0; i < rates.Length; i++)
        {
            // Compares the draw with cumulative bounds: for rates {0.2, 0.5, 0.3}, draw 600,000
            // misses 200,000, then hits 500,000 + 200,000 = 700,000 and returns 1.
            if (randTemp <= rates[i] * MaxRate + totalRate)
            {
                return i;
            }
            totalRate = (int)(totalRate + rates[i] * MaxRate);
        }
        // Reached for an empty array, or when the rates sum below 1 and the draw lands past the
        // last bound; both give index 0.
        return 0;
    }

    //随机权值= x^weight
    /// <summary>  随机从某个范围整数内抽取一个数  
    /// 例子：RandomWeightHit(1,6,0)，从1到6 六个数里随机以相同的机率抽取一个数
    /// 例子：RandomWeightHit(1,6,1)，机率为重 x 分之一
    /// 例子：RandomWeightHit(1,6,3)，机率为 x^3 分之一
    /// </summary>  
    /// <param name="min">从几开始</param>  
    /// <param name="max">到几结束</param>  
    /// <param name="weight">机率</param>  
    public static int RandomWeightHit(int min, int max, float weight = 1)
    {
        long totalTimes = 0;
        for (int i = min; i <= max; i++)
        {
            totalTimes = totalTimes + (long)System.Math.Pow(i, weight);
        }

        double[] rateArray = new double[max - min + 1];
        for (int i = min; i <= max; i++)
        {
            // Weights are stored reversed: slot max - i holds the weight of i, and drawn slot j
            // returns min + j, so value min + j gets the weight of max - j. With min 1, max 3 and
            // weight 1 the total is 6, and values 1, 2 and 3 come up with chances 3/6, 2/6 and
            // 1/6. Weight 0 makes all values equally likely.
            rateArray[max - i] = System.Math.Pow(i, weight) / totalTimes;
        }

        return CommonDefine.RandomHit(rateArray) + min;
    }

    #endregion

    //方法――将传进来的字符串用指定字符串异或一次
    private static string XOR(string strSource, string key)
    {
        // The key is read as UTF-16 bytes and the text with Encoding.Default, and the key bytes
        // repeat cyclically over the text bytes.
        byte[] keyBytes = Encoding.Unicode.GetBytes(key);
        //按照同意编码读取这个字符串
        byte[] strBytes = Encoding.Default.GetBytes(strSource);
        //进行异或操作(按位异或：只有两个相应的二进位相反时，结果位才为1，否则为0)
        for (int i = 0; i < strBytes.Length; i++)
        {
            // XOR with the same key byte restores the original byte, which is why DeCrypt calls
            // this same method to undo EnCrypt.
            strBytes[i] = (byte)(strBytes[i] ^ keyBytes[i % keyBytes.Length]);
        }

        //将异或完的数据按照默认编码形式转化为字符串
        return Encoding.Default.GetString(strBytes);
    }

    public static string EnCrypt(string strSource, string key)
    {
        //第一次异或
        string xorStr = XOR(strSource, key);

        //先将异或完的字符串按照默认方式编码
        byte[] bytes = Encoding.Default.GetBytes(xorStr);

        //将字节数组转化成字符串，这个时候是乱的，我们要将它连续起来，变为连续的数字。
        string strDest = string.Empty;
        foreach (byte b in bytes)
        {
            // Each byte becomes exactly three zero-padded decimal digits: byte 7 gives 007 and
            // byte 200 gives 200, so the output is three times as long as the byte count.
            strDest += string.Format("{0:D3}", b);
        }
        //返回加密完的字符串（纯数字）
        return strDest;
    }

    //解密字符串
    public static string DeCrypt(string strDest, string key)
    {
        //1.将strSorce安装3位切割成字符串数组
        //创建字节数组。用于存储解密后的正常字符串对应的字节值。
        if (strDest.Length % 3 != 0)
        {
            // A length not divisible by three cannot be a run of three-digit groups, so empty text
            // is returned instead; Convert.ToByte below throws OverflowException for a group above
            // 255.
            return string.Empty;
        }
        else
        {
            int lengh = strDest.Length / 3;
            byte[] bytes = new byte[lengh];
            for (int i = 0; i < lengh; i++)
            {
                bytes[i] = Convert.ToByte(strDest.Substring(i * 3, 3));
            }

            //2.将这些字节数组转化为对应的字符串
            string tempStr = Encoding.Default.GetString(bytes);
            return XOR(tempStr, key);
        }

    }

    //MD5算法加密
    public static string MD5Code(string text)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] buffer = Encoding.UTF8.GetBytes(text);
        byte[] data = md5.ComputeHash(buffer);
        var sNewString = BitConverter.ToString(data);
        sNewString = sNewString.Replace("-", "");
        return sNewString;
    }

    /// <summary>
    /// 返回一个数字的通用显示形式。 
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static string NumberToString(long number)
    {
        string str = number.ToString();
        if (number >= 100000000)
        {
            int zhenshu = (int)(number / 100000000);
            // The decimal digit is truncated, not rounded: 123,456,789 gives whole part 1 and
            // digit 23,456,789 / 10,000,000 = 2, shown as 1.2Y. From 10,000,000,000 on the decimal
            // is dropped, so 25,000,000,000 shows 250Y.
            int xiaoshu = (int)(number % 100000000 / 10000000);

            if (number >= 10000000000)
            {
                str = zhenshu.ToString() + "Y";
            }
            else
            {
                str = zhenshu.ToString() + "." + xiaoshu.ToString() + "Y";
            }
        }
        else if (number >= 10000)
        {
            int zhenshu = (int)(number / 10000);
            // Same scheme in units of 10,000: 12,345 shows 1.2W, while from 1,000,000 on only the
            // whole part is kept, so 1,234,567 shows 123W. Values below 10,000, including
            // negatives, keep their plain digits.
            int xiaoshu = (int)(number % 10000 / 1000);

            if (number >= 1000000)
            {
                str = zhenshu.ToString() + "W";
            }
            else
            {
                str = zhenshu.ToString() + "." + xiaoshu.ToString() + "W";
            }
        }

        return str;
    }



    /// <summary> 
    /// 根据序号加载对应的迷宫关卡 
    /// </summary>  
    public static MazeLevelPrefab LoadMazeIndex(int index)
    {
        // Loads the prefab named by the bare index under MazeLevelPrefabs, for example
        // MazeLevelPrefabs/3; Resources.Load returns null when no such asset exists. Player
        // prefabs load the same way.
        MazeLevelPrefab prefab = Resources.Load<MazeLevelPrefab>("MazeLevelPrefabs/" + index.ToString());
        return prefab;
    }

    /// <summary> 
    /// 根据序号加载对应的玩家 
    /// </summary>  
    public static PlayerControl LoadPlayerPrefabIndex(int index)
    {
        PlayerControl prefab = Resources.Load<PlayerControl>("PlayerPrefabs/" + index.ToString());
        return prefab;
    }
}
