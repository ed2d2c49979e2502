/*
 * Runs each scene through a single GameManager. Awake claims the static instance, destroying any
 * earlier one's GameObject, loads saved data through CommonDefine.InitGameData and derives the
 * reference screen size; Start then does once-per-run setup, guarded by a static flag, before
 * sizing the level list. The level chooser, the finish screen and the ad callbacks reach shared
 * state through GameManager.gameManagerInstace, chiefly gameState, isWin and the maze panel, along
 * with CommonDefine's static fields. gameState decides the canvas render mode, and the finish
 * screen reads the last run's speed gains and can add them a second time after a rewarded ad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 游戏管理
/// 迷宫挑战
/// </summary>
public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Time.time of the last interstitial request or of first setup; ShowChayeAds needs 10 seconds
    /// to have passed since then.
    /// </summary>
    [HideInInspector]
    public float lastShowAdTime = 0f;

    public enGameStatus gameState;
    /// <summary>
    /// Static, so it survives scene reloads while each new GameManager still runs Awake; the block
    /// in Start therefore runs once per app run.
    /// </summary>
    public static bool isGameInit = false;
    public Transform createdObjectHolderTra;
    public Transform skinHolderTra;
    public StartPanel startPanel;
    public MazePanel mazePanel;

    public PromptMessagePrefab promptMessagePrefab;

    public static GameManager gameManagerInstace;
    public CanvasScaler canvasScaler;
    public Canvas canvas;

    public GameCamera gameCamera;
    public Camera minMapCamera;

    [HideInInspector]
    public float screenWidth;
    [HideInInspector]
    public float screenHeight;

    public AudioManager audioManager;

    public bool isVibrateOn = false;

    [HideInInspector]
    public bool isWin = false;

    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (gameManagerInstace == null)
        {
            gameManagerInstace = this;
        }
        else
        {
            // The older manager's whole GameObject is removed at once, and the newest instance
            // wins.
            DestroyImmediate(gameManagerInstace.gameObject);
            gameManagerInstace = this;
        }
        gameState = enGameStatus.Idel;
        // Saved data is loaded in Awake so it is in place before the start panel is shown and
        // before any Start method in the scene runs.
        CommonDefine.InitGameData();
        startPanel.ShowStartPanel();
        UIAdaptation();
    }

    private void Start()
    {
        if (!isGameInit)
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", CommonDefine.channelId.ToString());

            // One InitAd call per ad SDK type and ad format, each with its app id and unit id.
            AdController.adControllerInsta.InitAd(enSDKType.Sigmob, enAdType.Rewarded, "123", "123", "123");

            AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Banner, "YOUR_CSJ_APP_ID", "YOUR_CSJ_BANNER_ID", "");
            AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Interstitial, "YOUR_CSJ_APP_ID", "YOUR_CSJ_INTERSTITIAL_ID", "");
            AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Rewarded, "YOUR_CSJ_APP_ID", "YOUR_CSJ_REWARDED_ID", "");

            // Starting the ad timer here means no interstitial can show in the first 10 seconds.
            lastShowAdTime = Time.time;
            isGameInit = true;
            startPanel.ShowStartPanel();
            // The count is raised before ShowPingLun reads it, so it includes this launch: the
            // first launch sees 1 and gets no prompt, while the tenth sees 10 and, unless a rating
            // was recorded, gets one.
            CommonDefine.SaveGameCount();
            ShowPingLun();
        }
        // Each scene sets up its own level list and canvas. This needs screenWidth, which
        // UIAdaptation sets in Awake, so it cannot move before Awake.
        mazePanel.mazeChoseLevelGroup.InitScrollSize();
        SetCanvasMode();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 根据设备横竖屏比，自动确定参考分辨率
    /// </summary>
    public void UIAdaptation()
    {
        // Compares the aspect ratio with 9:16 by cross-multiplying against 1920 and 1080. Wider
        // screens match height and keep height 1920; the others match width and keep width 1080.
        // For landscape 1920x1080, 3,686,400 > 1,166,400, so width becomes 1920 * 1920 / 1080 =
        // 3413 after integer division. For portrait 1080x2340, 2,073,600 is not greater than
        // 2,527,200, giving width 1080 and height 2340.
        if (Screen.width * (16 * 120) > (9 * 120) * Screen.height)
        {
            canvasScaler.matchWidthOrHeight = 1;
            screenWidth = ((16 * 120) * Screen.width) / Screen.height;
            screenHeight = (16 * 120);
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 0;
            screenWidth = (9 * 120);
            screenHeight = ((9 * 120) * Screen.height) / Screen.width;
        }
    }

    /// <summary>
    /// 销毁一个物体的子物体
    /// </summary>
    public void ClearChildObject(Transform holderTra)
    {
        int childCount = holderTra.childCount;
        if (childCount > 0)
        {
            // Destroy is deferred until the end of the frame, so each child keeps its index.
            for (int i = 0; i < childCount; i++)
            {
                Destroy(holderTra.GetChild(i).gameObject);
            }
        }
    }

    public void SetCanvasMode()
    {
        // Overlay is used only while playing; every other state renders the canvas through a
        // camera.
        if (gameState == enGameStatus.Game)
        {
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }
        else
        {
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void DoGameover()
    {

    }

    public void ShowPingLun()
    {
        if (!CommonDefine.IsHaoPing())
        {
            if (CommonDefine.GetGameCount() % 10 == 0)
            {
                DialogController.ShowPingLun(CommonDefine.AppId, OnPingLunComplete);
            }
        }
    }

    public void OnPingLunComplete(int p)
    {
        // Only result 0 records the rating; any other result lets ShowPingLun ask again on a later
        // tenth launch.
        if (p == 0)
        {
            CommonDefine.SaveHaoPing();
        }
    }


    public void ShowChayeAds()
    {
        // Skipped when ads are off or fewer than 10 seconds have passed; the timer resets only
        // when an ad is requested.
        if (CommonDefine.isShowAd && Time.time - lastShowAdTime >= 10.0f)
        {
            AdController.adControllerInsta.ShowInterstitialAd();
            lastShowAdTime = Time.time;
        }
    }

    /// <summary>
    /// 弹出提示信息
    /// </summary>
    /// <param name="text"></param>
    /// <param name="isError"></param>
    /// <param name="startPos"></param>
    public void ShowMessage(string text, bool isError, Vector3 startPos)
    {
        // Each call instantiates a new message under the GameManager's own transform.
        var prefab = Instantiate<PromptMessagePrefab>(promptMessagePrefab, this.transform);
        prefab.ShowPromptMessage(text, isError, startPos);
    }

    /// <summary>
    /// 看广告未领取奖励的错误提示
    /// </summary>
    public void DoNotFinishAd()
    {
        if (CommonDefine.isChinese)
        {
            gameManagerInstace.ShowMessage("播放未完成，获取奖励失败！", true, Vector3.zero);
        }
        else
        {
            gameManagerInstace.ShowMessage("Play is not completed, failed to get reward！", true, Vector3.zero);
        }
    }

    /// <summary>
    /// 没有广告
    /// </summary>
    public void DoNoAds()
    {
        if (CommonDefine.isChinese)
        {
            gameManagerInstace.ShowMessage("广告没有了！", true, Vector3.zero);
        }
        else
        {
            gameManagerInstace.ShowMessage("Failed to get advertisement！", true, Vector3.zero);
        }
    }
}

/// <summary>  监狱选择界面  </summary>  
public class MazeChoseLevelGtoup : MonoBehaviour
{
    public Text titleText;
    public ScrollRect scrollRect;
    public RectTransform scrollRectTransform;
    public RectTransform contentRectTransform;
    public GridLayoutGroup gridLayoutGroup;

    public MazeChoseLevelButtonPrefab mazeChoseLevelButtonPrefab;

    /// <summary>
    /// Filled on first display and reused afterwards; later displays refresh the buttons rather
    /// than rebuild them.
    /// </summary>
    List<MazeChoseLevelButtonPrefab> listChoseLevelButton = new List<MazeChoseLevelButtonPrefab>();

    public void ShowMazeChoseLeveGroup()
    {
        GameManager.gameManagerInstace.gameState = enGameStatus.Idel;
        GameManager.gameManagerInstace.SetCanvasMode();
        //隐藏游戏界面
        GameManager.gameManagerInstace.mazePanel.mazeGameGroup.gameObject.SetActive(false);

        GameManager.gameManagerInstace.mazePanel.mazeFinishGroup.gameObject.SetActive(false);

        if (CommonDefine.isChinese)
        {
            titleText.text = "选择监狱";

        }
        else
        {
            titleText.text = "Select prison";
        }
        if (listChoseLevelButton.Count == 0)
        {
            //初始化目标选择
            for (int i = 0; i < CommonDefine.totalMazeLevelCount; i++)
            {
                MazeChoseLevelButtonPrefab prefab = Instantiate<MazeChoseLevelButtonPrefab>(mazeChoseLevelButtonPrefab, scrollRect.content);
                // Levels are numbered from 1, so button i holds level i + 1, which is also its
                // name and label.
                prefab.thisLevelIndex = i + 1;
                prefab.gameObject.name = prefab.thisLevelIndex.ToString();
                prefab.levelIndexText.text = prefab.thisLevelIndex.ToString();
                prefab.RefreshChoseLevelButton();


                listChoseLevelButton.Add(prefab);
            }

        }
        else
        {
            foreach (var item in listChoseLevelButton)
            {
                item.RefreshChoseLevelButton();
            }
        }

        // Showing the chooser clears objects created during play and any shown skin.
        GameManager.gameManagerInstace.ClearChildObject(GameManager.gameManagerInstace.createdObjectHolderTra);
        GameManager.gameManagerInstace.ClearChildObject(GameManager.gameManagerInstace.skinHolderTra);

        this.gameObject.SetActive(true);
    }

    public void InitScrollSize()
    {
        //每行显示的数量
        int onceCount = (int)(GameManager.gameManagerInstace.screenWidth - 100) / 180;
        //行数
        int heightCount = 1 + CommonDefine.totalMazeLevelCount / onceCount;
        // With screenWidth 1080, (1080 - 100) / 180 = 5 buttons per row and 1 + 50 / 5 = 11 rows,
        // so content height is 11 * 180 + 60 = 2040. The extra row is added even when the count
        // divides evenly, and a screenWidth below 280 gives 0 per row and a DivideByZeroException.
        float scrollHeight = heightCount * 180 + 60;



        // The scroll area spans the full reference width and the reference height minus 500 units.
        scrollRectTransform.sizeDelta = new Vector2(GameManager.gameManagerInstace.screenWidth, GameManager.gameManagerInstace.screenHeight - 500);
        contentRectTransform.sizeDelta = new Vector2(0, scrollHeight);

        gridLayoutGroup.cellSize = new Vector2(130, 130);
    }

    //返回目标选择界面
    public void OnReturnButtonClick()
    {
        GameManager.gameManagerInstace.startPanel.ShowStartPanel();
    }
}

/// <summary>
/// One row of the product table read by CommonDefine.ReadShangPinConfigData, holding the three
/// values in file order.
/// </summary>
public class ShangPinData
{
    public long jiaGe;
    // investment payback period
    public long touZiHuiShouQi;
    // Supply benefits / week
    public long profitPerWeek;

    public ShangPinData(long jiaGe, long touZiHuiShouQi, long profitPerWeek)
    {
        this.jiaGe = jiaGe;
        this.touZiHuiShouQi = touZiHuiShouQi;
        this.profitPerWeek = profitPerWeek;
    }
}



public class MazeFinishGroup : MonoBehaviour
{
    public Text TitleText;
    public GameObject nextButtonGo;
    public GameObject rewardButtonGo;

    public Text AddMoveShuXingText;
    public Text AddTurnShuXingText;

    public Text nextButtonText;

    public Text showChoseLevelButtonText;

    public Text rewardButtonText;

    public void ShowMazeFinishGroup()
    {
        GameManager.gameManagerInstace.gameState = enGameStatus.Idel;
        GameManager.gameManagerInstace.SetCanvasMode();
        GameManager.gameManagerInstace.mazePanel.mazeChoseLevelGroup.gameObject.SetActive(false);
        GameManager.gameManagerInstace.mazePanel.mazeGameGroup.gameObject.SetActive(false);

        GameManager.gameManagerInstace.ClearChildObject(GameManager.gameManagerInstace.createdObjectHolderTra);

        this.gameObject.SetActive(true);

        // Next is offered only after a win below the last level; a win on level
        // totalMazeLevelCount, or any loss, hides it.
        if (GameManager.gameManagerInstace.isWin)
        {
            if (CommonDefine.currentMazeLevelIndex < CommonDefine.totalMazeLevelCount)
            {
                nextButtonGo.SetActive(true);

            }
            else
            {
                nextButtonGo.SetActive(false);
            }

        }
        else
        {
            nextButtonGo.SetActive(false);
        }

        float totalAddShuXing = GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetRunSpeed + GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetTurnSpeed;
        Debug.Log("totalAddShuXing = " + totalAddShuXing.ToString());
        // The reward button appears only when the run gained some speed, since doubling zero gives
        // nothing.
        if (totalAddShuXing > 0)
        {
            rewardButtonGo.SetActive(true);
        }
        else
        {
            rewardButtonGo.SetActive(false);
        }

        RefreshTextShow();
    }

    void RefreshTextShow()
    {
        if (CommonDefine.isChinese)
        {
            if (GameManager.gameManagerInstace.isWin)
            {
                TitleText.text = "成功了";
            }
            else
            {
                TitleText.text = "失败了";
            }

            // Speed is shown as a base part plus this run's gain, scaled by 520 for running and
            // 360 for turning: with playerRunningSpeed 0.6 and a gain of 10 it shows 302 + 10, the
            // two summing to 312.
            AddMoveShuXingText.text = "移动速度：" + ((CommonDefine.playerRunningSpeed * 520f) - GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetRunSpeed).ToString() + "<color=#66CC00>" + " + " + GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetRunSpeed.ToString() + "</color>";
            AddTurnShuXingText.text = "转身速度：" + ((CommonDefine.playerTurningSpeed * 360f) - GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetTurnSpeed).ToString() + "<color=#66CC00>" + " + " + GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetTurnSpeed.ToString() + "</color>";

            nextButtonText.text = "下一关";
            showChoseLevelButtonText.text = "选择监狱";

            rewardButtonText.text = "双倍属性";

        }
        else
        {
            if (GameManager.gameManagerInstace.isWin)
            {
                TitleText.text = "Succeed";
            }
            else
            {
                TitleText.text = "Fail";
            }

            AddMoveShuXingText.text = "RunningSpeed：" + ((CommonDefine.playerRunningSpeed * 520f) - GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetRunSpeed).ToString() + " + " + GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetRunSpeed.ToString();
            AddTurnShuXingText.text = "TurningSpeed：" + ((CommonDefine.playerTurningSpeed * 360f) - GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetTurnSpeed).ToString() + " + " + GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetTurnSpeed.ToString();

            nextButtonText.text = "Next Prison";
            showChoseLevelButtonText.text = "Chose Prison";
            rewardButtonText.text = "Double Attribute";

        }

    }

    public void OnNextButtonClick()
    {
        // The next button is shown only while the index is below totalMazeLevelCount, so the
        // advanced index stays within the level range.
        CommonDefine.currentMazeLevelIndex++;
        GameManager.gameManagerInstace.mazePanel.mazeGameGroup.ShowMazeGameGroup();
    }

    public void OnShowChoseLevelButtonClick()
    {
        GameManager.gameManagerInstace.mazePanel.mazeChoseLevelGroup.ShowMazeChoseLeveGroup();
    }

    //获得加倍属性值
    public void OnGetDoubleShuXingButtonClick()
    {
        // DoGetDoubleShuXing grants the reward, and the two GameManager methods show the
        // unfinished-ad and no-ad messages.
        AdController.adControllerInsta.ShowRewardBasedVideoAd(DoGetDoubleShuXing, GameManager.gameManagerInstace.DoNotFinishAd, GameManager.gameManagerInstace.DoNoAds);
    }

    void DoGetDoubleShuXing()
    {
        // The gains are added once more, then doubled so the text shows the doubled gain. Hiding
        // the button stops the reward from being claimed twice.
        GameManager.gameManagerInstace.startPanel.runningspeedShuXing.AddShuXing(GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetRunSpeed);
        // With a gain of 10, another 10 is added to the attribute and the field becomes 20, so
        // RefreshTextShow subtracts and shows a gain of 20.
        GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetRunSpeed *= 2;

        GameManager.gameManagerInstace.startPanel.turningSpeedShuXing.AddShuXing(GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetTurnSpeed);
        GameManager.gameManagerInstace.mazePanel.mazeGameGroup.currentGetTurnSpeed *= 2;

        rewardButtonGo.SetActive(false);
        RefreshTextShow();
    }


}
