/*
 * Runs one maze level. ShowMazeGameGroup hides the other maze screens, sets the localized title
 * and starts the level. The start instantiates the level prefab, points the camera at its player,
 * enables the navigation mesh object and sets the state to Game. A touch joystick drives the
 * player through its h and v fields. DoMazeGameFinish saves progress on a win, then shows the
 * finish screen and an ad, and a rewarded ad can also mark the level as won.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class MazeGameGroup : MonoBehaviour,IPointerDownHandler,IDragHandler,IPointerUpHandler
{
    [HideInInspector]
    public MazeLevelPrefab thisMazeLevelPrefab;
    public Text levelText;
    public Image rocker;
    private Vector3 beginPos;

    [HideInInspector]
    public float currentGetRunSpeed;
    [HideInInspector]
    public float currentGetTurnSpeed;


    public GameObject navMeshGo;
    private void Update()
    {
    }

    public void ShowMazeGameGroup()
    {
        GameManager.gameManagerInstace.mazePanel.mazeChoseLevelGroup.gameObject.SetActive(false);
        GameManager.gameManagerInstace.mazePanel.mazeFinishGroup.gameObject.SetActive(false);
        if (CommonDefine.isChinese)
        {
            levelText.text = CommonDefine.currentMazeLevelIndex.ToString() + "号监狱";
        }
        else
        {
            levelText.text = CommonDefine.currentMazeLevelIndex.ToString() + "# Prison ";
        }
        // The joystick stays hidden until the first pointer down places it.
        rocker.transform.parent.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        DoMazeGameStart();
    }

    public void DoMazeGameStart()
    {
        CreatMaze();

        navMeshGo.SetActive(true);

        GameManager.gameManagerInstace.gameState = enGameStatus.Game;
        GameManager.gameManagerInstace.SetCanvasMode();

        currentGetRunSpeed = 0;
        currentGetTurnSpeed = 0;
    }
    public void DoMazeGameFinish()
    {
        navMeshGo.SetActive(false);
        if (GameManager.gameManagerInstace.isWin)
        {
            CommonDefine.SaveFinishedMazeIndex();
        }
        GameManager.gameManagerInstace.mazePanel.mazeFinishGroup.ShowMazeFinishGroup();

        GameManager.gameManagerInstace.ShowChayeAds();
    }

    public void CreatMaze()
    {
        // The level is parented under the shared holder, which StartPanel clears when the start
        // screen is shown.
        thisMazeLevelPrefab = Instantiate(CommonDefine.LoadMazeIndex(CommonDefine.currentMazeLevelIndex), GameManager.gameManagerInstace.createdObjectHolderTra);
        thisMazeLevelPrefab.InitMaze();
        GameManager.gameManagerInstace.gameCamera.follow_target = thisMazeLevelPrefab.player.gameObject;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        rocker.transform.parent.gameObject.SetActive(true);
        // The joystick base moves to the touch point, so the drag is measured from where the
        // finger landed.
        beginPos = Input.mousePosition;
        rocker.transform.parent.transform.position = beginPos;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only the direction reaches the player: h and v are the normalized components, and the
        // knob offset is clamped to 120. For example, a 200-pixel drag to the right puts the knob
        // at 120 and sets h to 1 and v to 0. Dragging back to the start point normalizes a zero
        // vector, which gives 0 for both.
        Vector3 dir = Input.mousePosition - beginPos;
        dir = dir.normalized;
        rocker.transform.localPosition = Mathf.Clamp(Vector3.Distance(beginPos, Input.mousePosition), 0, 120) * dir;
        thisMazeLevelPrefab.player.h = dir.x;
        thisMazeLevelPrefab.player.v = dir.y;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        beginPos = Vector3.zero;
        rocker.transform.localPosition = Vector3.zero;
        rocker.transform.parent.gameObject.SetActive(false);
        thisMazeLevelPrefab.player.h = 0;
        thisMazeLevelPrefab.player.v = 0;
    }

    public void OnMazeGameReturnButton()
    {
        GameManager.gameManagerInstace.mazePanel.ShowMazePanel();
        GameManager.gameManagerInstace.ShowChayeAds();
    }

    public void OnRewardPassButtonClick()
    {
        AdController.adControllerInsta.ShowRewardBasedVideoAd(DoRewardPass, GameManager.gameManagerInstace.DoNotFinishAd, GameManager.gameManagerInstace.DoNoAds);
    }

    void DoRewardPass()
    {
        GameManager.gameManagerInstace.isWin = true;
        GameManager.gameManagerInstace.mazePanel.mazeGameGroup.DoMazeGameFinish();
    }
}
