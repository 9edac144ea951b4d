/*
 * Shows a state's name and description from the language tables beside the clicked icon.
 */
using Cross;
using UnityEngine;

/// <summary>
/// 状态(BUFF)说明, 显示在点击的图标旁
/// </summary>
public class UIToolBuffTip : MonoBehaviour
{
    public UILabel buffName;
    public UILabel buffDesc;

    public msg_state_par curState;

    public void ShowData(bool isShow, msg_state_par o, Transform pos)
    {
        // The state is stored before the visibility check, so hiding with a null state clears it.
        curState = o;
        if (!isShow || o == null)
        {
            gameObject.SetActive(false);
            return;
        }
        buffName.text = SystemManager.database.GetLanguagePark("statename", o.id.ToString());
        buffDesc.text = SystemManager.database.GetLanguagePark("statedesc", o.id.ToString());
        if (pos != null)
        {
            // Without a pos, the tip keeps its last position.
            transform.position = pos.position;
        }
        gameObject.SetActive(true);
    }
}
