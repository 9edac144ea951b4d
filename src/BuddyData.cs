/*
 * Keeps the client's copy of the friend, enemy and bad-friend lists, plus two lists of players who
 * have asked to befriend the local player or have been recommended. Requests go to the server
 * through NetworkManager.ClientHandle, and the reply handlers (setBuddyList, getOLBuddy, addBuddy,
 * becomeBuddy) rewrite these lists and refresh the friend panel. When a list arrives with any
 * online value of -1, the online status is requested before the UI is refreshed, and getOLBuddy
 * later writes 1 or 0 into the matching entries. The three relation lists stay null until
 * setBuddyList fills them.
 */
using System;
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;
using LitJson;
using XLua;

public class BuddyData
{
    /// <summary>
    /// Null until setBuddyList receives type 1, so readers such as isBuddyInList and getBuddyList
    /// check for null first.
    /// </summary>
    protected List<msg_buddy> buddy_friend_list;
    /// <summary>
    /// Null until setBuddyList receives type 3.
    /// </summary>
    protected List<msg_buddy> buddy_badFriend_list;
    /// <summary>
    /// Null until setBuddyList receives type 2.
    /// </summary>
    protected List<msg_buddy> buddy_enemy_list;
    /// <summary>
    /// Players shown as incoming or recommended requests; the newest incoming request is placed at
    /// index 0.
    /// </summary>
    protected List<msg_buddy> becomeBuddy_list;
    /// <summary>
    /// Every player built by onGetPlyModeChallengeInfoRes is added here and never removed by this
    /// class, so it can hold the same fcid more than once.
    /// </summary>
    protected List<msg_buddy> addFriend_list;
    [XLua.DoNotGen]
    public BuddyData()
    {
        // Only these two lists are created here; the relation lists wait for server data.
        becomeBuddy_list = new List<msg_buddy>();
        addFriend_list = new List<msg_buddy>();

    }
    /// <summary>
    /// Looks in addFriend_list, not becomeBuddy_list, and matches on fcid alone.
    /// </summary>
    private bool isAddbecomeBuddy(msg_buddy buddyData)
    {
        for (int i = 0; i < addFriend_list.Count; i++)
        {
            if (buddyData.fcid == addFriend_list[i].fcid)
            {
                return true;
            }
        }
        return false;
    }
    protected bool _bIsRegProcessForQueryOlBuddy = false;
    //增加好友
    [XLua.BlackList]
    public void addBuddy(s2c_add_buddy_res buddyData)
    {

        // A recommendation reply replaces becomeBuddy_list with the old addFriend_list entries
        // followed by the new players, leaving out anyone who is already a friend.
        if (buddyData.type == AddFriendType.PLAYER_WITH_BEEN_COMMEND_FRIEND && buddyData.plys.Count > 0)
        {
            List<msg_buddy> temp_list = new List<msg_buddy>();
            for (int i = 0; i < addFriend_list.Count; i++)
            {
                temp_list.Add(addFriend_list[i]);
            }
            // Example: addFriend_list holds fcid 10 and plys are 10, 20 and 30, with 30 already a
            // friend; temp_list becomes 10, 20, 30, then 10, 20 after the friend filter.
            for (int i = 0; i < buddyData.plys.Count; i++)
            {
                if (!isAddbecomeBuddy(buddyData.plys[i]))
                {
                    temp_list.Add(buddyData.plys[i]);
                }
            }

            temp_list = removeDuplicateFriend(temp_list);
            // When nothing is left, the old becomeBuddy_list and panel stay as they were.
            if (temp_list.Count != 0)
            {
                becomeBuddy_list = temp_list;
                GUIManager.FriendPanel.UpdatePanel();
            }
            return;
        }
        // Replies of any other type carry a single player in buddy, and an empty one is ignored.
        if (buddyData.buddy == null) return;
        switch (buddyData.type)
        {
            case 1:
                buddy_friend_list.Add(buddyData.buddy);
                break;
            case 2:
                buddy_enemy_list.Add(buddyData.buddy);
                break;
            case 3:
                buddy_badFriend_list.Add(buddyData.buddy);
                break;
        }
        //根据cid移除掉成为好友的玩家 
        {
            if (becomeBuddy_list != null)
            {
                // Only the first entry with this fcid is removed, since the loop breaks right
                // after RemoveAt.
                for (int i = 0; i < becomeBuddy_list.Count; i++)
                {
                    if (becomeBuddy_list[i].fcid == buddyData.buddy.fcid)
                    {
                        becomeBuddy_list.RemoveAt(i);
                        break;
                    }

                }
            }


        }
        GUIManager.FriendPanel.UpdatePanel();
        GUIManager.CopyEndPanel.UpdateFriendMsg();
        GUIManager.CopyEndPanel.SetButtonState();
        if (UIToolTipManager.Instance != null)
        {
            UIToolTipManager.Instance.ToolInvitePanelTip.SetFriendList();
        }
    }

    //查询所有好友
    [XLua.BlackList]
    public void queryAllOnlineBuddy()
    {
        // Sends three separate requests; each reply goes through getOLBuddy with its own type.
        get_buddy_ol(AddFriendType.PLAYER_TYPE_FRIEND);
        get_buddy_ol(AddFriendType.PLAYER_TYPE_ENEMY);
        get_buddy_ol(AddFriendType.PLAYER_TYPE_BADFRIEND);
    }
    void get_buddy_ol(uint type)
    {
        c2s_get_buddy_ol sendMsg = new c2s_get_buddy_ol();
        sendMsg.type = type;
        NetworkManager.ClientHandle.Send(sendMsg);
    }
    //删除好友
    [XLua.BlackList]
    public void rmvBuddy(uint fcid, uint type)
    {
        switch (type)
        {
            case 1:
                for (int i = 0; i < buddy_friend_list.Count; i++)
                {
                    msg_buddy buddyData = buddy_friend_list[i];
                    if (buddyData.fcid == fcid)
                    {
                        buddy_friend_list.RemoveAt(i);
                        break;
                    }
                }
                break;
            case 2:
                for (int i = 0; i < buddy_enemy_list.Count; i++)
                {
                    msg_buddy buddyData = buddy_enemy_list[i];
                    if (buddyData.fcid == fcid)
                    {
                        buddy_enemy_list.RemoveAt(i);
                        break;
                    }
                }
                break;
            case 3:
                for (int i = 0; i < buddy_badFriend_list.Count; i++)
                {
                    msg_buddy buddyData = buddy_badFriend_list[i];
                    if (buddyData.fcid == fcid)
                    {
                        buddy_badFriend_list.RemoveAt(i);
                        break;
                    }
                }
                break;
            default:
                break;
        }
        GUIManager.FriendPanel.UpdatePanel();
    }
    //设置好友列表
    [XLua.BlackList]
    public void setBuddyList(s2c_get_buddy_res buddyData)
    {
        // Replaces the whole list for this type with the list object from the message, so later
        // edits here also change that message's list.
        switch (buddyData.type)
        {
            case 1:
                buddy_friend_list = buddyData.buddy;
                // When any entry has online == -1, an online-status request is sent and the method
                // returns, so the panel refresh below is skipped for this reply.
                if (!_checkGetDataIsHaveOnlineStatus((int)AddFriendType.PLAYER_TYPE_FRIEND, buddy_friend_list))
                {
                    return;
                }

                break;
            case 2:
                buddy_enemy_list = buddyData.buddy;
                if (!_checkGetDataIsHaveOnlineStatus((int)AddFriendType.PLAYER_TYPE_ENEMY, buddy_enemy_list))
                {
                    return;
                }

                break;
            case 3:
                buddy_badFriend_list = buddyData.buddy;
                if (!_checkGetDataIsHaveOnlineStatus((int)AddFriendType.PLAYER_TYPE_BADFRIEND, buddy_badFriend_list))
                {
                    return;
                }

                break;
            default:
                break;
        }
        GUIManager.FriendPanel.UpdatePanel();
        if (UIToolTipManager.Instance != null)
        {
            UIToolTipManager.Instance.ToolInvitePanelTip.SetFriendList();
        }
    }

    //被成为好友
    [XLua.BlackList]
    public void becomeBuddy(s2c_become_buddy becomeBuddyData)
    {
        if (!isBuddyInList((uint)AddFriendType.PLAYER_TYPE_FRIEND, becomeBuddyData.cid))
        {
            RemotePlayerManager.Instance.GetPlayerInfoByCid(becomeBuddyData.cid, onGetPlyModeChallengeInfoRes);
        }
    }

    /// <summary>
    /// Builds a msg_buddy from the player info reply and puts it first in becomeBuddy_list,
    /// dropping any older entry with the same cid. Example: with becomeBuddy_list holding fcid 5
    /// then 7 and data.cid 7, the result is the new 7 followed by 5.
    /// </summary>
    private void onGetPlyModeChallengeInfoRes(uint cid, s2c_query_ply_info_res data)
    {
        List<msg_buddy> new_list = new List<msg_buddy>();
        {
            msg_buddy newInfo = new msg_buddy();
            newInfo.name = data.name;
            newInfo.fcid = data.cid;
            newInfo.camp = data.camp;
            newInfo.lvl = data.level;
            newInfo.carr = data.carr;
            newInfo.carrlvl = data.carrlvl;
            newInfo.combpt = data.combpt;
            newInfo.isAddfriend = true;
            addFriend_list.Add(newInfo);
            new_list.Add(newInfo);
        }
        for (int i = 0; i < becomeBuddy_list.Count; i++)
        {
            if (becomeBuddy_list[i].fcid != data.cid)
            {
                new_list.Add(becomeBuddy_list[i]);
            }
        }
        becomeBuddy_list = new_list;
        GUIManager.FriendPanel.UpdatePanel();
    }

    //查看在线好友
    [XLua.BlackList]
    public void getOLBuddy(s2c_get_buddy_ol_res buddyData)
    {
        switch (buddyData.type)
        {
            case 1:
                // Nested loops cost reply count times list count comparisons; every matching entry
                // is updated, not just the first.
                for (int i = 0; i < buddyData.buddy.Count; i++)
                {
                    for (int j = 0; j < buddy_friend_list.Count; j++)
                    {
                        if (buddyData.buddy[i].fcid == buddy_friend_list[j].fcid)
                        {
                            buddy_friend_list[j].online = changeOnlineToInt(buddyData.buddy[i].online);
                        }
                    }
                }
                break;
            case 2:
                for (int i = 0; i < buddyData.buddy.Count; i++)
                {
                    for (int j = 0; j < buddy_enemy_list.Count; j++)
                    {
                        if (buddyData.buddy[i].fcid == buddy_enemy_list[j].fcid)
                        {
                            buddy_enemy_list[j].online = changeOnlineToInt(buddyData.buddy[i].online);
                        }
                    }
                }
                break;
            case 3:
                for (int i = 0; i < buddyData.buddy.Count; i++)
                {
                    for (int j = 0; j < buddy_badFriend_list.Count; j++)
                    {
                        if (buddyData.buddy[i].fcid == buddy_badFriend_list[j].fcid)
                        {
                            buddy_badFriend_list[j].online = changeOnlineToInt(buddyData.buddy[i].online);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }
    //转换function
    private bool changeOnlineToBool(int online)
    {
        if (online < 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    //转换function
    private int changeOnlineToInt(bool online)
    {
        if (online)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    //查看现在在线好友数
    [XLua.BlackList]
    public uint getOLBuddyCnt(uint type)
    {
        List<msg_buddy> temp = new List<msg_buddy>();
        switch (type)
        {
            case (uint)AddFriendType.PLAYER_TYPE_FRIEND:
                temp = buddy_friend_list;
                break;
            case (uint)AddFriendType.PLAYER_TYPE_ENEMY:
                temp = buddy_enemy_list;
                break;
            case (uint)AddFriendType.PLAYER_TYPE_BADFRIEND:
                temp = buddy_badFriend_list;
                break;
        }
        uint OLBuddyCnt = 0;
        for (int i = 0; i < temp.Count; i++)
        {
            msg_buddy tBuddy = temp[i];
            if (tBuddy.online == 1)
            {
                OLBuddyCnt++;
            }
        }
        return OLBuddyCnt;
    }
    //查看好友总数
    [XLua.BlackList]
    public int getBuddyCnt(uint type)
    {
        switch (type)
        {
            case (uint)AddFriendType.PLAYER_TYPE_FRIEND:
                return buddy_friend_list.Count;
            case (uint)AddFriendType.PLAYER_TYPE_ENEMY:
                return buddy_enemy_list.Count;
            case (uint)AddFriendType.PLAYER_TYPE_BADFRIEND:
                return buddy_badFriend_list.Count;
        }
        return 0;
    }

    /// <summary>
    /// Sorts the stored list in place each time it is called, so the order callers see can change
    /// between calls. It sorts by level, then by online value with the higher value first. A null
    /// list sends a server request for that type and returns null for now.
    /// </summary>
    public List<msg_buddy> getBuddyList(uint type)
    {
        switch (type)
        {
            case (uint)AddFriendType.PLAYER_TYPE_FRIEND:
                if (buddy_friend_list != null)
                {
                    buddy_friend_list.Sort((small, big) => { return small.lvl.CompareTo(big.lvl); });
                    buddy_friend_list.Sort((small, big) => { return big.online.CompareTo(small.online); });
                    return buddy_friend_list;
                }
                else
                {
            
                    c2sGetBuddy((uint)AddFriendType.PLAYER_TYPE_FRIEND);
                    return null;
                }
            case (uint)AddFriendType.PLAYER_TYPE_ENEMY:
                if (buddy_enemy_list != null)
                {
                    buddy_enemy_list.Sort((small, big) => { return small.lvl.CompareTo(big.lvl); });
                    buddy_enemy_list.Sort((small, big) => { return big.online.CompareTo(small.online); });
                    return buddy_enemy_list;
                }
                else
                {
                    c2sGetBuddy((uint)AddFriendType.PLAYER_TYPE_ENEMY);
                    return null;
                }
            case (uint)AddFriendType.PLAYER_TYPE_BADFRIEND:
                if (buddy_badFriend_list != null)
                {
                    buddy_badFriend_list.Sort((small, big) => { return small.lvl.CompareTo(big.lvl); });
                    buddy_badFriend_list.Sort((small, big) => { return big.online.CompareTo(small.online); });
                    return buddy_badFriend_list;
                }
                else
                {
                    c2sGetBuddy((uint)AddFriendType.PLAYER_TYPE_BADFRIEND);
                    return null;
                }
        }
        return null;
    }

    //向服务器请求好友列表(from=>type)
    public void c2sGetBuddy(uint type)
    {
        c2s_get_buddy sendMsg = new c2s_get_buddy();
        sendMsg.type = type;
        NetworkManager.ClientHandle.Send(sendMsg);
    }

    //查看申请列表
    [XLua.BlackList]
    public List<msg_buddy> getaddFriendList()
    {
        return addFriend_list;
    }
    //查看被申请列表
    [XLua.BlackList]
    public List<msg_buddy> getBecomeBuddyList()
    {
        return becomeBuddy_list;
    }
    //切换数据格式
    [XLua.BlackList]
    protected void _buddyDataArrange(s2c_get_buddy_res f_obj, Dictionary<uint, msg_buddy> t_obj)
    {
        List<msg_buddy> stmp = f_obj.buddy;
        for (int i = 0; i < stmp.Count; i++)
        {
            stmp[i].type = f_obj.type;
            t_obj[stmp[i].fcid] = stmp[i];
        }
    }
    /// <summary>
    /// Returns false after sending a single request at the first entry with online == -1. Returns
    /// true for a null or empty list, or when every entry has a status.
    /// </summary>
    protected bool _checkGetDataIsHaveOnlineStatus(int type, List<msg_buddy> obj)
    {
        if (obj != null)
        {
            for (int i = 0; i < obj.Count; i++)
            {
                msg_buddy temp = obj[i];
                if (temp.online == -1)
                {
                    c2s_get_buddy_ol sendMsg = new c2s_get_buddy_ol();
                    sendMsg.type = (uint)type;
                    NetworkManager.ClientHandle.Send(sendMsg);
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Sends the request only; the local list changes when the server's reply reaches addBuddy.
    /// </summary>
    [XLua.BlackList]
    public void add_buddy(uint fcid, uint type = (uint)AddFriendType.PLAYER_TYPE_FRIEND)
    {
        c2s_add_buddy sendMsg = new c2s_add_buddy();
        sendMsg.cid = fcid;
        sendMsg.type = type;
        NetworkManager.ClientHandle.Send(sendMsg);
    }
    /// <summary>
    /// Sends the request only; the local list is changed by rmvBuddy.
    /// </summary>
    [XLua.BlackList]
    public void rmv_buddy(uint fcid, uint type)
    {
        c2s_rmv_buddy sendMsg = new c2s_rmv_buddy();
        sendMsg.cid = fcid;
        sendMsg.type = type;
        NetworkManager.ClientHandle.Send(sendMsg);
    }

    /// <summary>
    /// Sends the local player's own cid with the recommendation type. addBuddy handles a reply of
    /// that type by filling becomeBuddy_list.
    /// </summary>
    [XLua.BlackList]
    public void GetRecommedBuddy()
    {
        add_buddy(PlayerManager.characterInfo.cid, AddFriendType.PLAYER_WITH_BEEN_COMMEND_FRIEND);
    }

    /// <summary>
    /// Keeps the entries whose fcid is not already in the friend list, in their original order.
    /// Repeats within arr itself are kept.
    /// </summary>
    List<msg_buddy> removeDuplicateFriend(List<msg_buddy> arr)
    {
        List<msg_buddy> result = new List<msg_buddy>();
        for (int i = 0; i < arr.Count; i++)
        {
            if (!isBuddyInList(AddFriendType.PLAYER_TYPE_FRIEND, arr[i].fcid))
            {
                result.Add(arr[i]);
            }
        }
        return result;
    }
    /// <summary>
    /// Clears only becomeBuddy_list; addFriend_list keeps its entries.
    /// </summary>
    [XLua.BlackList]
    public void ClearReqList()
    {
        becomeBuddy_list.Clear();
    }

    //is in buddyList
    [XLua.BlackList]
    public bool isBuddyInList(uint type, uint fcid)
    {
        switch (type)
        {
            case (uint)AddFriendType.PLAYER_TYPE_FRIEND:
                if (buddy_friend_list != null)
                {
                    for (int i = 0; i < buddy_friend_list.Count; i++)
                    {
                        if (buddy_friend_list[i].fcid == fcid)
                        {
                            return true;
                        }
                    }
                }
                break;
            case (uint)AddFriendType.PLAYER_TYPE_ENEMY:
                if (buddy_enemy_list != null)
                {
                    for (int i = 0; i < buddy_enemy_list.Count; i++)
                    {
                        if (buddy_enemy_list[i].fcid == fcid)
                        {
                            return true;
                        }
                    }
                }
                break;
            case (uint)AddFriendType.PLAYER_TYPE_BADFRIEND:
                if (buddy_badFriend_list != null)
                {
                    for (int i = 0; i < buddy_badFriend_list.Count; i++)
                    {
                        if (buddy_badFriend_list[i].fcid == fcid)
                        {
                            return true;
                        }
                    }
                }
                break;
            case (uint)AddFriendType.PLAYER_WITH_BEEN_COMMEND_FRIEND:
                if (becomeBuddy_list != null)
                {
                    for (int i = 0; i < becomeBuddy_list.Count; i++)
                    {
                        if (becomeBuddy_list[i].fcid == fcid)
                        {
                            return true;
                        }
                    }
                }
                break;
            default:
                return false;
        }
        return false;
    }
}
