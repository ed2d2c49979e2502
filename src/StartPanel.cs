/*
 * Start screen with a skin carousel. ShowStartPanel resets the game to idle, clears objects left
 * from a maze level, sets the camera and localized labels, previews the selected skin and draws
 * both attribute bars. Arrow buttons step through listSkinPrefabs and dragging spins the preview.
 * The choose button saves a selection, and the unlock button unlocks a skin through a rewarded ad.
 * RefreshSkinShow rebuilds the preview and the button visibility after every change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartPanel : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    bool isXuanZhuan;
    Vector3 pointDownPos;
    float startRotationY;
    private Vector3 touchPos;
    private Transform characterTra;

    private int showSkinIndex;
    private Transform showskinTra;
    public List<Transform> listSkinPrefabs = new List<Transform>();

    public GameObject leftButtonGo;
    public GameObject rightButtonGo;
    public GameObject choseButtonGo;
    public GameObject JieSuoButtonGo;

    public ShuXingPrefab runningspeedShuXing;
    public ShuXingPrefab turningSpeedShuXing;


    public Text mazeButtonText;
    public Text jieSuoButtonText;

    public void ShowStartPanel()
    {
        GameManager.gameManagerInstace.gameState = enGameStatus.Idel;
        GameManager.gameManagerInstace.SetCanvasMode();
        GameManager.gameManagerInstace.mazePanel.gameObject.SetActive(false);
        GameManager.gameManagerInstace.ClearChildObject(GameManager.gameManagerInstace.createdObjectHolderTra);
        GameManager.gameManagerInstace.skinHolderTra.localRotation = Quaternion.Euler(new Vector3(-30, 0, 0));

        GameManager.gameManagerInstace.gameCamera.InitCameraStartPanel();

        if(CommonDefine.isChinese)
        {
            mazeButtonText.text = "开始越狱";
            jieSuoButtonText.text = "解锁";
        }
        else
        {
            mazeButtonText.text = "Start";
            jieSuoButtonText.text = "Unlock";
        }
        
        // Browsing starts at the saved skin, so the choose button stays hidden until another skin
        // is shown.
        showSkinIndex = CommonDefine.currentSkinIndex;
        RefreshSkinShow();


        this.gameObject.SetActive(true);

        runningspeedShuXing.ShowShuXing();
        turningSpeedShuXing.ShowShuXing();
    }

    void RefreshSkinShow()
    {
        if(showskinTra != null)
        {
            // DestroyImmediate removes the old preview at once; Destroy would leave it in the
            // scene beside the new one until the end of the frame.
            DestroyImmediate(showskinTra.gameObject);
        }
        showskinTra = Instantiate(listSkinPrefabs[showSkinIndex], GameManager.gameManagerInstace.skinHolderTra);
        showskinTra.localPosition = Vector3.zero;
        showskinTra.localRotation = Quaternion.Euler(new Vector3(0f, 180, 0f));

        // The first index hides the left arrow and the last index hides the right one. Index 0 is
        // checked first, so with a single skin only the left arrow is hidden.
        if (showSkinIndex == 0)
        {
            leftButtonGo.SetActive(false);
            rightButtonGo.SetActive(true);
        }
        else if (showSkinIndex == listSkinPrefabs.Count - 1)
        {
            leftButtonGo.SetActive(true);
            rightButtonGo.SetActive(false);
        }
        else
        {
            leftButtonGo.SetActive(true);
            rightButtonGo.SetActive(true);
        }



        // A skin that still needs buying shows only the unlock button. An owned skin shows the
        // choose button unless it is already the saved one.
        if (CommonDefine.SkinNeedBuy(showSkinIndex))
        {
            choseButtonGo.SetActive(false);
            JieSuoButtonGo.SetActive(true);
        }
        else
        {
            if (showSkinIndex == CommonDefine.currentSkinIndex)
            {
                choseButtonGo.SetActive(false);
            }
            else
            {
                choseButtonGo.SetActive(true);
            }
            JieSuoButtonGo.SetActive(false);
        }
    }

    public void OnLeftButtonClick()
    {
        showSkinIndex--;
        // Clamped so the index never drops below 0 when called at the first skin.
        if (showSkinIndex <= 0)
        {
            showSkinIndex = 0;
        }

        RefreshSkinShow();
    }

    public void OnRightButtonClick()
    {
        showSkinIndex++;
        // Clamped to the last index; with 4 skins, for example, the index stays at most 3.
        if (showSkinIndex >= listSkinPrefabs.Count - 1)
        {
            showSkinIndex = listSkinPrefabs.Count - 1;
        }

        RefreshSkinShow();
    }

    public void OnMazeStartButtonClick()
    {
        GameManager.gameManagerInstace.mazePanel.ShowMazePanel();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pointDownPos = Input.mousePosition;
        // Requires a preview, which ShowStartPanel creates. The drag is measured from this pointer
        // position and this starting Y angle.
        startRotationY = showskinTra.localEulerAngles.y;
        isXuanZhuan = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        touchPos = Input.mousePosition;
        // The preview turns one degree per pixel of horizontal drag, in the opposite direction:
        // starting from 180 degrees, a 30-pixel drag to the right gives 150.
        float v = touchPos.x - pointDownPos.x;
        showskinTra.localRotation = Quaternion.Euler(new Vector3(0, startRotationY - v, 0));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnChoseSkinButtonClick()
    {
        CommonDefine.SaveCurrentSkinIndex(showSkinIndex);
        RefreshSkinShow();
    }
    public void OnJieSuoButtonClick()
    {
        AdController.adControllerInsta.ShowRewardBasedVideoAd(DoReward, GameManager.gameManagerInstace.DoNotFinishAd, GameManager.gameManagerInstace.DoNoAds);
    }

    void DoReward()
    {
        // The skin is marked bought and selected before the refresh, so the refresh shows neither
        // the unlock button nor the choose button.
        CommonDefine.SetBuySkinIndex(showSkinIndex);
        CommonDefine.SaveCurrentSkinIndex(showSkinIndex);
        RefreshSkinShow();

        if (CommonDefine.isChinese)
        {
            GameManager.gameManagerInstace.ShowMessage("成功解锁皮肤 " + showSkinIndex.ToString(), false, Vector3.zero);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage("unlock the skin " + showSkinIndex.ToString(), false, Vector3.zero);
        }
    }
}
