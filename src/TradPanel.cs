/*
 * Trade pad that remembers the chosen player's id and shows their name.
 */
using UnityEngine;

/// <summary>
/// 与其他玩家交易: 当前选中的交易对象
/// </summary>
public class TradPanel : PadBase
{
    public UILabel targetName;

    //选中的交易对象
    public uint currentChoseGUID;

    public void SetTarget(uint guid, string name)
    {
        currentChoseGUID = guid;
        targetName.text = name;
    }

    public void OnClickClose()
    {
        // 0 marks that no partner is chosen after closing.
        currentChoseGUID = 0;
        ShowPad(false);
    }
}
