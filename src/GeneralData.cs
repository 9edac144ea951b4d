/*
 * Keeps the client's copy of the quickbar configuration and sends pk-state and quickbar-save
 * requests through NetworkManager.ClientHandle. A pk-state change pushed by the server is written
 * into PlayerManager.characterInfo.
 */
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 通用数据: pk状态, 客户端配置(快捷栏)
/// </summary>
public class GeneralData
{
    protected List<msg_quickbar> _clientConf = new List<msg_quickbar>();

    /// <summary>
    /// Returns the stored list itself, not a copy, so a caller that edits it edits the stored
    /// configuration.
    /// </summary>
    public List<msg_quickbar> clientConf
    {
        get
        {
            return _clientConf;
        }
    }

    /// <summary>
    /// 设置pk状态 tp: 1 设置模式, pk_state: 模式
    /// </summary>
    public void SendPKState(uint tp, uint pk_state)
    {
        c2s_set_pk_state msg = new c2s_set_pk_state();
        msg.tp = tp;
        msg.pk_state = pk_state;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 保存客户端配置(快捷栏)到本地数据
    /// </summary>
    public void SetClientConf(List<msg_quickbar> conf)
    {
        // The incoming list is copied, so later edits to the caller's list do not reach the stored
        // configuration; a null conf throws in the List constructor.
        _clientConf = new List<msg_quickbar>(conf);
    }

    /// <summary>
    /// 快捷栏保存到服务器
    /// </summary>
    public void SendSaveQuickbar(List<msg_quickbar> quickbar)
    {
        c2s_save_quickbar msg = new c2s_save_quickbar();
        msg.quickbar = new List<msg_quickbar>(quickbar);
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 自己的pk状态改变
    /// </summary>
    public void OnPkStateChange(s2c_pk_state_change data)
    {
        // If the character is not loaded yet, the change is dropped and not kept for later.
        if (PlayerManager.characterInfo != null)
        {
            PlayerManager.characterInfo.pk_state = data.pk_state;
        }
    }
}
