/*
 * Fills the proposal panel each time it is enabled. It clones friendTemp once for each friend in
 * the buddy list and ringTemp once for each ring in the marriage config. Clicking a ring stores
 * its tpid in ringid and starts its purchase, and SetSelectionFriend stores the chosen friend.
 * OnClickPropose then sends a c2s_marry request of type TP_PROPOSE carrying the friend's fcid and
 * the ring id.
 */
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 求婚页: 好友列表, 戒指列表, 选中的求婚对象和戒指
/// </summary>
public class GetMarryPage : MonoBehaviour
{
    //求婚
    public const uint TP_PROPOSE = 1;

    public UILabel targetName;
    public Transform friendList;
    public temp_friend_info friendTemp;
    public Transform ringList;
    public MarryRingitem ringTemp;

    public msg_buddy selectFriend;
    public uint ringid;

    public void OnEnable()
    {
        //好友
        for (int i = friendList.childCount - 1; i >= 0; i--)
        {
            // Children are removed from the last index down so lower indices stay valid. Destroy
            // takes effect at frame end, so the old entries still exist while the new ones are
            // added.
            Destroy(friendList.GetChild(i).gameObject);
        }
        List<msg_buddy> friends = GameDataManager.buddyData.getBuddyList(1);
        for (int i = 0; friends != null && i < friends.Count; i++)
        {
            GameObject go = NGUITools.AddChild(friendList.gameObject, friendTemp.gameObject);
            go.name = "friend" + i;
            go.SetActive(true);
            go.GetComponent<temp_friend_info>().SetData(friends[i]);
        }
        //戒指: 点购买时也选中它
        for (int i = ringList.childCount - 1; i >= 0; i--)
        {
            Destroy(ringList.GetChild(i).gameObject);
        }
        Cross.Variant marry = LoadConfigManager.svrGeneralConfig.GetMarryConf();
        for (int i = 0; marry != null && i < marry["ring"].Count; i++)
        {
            uint tpid = marry["ring"][i]["tpid"]._uint;
            GameObject go = NGUITools.AddChild(ringList.gameObject, ringTemp.gameObject);
            go.name = "ring" + i;
            go.SetActive(true);
            MarryRingitem ring = go.GetComponent<MarryRingitem>();
            Cross.Variant info = new Cross.Variant();
            info["id"] = tpid;
            info["conf"] = LoadConfigManager.svrItemConfig.get_item_conf(tpid);
            ring.SetRing(info);
            // tpid is declared inside the loop, so each ring's handler captures its own id rather
            // than the last one.
            UIEventListener.Get(go).onClick = (g) => { ringid = tpid; ring.OnClickBuy(); };
        }
    }

    public void SetSelectionFriend(msg_buddy data)
    {
        selectFriend = data;
        targetName.text = data == null ? string.Empty : data.name;
    }

    /// <summary>
    /// 向选中的好友求婚, 带着选中的戒指
    /// </summary>
    public void OnClickPropose()
    {
        // The request is sent only when both a friend and a ring have been chosen. ringid stays 0
        // until a ring is clicked. OnEnable resets neither value, so a choice from an earlier
        // opening still counts.
        if (selectFriend == null || ringid == 0)
        {
            return;
        }
        c2s_marry msg = new c2s_marry();
        msg.tp = TP_PROPOSE;
        msg.cid = selectFriend.fcid;
        msg.tpid = ringid;
        NetworkManager.ClientHandle.Send(msg);
    }
}
