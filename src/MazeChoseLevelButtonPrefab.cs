/*
 * One level button in the maze chooser: it shows a lock based on saved progress and, when
 * unlocked, starts the chosen level.
 */
using UnityEngine.UI;
using UnityEngine;

public class MazeChoseLevelButtonPrefab : MonoBehaviour
{
    public Image lockImage;


    [HideInInspector]
    public int thisLevelIndex;

    public Text levelIndexText;

    [HideInInspector]
    public bool isUnLock;

    public void RefreshChoseLevelButton()
    {
        // Levels are open up to one past the last finished level; for example, finishing level 3
        // unlocks 4 and keeps 5 locked.
        if (thisLevelIndex > CommonDefine.finishedMazeLevelIndex + 1)
        {
            isUnLock = false;
            lockImage.gameObject.SetActive(true);
        }
        else
        {
            isUnLock = true;
            lockImage.gameObject.SetActive(false);
        }
    }


    public void OnChoseLevelButtonClick()
    {
        if (!isUnLock)
        {
            GameManager.gameManagerInstace.ShowMessage("未解锁", true, this.transform.position);
            return;
        }
        CommonDefine.currentMazeLevelIndex = thisLevelIndex;

        GameManager.gameManagerInstace.mazePanel.mazeGameGroup.ShowMazeGameGroup();
    }
}
