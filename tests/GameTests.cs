/*
 * Runs the game end to end through xUnit, one user journey per test. Every test first calls
 * NewUser to wipe saved data and the recorded Android calls, analytics events and dialog requests,
 * then calls Launch to load the scene and run one frame. Buttons are found by GameObject name and
 * clicked through their onClick handlers, and Wait advances whole frames to let time pass.
 * Assertions read the scene objects, the static CommonDefine values and the recorded calls, so the
 * order of the steps inside a test matters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job driven as the example drives it: the scene loaded, frames run, buttons clicked through
/// their wired handlers.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Each access builds a new Java-side object, so the tests rely on calls and rewardVideoReply
    /// keeping their values across these fresh objects.
    /// </summary>
    static AndroidJavaObject Activity => new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    static GameManager Game => GameManager.gameManagerInstace;
    static MazeGameGroup GameGroup => Game.mazePanel.mazeGameGroup;

    /// <summary>
    /// A fresh install: no saved data, no records in the stand-ins.
    /// </summary>
    static void NewUser()
    {
        PlayerPrefs.DeleteAll();
        Activity.calls.Clear();
        // This reply is the default so that an unlock or reward click in a test that never sets
        // one fails with the no-advertisement path.
        Activity.rewardVideoReply = "DoNoRewardVideoAd";
        Umeng.Analytics.events.Clear();
        DialogController.requests.Clear();
        // A result of 1 counts as closing the review dialog without rating, as the review test's
        // comment shows, so a new user keeps getting the prompt.
        DialogController.result = 1;
    }

    /// <summary>
    /// Starts the program again: the scene loaded and its first frame run.
    /// </summary>
    static void Launch(int width = 1080, int height = 1920)
    {
        // Clearing isGameInit and replacing the ad controller makes each call act like a fresh
        // process, so the one-time SDK setup runs again and InitAd is recorded four more times.
        GameManager.isGameInit = false;
        AdController.adControllerInsta = new AdController();
        // The culture is fixed because the expected texts such as "Select prison" and "Succeed"
        // are the English ones.
        CultureInfo.CurrentUICulture = new CultureInfo("en");
        Screen.SetResolution(width, height, false);
        MazeScene.Load();
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// FirstOrDefault returns null for a missing button, which the tests use to check that a button
    /// is hidden or not built.
    /// </summary>
    static Button Button(string name) => Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);

    static void Click(string name) => Button(name).onClick.Invoke();

    /// <summary>
    /// First throws when no Text has the name, so a missing label fails the test rather than
    /// comparing against null.
    /// </summary>
    static string Text(string name) => Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name).text;

    /// <summary>
    /// The newest prompt message.
    /// </summary>
    static Text Message() => Object.FindObjectsOfType<Text>().Last(t => t.gameObject.name == "Message(Clone)");

    /// <summary>
    /// The frame count is Math.Round(seconds / deltaTime), so with a deltaTime of 0.02, Wait(0.5f)
    /// runs 25 frames; the bound is recomputed on every pass.
    /// </summary>
    static void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>
    /// The press lands at (500, 500) and the drag moves by (x, y), so only the offset gives the
    /// stick direction: (0, 200) points up and (200, 0) points right.
    /// </summary>
    static void HoldStick(float x, float y)
    {
        Input.mousePosition = new Vector3(500, 500, 0);
        GameGroup.OnPointerDown(new PointerEventData());
        Input.mousePosition = new Vector3(500 + x, 500 + y, 0);
        GameGroup.OnDrag(new PointerEventData());
    }

    static Transform Preview => Game.skinHolderTra.GetChild(0);

    /// <summary>
    /// Each recorded call's arguments are joined with spaces into one string, so a test compares
    /// the method, SDK and ids in one value.
    /// </summary>
    static List<string> Calls(string method) => Activity.calls.Where(c => c.method == method).Select(c => string.Join(" ", c.args)).ToList();

    [Fact]
    public void LaunchShowsTheStartScreenAndSetsUpTheSdks()
    {
        NewUser();
        Launch();

        Assert.True(Game.startPanel.gameObject.activeInHierarchy);
        Assert.False(Game.mazePanel.gameObject.activeSelf);
        // Speed values are stored as fractions of a maximum: 0.5 × 520 = 260 for moving and 0.5 ×
        // 360 = 180 for turning.
        Assert.Equal("Skin0(Clone)", Preview.gameObject.name);
        Assert.Equal("260/520", Text("MoveSpeedCount"));
        Assert.Equal("180/360", Text("TurnSpeedCount"));
        Assert.Equal("TapTap", Umeng.Analytics.channelId);
        // Only the first two words of each call are kept, so the ids that follow are left out of
        // the comparison.
        Assert.Equal(new[] { "Sigmob 3", "CSJ 1", "CSJ 2", "CSJ 3" }, Calls("InitAd").Select(c => string.Join(" ", c.Split(' ').Take(2))));
        // The launch counter starts at 1 on the first launch and goes up by one on each later
        // launch.
        Assert.Equal(1, CommonDefine.GetGameCount());

        // A second start shows what was saved; the setup runs once per process.
        CommonDefine.SetBuySkinIndex(2);
        CommonDefine.SaveCurrentSkinIndex(2);
        // 0.75 × 520 = 390, the count checked after the second launch.
        CommonDefine.playerRunningSpeed = 0.75f;
        CommonDefine.SavePlayerRunningSpeed();
        Activity.calls.Clear();
        Launch();
        Assert.Equal("Skin2(Clone)", Preview.gameObject.name);
        Assert.Equal("390/520", Text("MoveSpeedCount"));
        Assert.Equal(2, CommonDefine.GetGameCount());
        Assert.Equal(4, Calls("InitAd").Count);
    }

    [Fact]
    public void AdSetupIsRefusedWhenRepeatedOrASecondBanner()
    {
        NewUser();
        Launch();
        Activity.calls.Clear();

        AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Rewarded, "a", "b");
        // The CSJ rewarded setup repeats one done at launch, and the Sigmob banner is refused, so
        // neither reaches Java.
        AdController.adControllerInsta.InitAd(enSDKType.Sigmob, enAdType.Banner, "a", "b");
        Assert.Empty(Activity.calls);
        AdController.adControllerInsta.InitAd(enSDKType.Sigmob, enAdType.Interstitial, "a", "b");
        Assert.Equal(new[] { "Sigmob 2 a b " }, Calls("InitAd"));

        // AdMob has no ad and no other SDK has rewarded ads: no ad is reported.
        AdController ads = new AdController();
        ads.InitAd(enSDKType.ADMOB, enAdType.Rewarded, "a", "b");
        bool noAd = false;
        Activity.rewardVideoReply = "DoNotRewardVerify";
        ads.ShowRewardBasedVideoAd(null, null, () => noAd = true);
        // The AdMob no-ad reply is raised by hand here; with no other SDK set up for rewarded ads,
        // the noAd callback must fire.
        ads.DoNoAdmobRewardVedioAd();
        Assert.True(noAd);
    }

    [Fact]
    public void ScreenAdaptationMatchesTheShorterSideAndSizesTheLevelList()
    {
        NewUser();
        Launch(1080, 1920);
        // A value of 0 matches the width. At 1080 × 1920 the canvas keeps the device size.
        Assert.Equal(0, Game.canvasScaler.matchWidthOrHeight);
        Assert.Equal(1080, Game.screenWidth);
        Assert.Equal(1920, Game.screenHeight);
        // Five buttons a row: 11 rows of 180 and a margin of 60.
        Assert.Equal(2040, Game.mazePanel.mazeChoseLevelGroup.contentRectTransform.sizeDelta.y);

        Launch(1080, 1440);
        // At 1080 × 1440 the screen is wider than 9:16, so the canvas matches the height and
        // scales the width to 1080 × 1920 / 1440 = 1440.
        Assert.Equal(1, Game.canvasScaler.matchWidthOrHeight);
        Assert.Equal(1440, Game.screenWidth);
        Assert.Equal(1920, Game.screenHeight);
        Assert.Equal(1440, Game.mazePanel.mazeChoseLevelGroup.scrollRectTransform.sizeDelta.x);

        // A scene loaded again in the same process sets up its own list and canvas.
        MazeScene.Load();
        PlayerLoop.RunFrame();
        Assert.Equal(1440, Game.mazePanel.mazeChoseLevelGroup.scrollRectTransform.sizeDelta.x);
        Assert.Equal(RenderMode.ScreenSpaceCamera, Game.canvas.renderMode);
    }

    [Fact]
    public void SkinCarouselBrowsesAndTurnsThePreview()
    {
        NewUser();
        Launch();
        // Skin 0 is the first skin, so there is no Left button. After two Right clicks Right
        // disappears at skin 2, the last one.
        Assert.Null(Button("Left"));

        Click("Right");
        Assert.Equal("Skin1(Clone)", Preview.gameObject.name);
        Assert.NotNull(Button("Left"));
        Click("Right");
        Assert.Equal("Skin2(Clone)", Preview.gameObject.name);
        Assert.Null(Button("Right"));
        Click("Left");
        Assert.Equal("Skin1(Clone)", Preview.gameObject.name);
        // Browsing replaces the preview and never stacks it, so the holder keeps a single child.
        Assert.Equal(1, Game.skinHolderTra.childCount);

        // Dragging 30 pixels right turns the model 30 degrees from where it faces.
        Input.mousePosition = new Vector3(100, 100, 0);
        Game.startPanel.OnPointerDown(new PointerEventData());
        Input.mousePosition = new Vector3(130, 100, 0);
        Game.startPanel.OnDrag(new PointerEventData());
        Assert.Equal(150, Preview.localEulerAngles.y, 3);
    }

    [Fact]
    public void ChoosingAnOwnedSkinSavesItAsTheSkinInUse()
    {
        NewUser();
        CommonDefine.SetBuySkinIndex(1);
        Launch();
        // Skin 0 is already in use, so no Chose button is shown.
        Assert.Null(Button("Chose"));

        Click("Right");
        // Skin 1 was bought before launch, so it offers Chose and no Unlock.
        Assert.Null(Button("Unlock"));
        Click("Chose");
        Assert.Equal(1, CommonDefine.GetCurrentSkinIndex());
        Assert.Null(Button("Chose"));
    }

    [Fact]
    public void UnlockingASkinNeedsAWatchedAd()
    {
        NewUser();
        Launch();
        Click("Right");

        Activity.rewardVideoReply = "DoNotRewardVerify";
        Click("Unlock");
        Assert.Equal("Play is not completed, failed to get reward！", Message().text);
        Activity.rewardVideoReply = "DoNoRewardVideoAd";
        Click("Unlock");
        Assert.Equal("Failed to get advertisement！", Message().text);
        Assert.Equal(new Color(1, 0, 0), Message().color);
        // Neither failure unlocks the skin or changes the skin in use.
        Assert.True(CommonDefine.SkinNeedBuy(1));
        Assert.Equal(0, CommonDefine.GetCurrentSkinIndex());

        Activity.rewardVideoReply = "DoRewardVerify";
        Click("Unlock");
        Assert.Equal("unlock the skin 1", Message().text);
        Assert.Equal(new Color(0, 1, 0), Message().color);
        Assert.False(CommonDefine.SkinNeedBuy(1));
        Assert.Equal(1, CommonDefine.GetCurrentSkinIndex());
        Assert.Null(Button("Unlock"));
        // Every Unlock click logs one request event. The no-ad click adds a second event and the
        // rewarded click adds a completion event, which makes five events for three clicks.
        Assert.Equal(new[] { "QingQiuGuangGao", "QingQiuGuangGao", "WuGuangGao", "QingQiuGuangGao", "WanChengGuanKan" }, Umeng.Analytics.events);
    }

    [Fact]
    public void MessagesRiseAndGo()
    {
        NewUser();
        Launch();
        Click("Right");
        Click("Unlock");
        Vector3 start = Message().transform.position;
        Wait(0.5f);
        // The message rises 5 units in 0.5 s and is destroyed by 1.1 s.
        Assert.Equal(start.y + 5, Message().transform.position.y, 3);
        Wait(0.6f);
        Assert.Empty(Object.FindObjectsOfType<PromptMessagePrefab>());
    }

    [Fact]
    public void RewardAdAddsRunSpeedAndTheBarColourFollowsItsValue()
    {
        NewUser();
        Launch();
        ShuXingPrefab bar = Game.startPanel.runningspeedShuXing;
        ColorUtility.TryParseHtmlString("#FB7000", out Color orange);
        // At the starting value 0.5 the bar fill is orange. Setting it to 0.8 turns it green and
        // 0.1 turns it red, while the count text stays black.
        Assert.Equal(orange, bar.sliderFillImage.color);

        Activity.rewardVideoReply = "DoRewardVerify";
        Click("MoveSpeedReward");
        // The reward adds 1 to 3 in the 520 scale, for example 0.5 × 520 = 260 rising to between
        // 261 and 263.
        float gain = CommonDefine.playerRunningSpeed * 520 - 260;
        Assert.InRange(gain, 0.99f, 3.01f);
        // The new value is written under its save key at once and shown on the slider, and turning
        // speed stays at 0.5.
        Assert.Equal(CommonDefine.playerRunningSpeed, PlayerPrefs.GetFloat("PlayerRunningSpeedKey"));
        Assert.Equal(CommonDefine.playerRunningSpeed, bar.shuXingSlider.value);
        Assert.Equal(0.5f, CommonDefine.playerTurningSpeed);

        bar.shuXingSlider.value = 0.8f;
        ColorUtility.TryParseHtmlString("#279B39", out Color green);
        Assert.Equal(green, bar.sliderFillImage.color);
        bar.shuXingSlider.value = 0.1f;
        ColorUtility.TryParseHtmlString("#AA2318", out Color red);
        Assert.Equal(red, bar.sliderFillImage.color);
        Assert.Equal(Color.black, bar.shuXingCountText.color);
    }

    [Fact]
    public void LevelListOpensTheLevelAfterTheFinishedOnes()
    {
        NewUser();
        // Writing the raw save key marks three levels finished, so levels 1 to 4 open: the
        // finished ones plus the next.
        PlayerPrefs.SetInt("FinishedMazeLevelIndexKey5", 3);
        Launch();
        Click("Start");

        Assert.False(Game.startPanel.gameObject.activeSelf);
        Assert.Equal("Select prison", Text("ChoseLevelTitle"));
        MazeChoseLevelButtonPrefab[] levels = Object.FindObjectsOfType<MazeChoseLevelButtonPrefab>();
        Assert.Equal(Enumerable.Range(1, 50).Select(i => i.ToString()), levels.Select(l => l.gameObject.name));
        Assert.Equal(new[] { "1", "2", "3", "4" }, levels.Where(l => !l.lockImage.gameObject.activeSelf).Select(l => l.gameObject.name));

        Click("5");
        // The text checked here is kept as it stands and not translated.
        Assert.Equal("未解锁", Message().text);
        // A locked level does not open the game view.
        Assert.False(GameGroup.gameObject.activeSelf);

        Click("Return");
        Assert.True(Game.startPanel.gameObject.activeSelf);
        Assert.False(Game.mazePanel.gameObject.activeSelf);
    }

    [Fact]
    public void PlayingALevelRunsThePrisonerThroughTheFruitToTheExit()
    {
        NewUser();
        CommonDefine.SetBuySkinIndex(2);
        Launch();
        CommonDefine.SaveCurrentSkinIndex(2);
        Click("Start");
        Click("1");

        Assert.Equal("1# Prison ", Text("LevelText"));
        // While playing, the canvas is in overlay mode; finishing puts it back in camera mode.
        Assert.Equal(RenderMode.ScreenSpaceOverlay, Game.canvas.renderMode);
        MazeLevelPrefab maze = GameGroup.thisMazeLevelPrefab;
        // Skin 2, saved after launch, picks the matching player model for the level.
        Assert.Equal("Player2(Clone)", maze.player.gameObject.name);
        int shown = maze.listGuoShiGo.Count(g => g.activeSelf);
        Wait(10);
        // Ten seconds of play without finishing shows no interstitial.
        Assert.Empty(Calls("ShowInteractionAd"));

        HoldStick(0, 200);
        Wait(2);

        Assert.Equal("Succeed", Text("FinishTitle"));
        Assert.Equal(RenderMode.ScreenSpaceCamera, Game.canvas.renderMode);
        Assert.All(maze.listGuoShiGo, g => Assert.False(g.activeSelf));
        float runGain = GameGroup.currentGetRunSpeed;
        float turnGain = GameGroup.currentGetTurnSpeed;
        // Each fruit shown at the start adds 1 to 3 in total across run and turn gains, so the sum
        // lies between shown and 3 × shown.
        Assert.InRange(runGain + turnGain, shown, 3 * shown);
        Assert.Equal(260 + runGain, CommonDefine.playerRunningSpeed * 520, 2);
        Assert.Equal(180 + turnGain, CommonDefine.playerTurningSpeed * 360, 2);
        // Double is offered only when something was gained, that is when at least one fruit was
        // shown.
        Assert.Equal(shown > 0, Button("Double") != null);
        Assert.Equal(1, CommonDefine.GetFinishedMazeLevelIndex());
        Assert.Single(Calls("ShowInteractionAd"));
        // Finishing destroys everything created under the holder during the level.
        Assert.Equal(0, Game.createdObjectHolderTra.childCount);

        Click("ChoseLevel");
        // Index 1 is expected to be level 2, which opened after level 1 was finished.
        Assert.False(Object.FindObjectsOfType<MazeChoseLevelButtonPrefab>()[1].lockImage.gameObject.activeSelf);
    }

    [Fact]
    public void ThePrisonerTurnsAtItsTurningSpeedAndStopsOnRelease()
    {
        NewUser();
        Launch();
        Click("Start");
        Click("1");
        Transform prisoner = GameGroup.thisMazeLevelPrefab.player.transform;

        // Half of 360 degrees a second: 18 degrees in 0.1 s, then straight on to the right.
        HoldStick(200, 0);
        Wait(0.1f);
        // The turning speed 0.5 × 360 = 180 degrees a second gives 18 degrees in 0.1 s, and the
        // turn stops at 90, facing right.
        Assert.Equal(18, prisoner.eulerAngles.y, 2);
        Wait(1);
        Assert.Equal(90, prisoner.eulerAngles.y, 2);
        Vector3 held = prisoner.position;
        Wait(0.1f);
        // At the starting running speed the prisoner covers 0.5 units in 0.1 s.
        Assert.Equal(held.x + 0.5f, prisoner.position.x, 3);

        GameGroup.OnPointerUp(new PointerEventData());
        held = prisoner.position;
        Wait(0.5f);
        Assert.True(held == prisoner.position);
        // The camera has caught up with the prisoner at its follow offset.
        Assert.True(held + Game.gameCamera.follow_offset == Game.gameCamera.transform.position);
        // Releasing the stick hides the rocker's parent, which means the stick is shown only while
        // held.
        Assert.False(GameGroup.rocker.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void ReturnButtonLeavesTheLevel()
    {
        NewUser();
        Launch();
        Click("Start");
        Click("1");
        new GameObject("Extra").transform.SetParent(Game.createdObjectHolderTra, false);
        Click("GameReturn");
        // Destroy in Unity takes effect at the end of the frame, so a frame runs before the holder
        // is checked.
        PlayerLoop.RunFrame();

        Assert.True(Game.mazePanel.mazeChoseLevelGroup.gameObject.activeSelf);
        Assert.False(GameGroup.gameObject.activeSelf);
        Assert.Equal(0, Game.createdObjectHolderTra.childCount);
        Assert.Equal(0, CommonDefine.GetFinishedMazeLevelIndex());
        // Less than 10 s since the last interstitial.
        Assert.Empty(Calls("ShowInteractionAd"));
    }

    [Fact]
    public void RewardAdPassesALevel()
    {
        NewUser();
        // With 49 levels finished, every level from 1 to 50 is open.
        PlayerPrefs.SetInt("FinishedMazeLevelIndexKey5", 49);
        Launch();
        Activity.rewardVideoReply = "DoRewardVerify";
        Click("Start");
        Click("1");
        Click("RewardPass");

        Assert.Equal("Succeed", Text("FinishTitle"));
        Assert.NotNull(Button("Next"));
        // Passing with an ad collects no fruit, so Double is not offered.
        Assert.Null(Button("Double"));

        // The last level has no next one.
        Click("ChoseLevel");
        Click("50");
        Click("RewardPass");
        Assert.Equal(50, CommonDefine.GetFinishedMazeLevelIndex());
        Assert.Null(Button("Next"));
    }

    [Fact]
    public void FinishScreenGoesOnAndDoublesTheGains()
    {
        NewUser();
        Launch();
        Click("Start");
        Click("1");
        // Showing every fruit makes sure the run collects some, so the Double button appears.
        GameGroup.thisMazeLevelPrefab.listGuoShiGo.ForEach(g => g.SetActive(true));
        HoldStick(0, 200);
        Wait(2);
        float runGain = GameGroup.currentGetRunSpeed;
        float turnGain = GameGroup.currentGetTurnSpeed;
        float run = CommonDefine.playerRunningSpeed * 520;
        float turn = CommonDefine.playerTurningSpeed * 360;

        Activity.rewardVideoReply = "DoRewardVerify";
        Click("Double");
        Assert.Equal(run + runGain, CommonDefine.playerRunningSpeed * 520, 2);
        Assert.Equal(turn + turnGain, CommonDefine.playerTurningSpeed * 360, 2);
        // The label shows twice the run gain after doubling.
        Assert.EndsWith(" + " + 2 * runGain, Text("AddMove"));
        Assert.Null(Button("Double"));

        Click("Next");
        Assert.Equal("2# Prison ", Text("LevelText"));
        Click("RewardPass");
        Click("ChoseLevel");
        Assert.True(Game.mazePanel.mazeChoseLevelGroup.gameObject.activeSelf);
        // Levels 1 and 2 are now finished, the second one passed by the ad.
        Assert.Equal(2, CommonDefine.GetFinishedMazeLevelIndex());
    }

    [Fact]
    public void ReviewPromptShowsEveryTenthLaunchUntilRated()
    {
        NewUser();
        List<int> shownAt = new List<int>();
        for (int launch = 1; launch <= 30; launch++)
        {
            // Closed at the 10th launch, rated at the 20th.
            DialogController.result = launch < 20 ? 1 : 0;
            int before = DialogController.requests.Count;
            Launch();
            if (DialogController.requests.Count > before)
            {
                shownAt.Add(launch);
            }
        }
        Assert.Equal(new[] { 10, 20 }, shownAt);
        // The first request carries the app id as it is set in the game.
        Assert.Equal("YOUR_APP_ID", DialogController.requests[0]);
    }

    [Fact]
    public void CommonRulesHoldTheirBounds()
    {
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 200; i++)
        {
            seen.Add(CommonDefine.RandomInt(1, 3));
        }
        // RandomInt includes both bounds. In 200 draws, the chance of missing a value is about 3 ×
        // (2/3)^200, which is negligible.
        Assert.Equal(new[] { 1, 2, 3 }, seen.OrderBy(i => i));
        Assert.False(CommonDefine.RandomHit(0f));
        Assert.True(CommonDefine.RandomHit(1f));

        // The shipped table: ids are the upper bounds of index ranges.
        CommonDefine.shangPinConfigData = CommonDefine.ReadShangPinConfigData();
        Assert.Equal(new[] { 1, 2, 3, 4 }, CommonDefine.shangPinConfigData.Keys);
        Assert.Equal(5000, CommonDefine.GetShangPinConfigData(2).jiaGe);
        // An id outside the table returns null.
        Assert.Null(CommonDefine.GetShangPinConfigData(5));
    }
}
