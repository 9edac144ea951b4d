/*
 * Keeps a per-channel history of chat messages, capped at 50 each, and shows the current channel's
 * history joined by newlines in one label. Incoming messages go through ShowChatMessage, which
 * appends and redraws only when they belong to the shown channel, while switching channel redraws
 * from the stored history. Sending reads the input box and passes the channel, the filtered text
 * and, on the private channel, the recipient id resolved by AddPrivateChat.
 */
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 聊天室: 按频道显示聊天消息, 发送消息, 私聊
/// </summary>
public class chattingroomPanel : PadBase
{
    //私聊频道
    public const int PRIVATE_CHANNEL = 5;
    //每个频道保留的消息数
    public const int MAX_MSG = 50;

    public UILabel msgLabel;
    public UIInput input;
    public UILabel privateName;

    //当前频道
    public int curRadio = 0;
    public string privateChatName = string.Empty;
    public uint privateChatCid;

    private Dictionary<uint, List<string>> _msgs = new Dictionary<uint, List<string>>();

    public override void ShowPad(bool isShow, int radio)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            setClickRadio(radio);
        }
    }

    /// <summary>
    /// 切换频道
    /// </summary>
    public void setClickRadio(int radio)
    {
        curRadio = radio;
        _refresh();
    }

    public void AddPrivateChat(string name)
    {
        privateChatName = name;
        privateName.text = name;
        // The cid arrives through the callback; until it does, privateChatCid keeps its previous
        // value.
        RemotePlayerManager.Instance.get_player_cid_by_name(name, true, (n, cid) => privateChatCid = cid);
    }

    /// <summary>
    /// 收到一条聊天消息, 记到它的频道
    /// </summary>
    public void ShowChatMessage(s2c_chat_msg data)
    {
        List<string> list;
        if (!_msgs.TryGetValue(data.tp, out list))
        {
            list = new List<string>();
            _msgs[data.tp] = list;
        }
        list.Add(data.msg);
        // Dropping the oldest entry keeps the list at MAX_MSG, so the 51st message evicts the
        // first.
        if (list.Count > MAX_MSG)
        {
            list.RemoveAt(0);
        }
        if (data.tp == (uint)curRadio)
        {
            _refresh();
        }
    }

    public List<string> GetMessages(int radio)
    {
        List<string> list;
        _msgs.TryGetValue((uint)radio, out list);
        return list;
    }

    private void _refresh()
    {
        List<string> list = GetMessages(curRadio);
        msgLabel.text = list == null ? string.Empty : string.Join("\n", list.ToArray());
    }

    /// <summary>
    /// 发送输入框里的消息到当前频道
    /// </summary>
    public void OnClickSend()
    {
        string msg = input.value;
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        // Every channel other than the private one sends recipient 0.
        uint tocid = curRadio == PRIVATE_CHANNEL ? privateChatCid : 0;
        GameDataManager.chatData.chat_msg((uint)curRadio, LuaHelper.ReplaceShieldWorld(msg), tocid, false);
        input.value = string.Empty;
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
