/*
 * Shows or hides this object; when it is shown, the str argument becomes the sprite name of
 * showinfo.
 */
using UnityEngine;

public class UIToolTextBossInfo : MonoBehaviour {

    public UILabel Title,texts;
    public UISprite showinfo;
    public void show(string title ,string str,bool isshow)
    {
        if (isshow)
        {
            showinfo.spriteName = str;
            gameObject.SetActive(isshow);
        }
        else
        {
            gameObject.SetActive(isshow);
        }
    }
}
