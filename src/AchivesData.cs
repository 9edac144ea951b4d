/*
 * Keeps the earned titles and each character's worn fashion title, sends wear and remove requests,
 * and applies the server's replies to PlayerManager and the bag panel. Requests change nothing
 * locally; state changes only in OnGetArchivesRes and OnCurArchiveChange. The local character's
 * fashion title is also saved to PlayerPrefs, so changToMyOldAchive can wear it again when the
 * in-memory map has no entry.
 */
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 成就(称号)数据: 已获得的称号, 佩戴/卸下, 时装称号
/// </summary>
public class AchivesData
{
    protected List<msg_achives> _achives = new List<msg_achives>();
    /// <summary>
    /// Keyed by character cid; a missing entry reads as 0, meaning none.
    /// </summary>
    protected Dictionary<uint, uint> _fashionid = new Dictionary<uint, uint>();      //各角色佩戴的时装称号

    /// <summary>
    /// 已获得的称号
    /// </summary>
    public List<msg_achives> GetAchives()
    {
        return _achives;
    }

    /// <summary>
    /// 佩戴(on 为 false 时卸下)称号
    /// </summary>
    public void set_cur_archive(uint id, bool on = true)
    {
        c2s_set_cur_archive msg = new c2s_set_cur_archive();
        msg.id = id;
        msg.on = on;
        NetworkManager.ClientHandle.Send(msg);
    }

    public uint GetFashionid(uint cid)
    {
        uint id;
        if (_fashionid.TryGetValue(cid, out id))
        {
            return id;
        }
        return 0;
    }

    public void SetFashionid(uint cid, uint id)
    {
        _fashionid[cid] = id;
        // Only the local character's title is persisted, under the fashionid key.
        if (PlayerManager.characterInfo != null && cid == PlayerManager.characterInfo.cid)
        {
            PlayerPrefs.SetInt("fashionid", (int)id);
        }
    }

    /// <summary>
    /// 切换地图后重新戴上自己的时装称号
    /// </summary>
    public void changToMyOldAchive()
    {
        uint id = GetFashionid(PlayerManager.characterInfo.cid);
        if (id == 0)
        {
            // Falls back to the value saved in PlayerPrefs, which reads as 0 if it was never
            // saved.
            id = (uint)PlayerPrefs.GetInt("fashionid");
        }
        // Sends a request only when the title is not already active, so an already worn title is
        // not requested again.
        if (id > 0 && PlayerManager.Instance != null && !PlayerManager.Instance.GetActAchives().Contains(id))
        {
            set_cur_archive(id);
        }
    }

    public void OnGetArchivesRes(s2c_get_archives_res data)
    {
        // A missing list becomes empty so later readers never see null.
        _achives = data.achives != null ? data.achives : new List<msg_achives>();
        if (PlayerManager.Instance != null && data.acts != null)
        {
            PlayerManager.Instance.initAchives(data.acts);
        }
        GUIManager.BagPanel.AddAchives(_achives);
    }

    /// <summary>
    /// 佩戴的称号改变
    /// </summary>
    public void OnCurArchiveChange(s2c_cur_archive_change data)
    {
        // Fashion titles are tracked for every character, and taking one off stores 0.
        if (LoadConfigManager.clientGeneralConfig.IsFashionAchid((int)data.id))
        {
            SetFashionid(data.cid, data.on ? data.id : 0);
        }
        // Only the local character's change updates the head title and the bag's title page.
        if (PlayerManager.Instance == null || data.cid != PlayerManager.characterInfo.cid)
        {
            return;
        }
        //头顶称号和背包的称号页跟着变
        if (data.on)
        {
            PlayerManager.Instance.AddAchive(data.id);
            GUIManager.BagPanel.ActiveAchive(data.id);
        }
        else
        {
            PlayerManager.Instance.RemoveAchive(data.id);
            GUIManager.BagPanel.DeactiveAchive(data.id);
        }
    }
}
