/*
 * Sets up an instantiated maze level: it spawns the player in the selected skin and randomly shows
 * or hides each listed object.
 */
using System.Collections.Generic;
using UnityEngine;

public class MazeLevelPrefab : MonoBehaviour
{
    public List<GameObject> listGuoShiGo = new List<GameObject>();
    public Transform playerHolderTra;

    [HideInInspector]
    public PlayerControl player;

    public void InitMaze()
    {

        // The player is placed at the holder's origin. MazeGameGroup reads this field right after
        // InitMaze to aim the camera.
        player = Instantiate(CommonDefine.LoadPlayerPrefabIndex(CommonDefine.currentSkinIndex), playerHolderTra);
        player.transform.localPosition = Vector3.zero;

        for (int i = 0; i < listGuoShiGo.Count; i++)
        {
            int random = CommonDefine.RandomInt(0, 100);

            Debug.Log("random = "+ random);
            // RandomInt includes both bounds, so 51 of the 101 rolls show the item.
            if (random <= 50)
            {
                listGuoShiGo[i].SetActive(true);
            }
            else
            {
                listGuoShiGo[i].SetActive(false);
            }
        }
    }


}
