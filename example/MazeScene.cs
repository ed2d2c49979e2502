/*
 * Builds the game's whole scene in code under one root object and returns its GameManager, with
 * every reference the scripts read assigned by hand. The root stays inactive while it is filled
 * and is switched on at the end, so no script wakes on a half-wired object. Templates sit under an
 * inactive Prefabs node, and the player and maze templates are registered with Resources under
 * numbered paths for the game to load and clone. Buttons and sliders are wired through the small
 * helpers at the end, which store a target and a method name on each event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built as the editor would build it: every field the scripts read is wired, and
/// blank objects stand where art would be.
/// </summary>
public static class MazeScene
{
    static GameObject sceneRoot;

    /// <summary>
    /// Builds the scene and registers its prefabs with Resources; a new load replaces the previous
    /// scene. Its first frame runs Awake and Start.
    /// </summary>
    public static GameManager Load()
    {
        // A destroyed root compares equal to null under Object's ==, so only a live scene is torn
        // down. DestroyImmediate takes every child along and drops them from the object list at
        // once, so old panels can't be found beside the new ones.
        if (sceneRoot != null)
        {
            Object.DestroyImmediate(sceneRoot);
        }
        // Built inactive, so that nothing wakes before it is wired.
        sceneRoot = new GameObject("Scene");
        sceneRoot.SetActive(false);
        Transform root = sceneRoot.transform;

        GameObject canvasGo = Ui("Canvas", root);
        GameManager gameManager = canvasGo.AddComponent<GameManager>();
        gameManager.canvas = canvasGo.AddComponent<Canvas>();
        gameManager.canvasScaler = canvasGo.AddComponent<CanvasScaler>();
        gameManager.gameCamera = Node("Main Camera", root).AddComponent<GameCamera>();
        gameManager.gameCamera.gameObject.AddComponent<Camera>();
        gameManager.gameCamera.follow_offset = new Vector3(0, 31, -15);
        gameManager.gameCamera.move_speed = 20;
        gameManager.minMapCamera = Node("MinMapCamera", root).AddComponent<Camera>();
        gameManager.createdObjectHolderTra = Node("CreatedObjects", root).transform;
        gameManager.skinHolderTra = Node("SkinHolder", root).transform;
        gameManager.audioManager = Node("AudioManager", root).AddComponent<AudioManager>();

        Transform prefabs = Node("Prefabs", root).transform;
        // Inactive, so every template under it is skipped by FindObjectsOfType and the frame loop:
        // its texts and buttons don't show to the host, its scripts never wake and its colliders
        // never trigger. A clone made under another parent keeps its own active flag, which is on,
        // so it does run.
        prefabs.gameObject.SetActive(false);
        gameManager.promptMessagePrefab = Add<PromptMessagePrefab>("Message", prefabs);
        gameManager.promptMessagePrefab.thisText = gameManager.promptMessagePrefab.gameObject.AddComponent<Text>();

        StartPanel startPanel = Add<StartPanel>("StartPanel", canvasGo.transform);
        gameManager.startPanel = startPanel;
        // Handlers are named by string, so each must match a method on startPanel exactly; the
        // compiler doesn't check it.
        startPanel.leftButtonGo = MakeButton("Left", startPanel.transform, startPanel, "OnLeftButtonClick");
        startPanel.rightButtonGo = MakeButton("Right", startPanel.transform, startPanel, "OnRightButtonClick");
        startPanel.choseButtonGo = MakeButton("Chose", startPanel.transform, startPanel, "OnChoseSkinButtonClick");
        startPanel.JieSuoButtonGo = MakeButton("Unlock", startPanel.transform, startPanel, "OnJieSuoButtonClick");
        startPanel.jieSuoButtonText = Add<Text>("UnlockText", startPanel.JieSuoButtonGo.transform);
        startPanel.mazeButtonText = Add<Text>("StartText", MakeButton("Start", startPanel.transform, startPanel, "OnMazeStartButtonClick").transform);
        startPanel.runningspeedShuXing = MakeShuXing("MoveSpeed", startPanel.transform, enShuXingType.RuningSpeed);
        startPanel.turningSpeedShuXing = MakeShuXing("TurnSpeed", startPanel.transform, enShuXingType.TurningSpeed);
        // Skin i and the player registered as PlayerPrefabs/i share the index 0 to 2, so the two
        // must keep the same order and count.
        for (int i = 0; i < 3; i++)
        {
            startPanel.listSkinPrefabs.Add(Node("Skin" + i, prefabs).transform);
            GameObject player = Node("Player" + i, prefabs);
            player.AddComponent<PlayerControl>();
            player.AddComponent<Collider>();
            Resources.Register("PlayerPrefabs/" + i, player);
        }

        MazePanel mazePanel = Add<MazePanel>("MazePanel", canvasGo.transform);
        gameManager.mazePanel = mazePanel;

        MazeChoseLevelGtoup choseLevelGroup = Add<MazeChoseLevelGtoup>("ChoseLevelGroup", mazePanel.transform);
        mazePanel.mazeChoseLevelGroup = choseLevelGroup;
        choseLevelGroup.titleText = Add<Text>("ChoseLevelTitle", choseLevelGroup.transform);
        choseLevelGroup.scrollRect = Add<ScrollRect>("ScrollView", choseLevelGroup.transform);
        // These casts hold only because Add builds with Ui, whose RectTransform replaced the plain
        // Transform; an object made by Node would throw InvalidCastException here.
        choseLevelGroup.scrollRectTransform = (RectTransform)choseLevelGroup.scrollRect.transform;
        choseLevelGroup.gridLayoutGroup = Add<GridLayoutGroup>("Content", choseLevelGroup.scrollRect.transform);
        choseLevelGroup.contentRectTransform = (RectTransform)choseLevelGroup.gridLayoutGroup.transform;
        choseLevelGroup.scrollRect.content = choseLevelGroup.contentRectTransform;
        MakeButton("Return", choseLevelGroup.transform, choseLevelGroup, "OnReturnButtonClick");
        MazeChoseLevelButtonPrefab levelButton = Add<MazeChoseLevelButtonPrefab>("LevelButton", prefabs);
        levelButton.lockImage = Add<Image>("Lock", levelButton.transform);
        levelButton.levelIndexText = Add<Text>("Number", levelButton.transform);
        // The click points at the button's own component; Instantiate remaps the event target to
        // the clone's component, so each cloned button handles its own click.
        Wire(levelButton.gameObject.AddComponent<Button>().onClick, levelButton, "OnChoseLevelButtonClick");
        choseLevelGroup.mazeChoseLevelButtonPrefab = levelButton;

        MazeGameGroup gameGroup = Add<MazeGameGroup>("GameGroup", mazePanel.transform);
        mazePanel.mazeGameGroup = gameGroup;
        gameGroup.levelText = Add<Text>("LevelText", gameGroup.transform);
        gameGroup.rocker = Add<Image>("Rocker", Add<Image>("Joystick", gameGroup.transform).transform);
        gameGroup.navMeshGo = Node("NavMesh", root);
        MakeButton("GameReturn", gameGroup.transform, gameGroup, "OnMazeGameReturnButton");
        MakeButton("RewardPass", gameGroup.transform, gameGroup, "OnRewardPassButtonClick");

        MazeFinishGroup finishGroup = Add<MazeFinishGroup>("FinishGroup", mazePanel.transform);
        mazePanel.mazeFinishGroup = finishGroup;
        finishGroup.TitleText = Add<Text>("FinishTitle", finishGroup.transform);
        finishGroup.AddMoveShuXingText = Add<Text>("AddMove", finishGroup.transform);
        finishGroup.AddTurnShuXingText = Add<Text>("AddTurn", finishGroup.transform);
        finishGroup.nextButtonGo = MakeButton("Next", finishGroup.transform, finishGroup, "OnNextButtonClick");
        finishGroup.nextButtonText = Add<Text>("NextText", finishGroup.nextButtonGo.transform);
        finishGroup.showChoseLevelButtonText = Add<Text>("ChoseLevelText", MakeButton("ChoseLevel", finishGroup.transform, finishGroup, "OnShowChoseLevelButtonClick").transform);
        finishGroup.rewardButtonGo = MakeButton("Double", finishGroup.transform, finishGroup, "OnGetDoubleShuXingButtonClick");
        finishGroup.rewardButtonText = Add<Text>("DoubleText", finishGroup.rewardButtonGo.transform);

        // A blank maze each: the player at the origin, three fruits on the path ahead and the exit.
        for (int i = 1; i <= CommonDefine.totalMazeLevelCount; i++)
        {
            MazeLevelPrefab maze = Node("Maze" + i, prefabs).AddComponent<MazeLevelPrefab>();
            maze.playerHolderTra = Node("PlayerHolder", maze.transform).transform;
            // z takes 2, 4 and 6, three fruits 2 units apart, farther than the 1 unit at which two
            // radii of 0.5 touch, so they never trigger one another. A cloned player at the origin
            // meets the first once it is within 1 unit of z 2. The exit at 8 lies past the last
            // fruit, stays out of listGuoShiGo and is marked only by its Finish tag.
            for (int z = 2; z <= 6; z += 2)
            {
                maze.listGuoShiGo.Add(MakeTrigger("GuoShi", maze.transform, z));
            }
            MakeTrigger("Finish", maze.transform, 8);
            Resources.Register("MazeLevelPrefabs/" + i, maze.gameObject);
        }

        // This only flips the flag and no Awake runs here, so the scripts first wake in the next
        // PlayerLoop.RunFrame, when everything above is in place.
        sceneRoot.SetActive(true);
        return gameManager;
    }

    static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // The RectTransform must come before parenting: it replaces the object's Transform, and
        // SetParent records whichever transform is current. The other order would leave the parent
        // listing the discarded Transform and the new one with no parent.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Ui(name, parent).AddComponent<T>();
    }

    static void Wire(UnityEvent unityEvent, Object target, string methodName)
    {
        unityEvent.target = target;
        unityEvent.methodName = methodName;
    }

    static GameObject MakeButton(string name, Transform parent, Object target, string methodName)
    {
        Button button = Add<Button>(name, parent);
        Wire(button.onClick, target, methodName);
        return button.gameObject;
    }

    /// <summary>
    /// Builds one attribute row named after name, e.g. MoveSpeedName, MoveSpeedCount,
    /// MoveSpeedSlider and MoveSpeedReward, with a Fill image under the slider. Slider changes and
    /// the reward click both go to the row's own component.
    /// </summary>
    static ShuXingPrefab MakeShuXing(string name, Transform parent, enShuXingType type)
    {
        ShuXingPrefab shuXing = Add<ShuXingPrefab>(name, parent);
        shuXing.thisShuXingType = type;
        shuXing.shuXingNameText = Add<Text>(name + "Name", shuXing.transform);
        shuXing.shuXingCountText = Add<Text>(name + "Count", shuXing.transform);
        shuXing.shuXingSlider = Add<Slider>(name + "Slider", shuXing.transform);
        shuXing.sliderFillImage = Add<Image>("Fill", shuXing.shuXingSlider.transform);
        Wire(shuXing.shuXingSlider.onValueChanged, shuXing, "OnShuXingSliderValueChange");
        MakeButton(name + "Reward", shuXing.transform, shuXing, "OnRewardShuXingButtonClick");
        return shuXing;
    }

    static GameObject MakeTrigger(string tag, Transform parent, float z)
    {
        GameObject go = Node(tag, parent);
        go.tag = tag;
        go.transform.localPosition = new Vector3(0, 0, z);
        go.AddComponent<Collider>();
        return go;
    }
}
