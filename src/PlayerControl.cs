using UnityEngine;

/// <summary>
/// The prisoner: runs and turns toward the joystick's direction while a level is played, picks up
/// fruit and finishes at the exit.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    //摇杆方向，松开时为0
    public float h;
    public float v;

    void Update()
    {
        if (GameManager.gameManagerInstace.gameState != enGameStatus.Game)
        {
            return;
        }
        if (h != 0 || v != 0)
        {
            // Turning speed is a fraction of 360 degrees a second, running speed of 10 units a second.
            float targetY = Mathf.Atan2(h, v) * Mathf.Rad2Deg;
            float y = Mathf.MoveTowardsAngle(transform.eulerAngles.y, targetY, CommonDefine.playerTurningSpeed * 360 * Time.deltaTime);
            transform.rotation = Quaternion.Euler(new Vector3(0, y, 0));
            transform.position = transform.position + transform.forward * (CommonDefine.playerRunningSpeed * 10 * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (GameManager.gameManagerInstace.gameState != enGameStatus.Game)
        {
            return;
        }
        MazeGameGroup mazeGameGroup = GameManager.gameManagerInstace.mazePanel.mazeGameGroup;
        if (other.gameObject.CompareTag("GuoShi"))
        {
            //吃到果实，随机增加一种速度
            other.gameObject.SetActive(false);
            int addCount = CommonDefine.RandomInt(1, 3);
            if (CommonDefine.RandomHit(0.5f))
            {
                mazeGameGroup.currentGetRunSpeed += addCount;
                GameManager.gameManagerInstace.startPanel.runningspeedShuXing.AddShuXing(addCount);
            }
            else
            {
                mazeGameGroup.currentGetTurnSpeed += addCount;
                GameManager.gameManagerInstace.startPanel.turningSpeedShuXing.AddShuXing(addCount);
            }
        }
        else if (other.gameObject.CompareTag("Finish"))
        {
            //到达出口
            GameManager.gameManagerInstace.isWin = true;
            mazeGameGroup.DoMazeGameFinish();
        }
    }
}
