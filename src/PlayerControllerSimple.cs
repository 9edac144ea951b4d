/*
 * Records the latest awakened instance in a static handle and caches its transform, so other code
 * can read its facing without a lookup.
 */
using UnityEngine;

//编辑相机曲线时使用的简易角色：提供朝向参考
public class PlayerControllerSimple : MonoBehaviour
{
    private static PlayerControllerSimple _instance;
    public Transform CacheTrans;

    public static PlayerControllerSimple Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        CacheTrans = transform;
    }

    void OnDestroy()
    {
        // Clears the handle only if it still points here, so destroying an older instance does not
        // wipe a newer one.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
