/*
 * Shows the player's current PK mode and sends a mode change chosen by button.
 */
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 切换PK模式: 0 和平 1 阵营 2 全体
/// </summary>
public class UIToolChangePK : MonoBehaviour
{
    public UILabel curMode;

    public void showPad(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (isShow && PlayerManager.characterInfo != null)
        {
            curMode.text = SystemManager.database.GetLanguagePark("pkstate", PlayerManager.characterInfo.pk_state.ToString());
        }
    }

    public void OnClickMode(GameObject go)
    {
        uint mode;
        // The clicked button's name is the mode number. A non-numeric name sends nothing, and the
        // pad closes either way.
        if (uint.TryParse(go.name, out mode))
        {
            c2s_set_pk_state msg = new c2s_set_pk_state();
            msg.pk_state = mode;
            NetworkManager.ClientHandle.Send(msg);
        }
        showPad(false);
    }
}
