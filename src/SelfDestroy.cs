using UnityEngine;

/// <summary>
/// Removes its object three seconds after it starts.
/// </summary>
public class SelfDestroy : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        GameObject.Destroy(this.gameObject, 3);
    }
}
