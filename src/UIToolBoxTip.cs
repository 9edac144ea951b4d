/*
 * A sure/cancel box: Show activates it, fills both labels and stores the callbacks, and each click
 * handler hides the box before invoking its stored callback, if there is one.
 */
using UnityEngine;

public class UIToolBoxTip : MonoBehaviour
{
    public UILabel titleName;
    public UILabel labTitle;

    private event System.Action ActionOnSure;
    private event System.Action ActionOnCancel;

    public void Show(string name, string title, System.Action sure=null, System.Action cancel=null)
    {
        this.gameObject.SetActive(true);
        titleName.text = name;
        labTitle.text = title;
        // Plain assignment replaces any callbacks from an earlier Show, so only the latest pair
        // can fire.
        ActionOnSure = sure;
        ActionOnCancel = cancel;
    }

    public void OnClickSure()
    {
        this.gameObject.SetActive(false);
        if (ActionOnSure != null)
        { 
            ActionOnSure();
        }
    }

    public void OnClickCancel() 
    {
        this.gameObject.SetActive(false);
        if (ActionOnCancel != null)
        {
            ActionOnCancel();
        }
    }
}
