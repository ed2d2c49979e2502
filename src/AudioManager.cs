using UnityEngine;

/// <summary>
/// 声音管理
/// </summary>
public class AudioManager : MonoBehaviour
{
}
