using System.Collections.Generic;
using UnityEngine;

public class MazeLevelPrefab : MonoBehaviour
{
    public List<GameObject> listGuoShiGo = new List<GameObject>();
    public Transform playerHolderTra;

    [HideInInspector]
    public PlayerControl player;

    /// <summary>
    /// The player is made from the skin in use; each item in listGuoShiGo is then shown or hidden
    /// at random.
    /// </summary>
    public void InitMaze()
    {

        player = Instantiate(CommonDefine.LoadPlayerPrefabIndex(CommonDefine.currentSkinIndex), playerHolderTra);
        player.transform.localPosition = new Vector3(0, 0, 0);

        for (int i = 0; i < listGuoShiGo.Count; i++)
        {
            int random = CommonDefine.RandomInt(0, 100);

            Debug.Log("random = "+ random);
            // RandomInt's range is not shown here, so the exact odds of showing an item depend on
            // it.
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
