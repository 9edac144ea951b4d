/*
 * Player action menu. Show stores the target cid and name, the allowed actions and a close
 * callback, and lists the action texts. OnClickBtn runs the chosen action against that target
 * through the team, buddy, chat or player-info services, then closes. Closing runs the stored
 * callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家操作菜单: 查看信息, 加好友, 私聊, 组队, 提升队长, 踢出队伍, 拉黑
/// </summary>
public class UIToolCheckInfoTip : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel btnsLabel;

    public uint curCid;
    public string curName;
    public List<UIToolTipManager.TipsEnum> btns = new List<UIToolTipManager.TipsEnum>();

    private Action _onClose;

    public void Show(List<UIToolTipManager.TipsEnum> BtnName, string name, uint cid, bool IsShow, Action OnClose)
    {
        // Hiding this way keeps the earlier target and callback, and does not run the callback.
        if (!IsShow)
        {
            gameObject.SetActive(false);
            return;
        }
        btns = BtnName ?? new List<UIToolTipManager.TipsEnum>();
        curName = name;
        curCid = cid;
        _onClose = OnClose;
        nameLabel.text = name;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < btns.Count; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            // Each action's text comes from the checkinfo table, keyed by the enum name.
            sb.Append(SystemManager.database.GetLanguagePark("checkinfo", btns[i].ToString()));
        }
        btnsLabel.text = sb.ToString();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击一个操作
    /// </summary>
    public void OnClickBtn(UIToolTipManager.TipsEnum btn)
    {
        switch (btn)
        {
            case UIToolTipManager.TipsEnum.lookInfo:
                RemotePlayerManager.Instance.GetPlayerInfoByCid(curCid, GUIManager.RoleInfoPanel.setVlaue, 1, false, false);
                break;
            case UIToolTipManager.TipsEnum.addFriend:
                GameDataManager.buddyData.add_buddy(curCid);
                break;
            case UIToolTipManager.TipsEnum.privateChat:
                // The chat pad is opened on the private channel before the conversation with this
                // player is added.
                GUIManager.chattingroomPanel.ShowPad(true, chattingroomPanel.PRIVATE_CHANNEL);
                GUIManager.chattingroomPanel.AddPrivateChat(curName);
                break;
            case UIToolTipManager.TipsEnum.addTeam:
                GameDataManager.teamData.invite_join_team(curCid, curName);
                break;
            case UIToolTipManager.TipsEnum.promoteToCap:
                GameDataManager.teamData.change_team_leader(curCid);
                break;
            case UIToolTipManager.TipsEnum.kickTeam:
                GameDataManager.teamData.kick_team_member(curCid);
                break;
            case UIToolTipManager.TipsEnum.addBlack:
                // Blacklisting goes through the same add_buddy call, using the bad-friend type.
                GameDataManager.buddyData.add_buddy(curCid, (uint)AddFriendType.PLAYER_TYPE_BADFRIEND);
                break;
        }
        // Every click closes the menu, including enum values that have no case.
        OnClickClose();
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
        if (_onClose != null)
        {
            Action act = _onClose;
            // The callback is cleared before the call, so it runs only once even if it closes the
            // menu again.
            _onClose = null;
            act();
        }
    }
}
