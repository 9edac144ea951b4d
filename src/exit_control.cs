/*
 * Handles exit requests from the Escape key or from ShowExit. Either one closes every open PadBase
 * pad, or, when none are open, asks for confirmation through the toolbox and quits the application
 * once the player accepts.
 */
using UnityEngine;

public class exit_control : MonoBehaviour
{
    public UIToolBoxTip toolbox;
    static exit_control _instance;
    public static exit_control instance { get { return _instance; } }

    void Awake()
    {
        // A newer instance replaces the older one. Destroy removes only the old component, not its
        // GameObject.
        if (_instance != null)
        {
            Destroy(_instance);
            _instance = null;
        }
        _instance = this;
    }
    
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Without a toolbox, Escape does nothing at all, while ShowExit still closes open
            // pads.
            if (toolbox != null)
            {
                if (PadBase.activePadBaseList.Count > 0)
                {
                    for (int i = 0; i < PadBase.activePadBaseList.Count; ++i)
                    {
                        PadBase.activePadBaseList[i].ShowPad(false);
                    }
                }
                else
                {
                    toolbox.Show(string.Empty, SystemManager.database.GetLanguagePark("gameleave", "1"), () => { Application.Quit(); }, null);
                }
            }
        }
    }

    public void ShowExit()
    {
        if (PadBase.activePadBaseList.Count > 0)
        {
            for (int i = 0; i < PadBase.activePadBaseList.Count; ++i)
            {
                PadBase.activePadBaseList[i].ShowPad(false);
            }
        }
        else if (toolbox != null)
            toolbox.Show(string.Empty, SystemManager.database.GetLanguagePark("gameleave", "1"), () => { Application.Quit(); }, null);
    }
}
