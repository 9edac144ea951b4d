/*
 * Panel for inviting online friends to the team. Opening it asks the buddy data to query online
 * friends, then rebuilds the list from the friend list, keeping only entries whose online is
 * non-zero. friends keeps those entries in display order, so the index given to OnClickInvite
 * matches the line of the name in listLabel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 邀请好友入队: 在线好友列表
/// </summary>
public class UIToolInvitePanel : MonoBehaviour
{
    public UILabel listLabel;
    public GameObject noLabel;

    public List<msg_buddy> friends = new List<msg_buddy>();

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (isShow)
        {
            // SetFriendList runs right after the query, so it reads whatever friend list the buddy
            // data holds at that moment.
            GameDataManager.buddyData.queryAllOnlineBuddy();
            SetFriendList();
        }
    }

    /// <summary>
    /// 刷新在线好友
    /// </summary>
    public void SetFriendList()
    {
        friends = new List<msg_buddy>();
        List<msg_buddy> list = GameDataManager.buddyData.getBuddyList((uint)AddFriendType.PLAYER_TYPE_FRIEND);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].online == 0)
                {
                    continue;
                }
                friends.Add(list[i]);
                // A newline goes before every name but the first, so there is no trailing break;
                // e.g. A and B online give "A\nB".
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append(list[i].name);
            }
        }
        listLabel.text = sb.ToString();
        noLabel.SetActive(friends.Count == 0);
    }

    /// <summary>
    /// 邀请第index个在线好友
    /// </summary>
    public void OnClickInvite(int index)
    {
        // An out-of-range index does nothing, and so does any index when no friend is online.
        if (index < 0 || index >= friends.Count)
        {
            return;
        }
        GameDataManager.teamData.invite_join_team(friends[index].fcid, friends[index].name);
    }

    public void OnClickClose()
    {
        Show(false);
    }
}
