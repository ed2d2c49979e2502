/*
 * Smoothly follows a target on the X and Z axes during play, and sets fixed camera poses for the
 * start and maze screens.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{

    public GameObject follow_target;        //跟随谁
    public Vector3 follow_offset;       //与跟随谁的位置偏移值
    public float move_speed = 2; //镜头平滑移动所用到的参数
    private Vector3 current_vel;

    private void Awake()
    {

    }
    void FixedUpdate()
    {
        // Following runs only while the state is Game, so the poses set by the Init methods stay
        // put on menus. The camera height comes from the offset alone, not from the target. With a
        // 0.02 s fixed step and move_speed 2, the lerp factor is 0.04, so each physics step covers
        // 4% of the remaining distance.
        if (follow_target != null && GameManager.gameManagerInstace.gameState == enGameStatus.Game)
        {
            //计算出相机的新位置
            Vector3 target_pos = new Vector3(follow_target.transform.position.x + follow_offset.x,
                                              follow_offset.y,
                                              follow_target.transform.position.z + follow_offset.z);

            //把相机挪移到新的位置，相机位置一定要和战场保存一个相对的距离，不然跟随的角度就不正确了
            //同时增加一个线性插值计算，让相机看起来比较平滑
            transform.position = Vector3.Lerp(transform.position, target_pos, Time.fixedDeltaTime * move_speed);
        }
    }
    public void InitCameraStartPanel()
    {
        transform.localPosition = new Vector3(0, 32, -7.5f);
        transform.localRotation = Quaternion.identity;
    }
    public void InitCameraMazePanel()
    {
        transform.localPosition = new Vector3(0, 31, -15f);
        transform.localRotation = Quaternion.Euler(new Vector3(45f, 0f, 0f));
    }
}
