using NetSocket;
using NetSocket.Request;

/// <summary>
/// 聊天数据: 发送聊天消息, 收到的聊天消息交给聊天面板
/// </summary>
public class ChatData
{
    /// <summary>
    /// 发送聊天 tp: 频道 (7 组队招募), tocid: 私聊对象, voice: 语音消息
    /// </summary>
    public void chat_msg(uint tp, string msg, uint tocid, bool voice)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        c2s_chat_msg request = new c2s_chat_msg();
        request.tp = tp;
        request.msg = msg;
        request.cid = tocid;
        request.voice = voice;
        NetworkManager.ClientHandle.Send(request);
    }

    public void OnChatMsg(s2c_chat_msg data)
    {
        if (GUIManager.chattingroomPanel != null)
        {
            GUIManager.chattingroomPanel.ShowChatMessage(data);
        }
    }
}
