/*
 * Shows the maze level chooser. It sets the state to Idel, which also stops GameCamera from
 * following, and hides the start panel and every maze subgroup. It then removes the skin preview
 * under the skin holder, opens the chooser and moves the camera to the maze pose.
 */
using UnityEngine;

public class MazePanel : MonoBehaviour
{
    public MazeChoseLevelGtoup mazeChoseLevelGroup;
    public MazeGameGroup mazeGameGroup;
    public MazeFinishGroup mazeFinishGroup;

    public void ShowMazePanel()
    {
        GameManager.gameManagerInstace.gameState = enGameStatus.Idel;
        mazeGameGroup.navMeshGo.SetActive(false);
        GameManager.gameManagerInstace.SetCanvasMode();
        GameManager.gameManagerInstace.startPanel.gameObject.SetActive(false);
        mazeChoseLevelGroup.gameObject.SetActive(false);
        mazeGameGroup.gameObject.SetActive(false);
        mazeFinishGroup.gameObject.SetActive(false);

        GameManager.gameManagerInstace.ClearChildObject(GameManager.gameManagerInstace.skinHolderTra);
        this.gameObject.SetActive(true);

        mazeChoseLevelGroup.ShowMazeChoseLeveGroup();
        GameManager.gameManagerInstace.gameCamera.InitCameraMazePanel();
    }
}
