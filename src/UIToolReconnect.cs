/*
 * Reconnect notice. Showing it reloads its text from the language table, and hiding it only
 * deactivates the panel.
 */
using UnityEngine;

/// <summary>
/// 断线重连提示
/// </summary>
public class UIToolReconnect : MonoBehaviour
{
    public UILabel tipLabel;

    public void Show(bool isShow)
    {
        if (isShow)
        {
            tipLabel.text = SystemManager.database.GetLanguagePark("systembox", "reconnect");
        }
        gameObject.SetActive(isShow);
    }
}
