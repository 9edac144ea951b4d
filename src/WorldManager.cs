/*
 * Holds the scene's UI camera and control layer, exposes the most recently awakened instance as a
 * static singleton, and shows or hides the control layer and the joystick together.
 */
using UnityEngine;

//游戏世界的界面根：UI摄像机、操控层(摇杆)
public class WorldManager : MonoBehaviour
{
    private static WorldManager _instance;

    public static WorldManager Instance
    {
        get { return _instance; }
    }

    public Camera UiCamera;
    public GameObject controlmanager;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        // Cleared only while this object is still the registered one, so destroying an older
        // instance leaves a newer one in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void ShowJoyStick(bool isShow)
    {
        if (controlmanager != null && controlmanager.activeSelf != isShow)
        {
            controlmanager.SetActive(isShow);
        }
        if (ETCJoystick.Instance != null && ETCJoystick.Instance.gameObject.activeSelf != isShow)
        {
            ETCJoystick.Instance.gameObject.SetActive(isShow);
        }
    }
}
