/*
 * Tracks the other players in view, keyed by instance id (iid). AddRemotePlayer stores the info
 * and spawns a controller at once. While the map is changing it queues the info instead, and
 * OnChangeMapFin spawns the queue. Each controller is also registered in PlayerManager's
 * Recipients by iid and in Recipients_ply by cid. OnRemotePlayerLeave removes every one of these
 * records. Detail and name-to-cid queries go to the server. Their replies arrive through listeners
 * added in Awake and are passed to callbacks stored per cid or per name.
 */
using System;
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

//视野内的其他玩家：进入、离开、血量、同盟关系，以及按cid查询玩家详细信息
public class RemotePlayerManager : MonoBehaviour
{
    private static RemotePlayerManager _instance;

    public static RemotePlayerManager Instance
    {
        get { return _instance; }
    }

    public Dictionary<uint, RemotePlayerController> RemotePlayerControllers = new Dictionary<uint, RemotePlayerController>();
    public Dictionary<uint, RemotePlayerInfo> RemotePlayerInfos = new Dictionary<uint, RemotePlayerInfo>();
    //等待查询结果的回调，按cid存放，回调方处理后自行移除
    public Dictionary<uint, Action<uint, s2c_query_ply_info_res>> backActlist = new Dictionary<uint, Action<uint, s2c_query_ply_info_res>>();
    //等待按名字查询结果的回调，按名字存放
    private Dictionary<string, Action<string, uint>> _nameActlist = new Dictionary<string, Action<string, uint>>();
    /// <summary>
    /// Infos that arrived during a map change. OnChangeMapFin spawns and empties this list.
    /// </summary>
    public List<RemotePlayerInfo> WaitingSpawnPlayer = new List<RemotePlayerInfo>();
    /// <summary>
    /// Optional. When it is unset, PlayerManager's remotePlayerParent is used, and with neither the
    /// new object stays at the scene root.
    /// </summary>
    public GameObject remotePlayerParent;

    void Awake()
    {
        _instance = this;
        NetSocket.MsgManager.AddListener<s2c_query_ply_info_res>(OnQueryPlyInfoRes);
        NetSocket.MsgManager.AddListener<s2c_get_user_cid_res>(OnGetUserCidRes);
    }

    void OnDestroy()
    {
        NetSocket.MsgManager.RemoveListener<s2c_query_ply_info_res>(OnQueryPlyInfoRes);
        NetSocket.MsgManager.RemoveListener<s2c_get_user_cid_res>(OnGetUserCidRes);
        // The static is cleared only while it still points here, so destroying an older copy
        // leaves a newer one reachable.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    //玩家进入视野
    public void AddRemotePlayer(RemotePlayerInfo info)
    {
        // The info is stored even when the spawn has to wait, so cid and name lookups see the
        // player at once. An info with the same iid is overwritten.
        RemotePlayerInfos[info.iid] = info;
        if (SystemManager.IsChangingMap)
        {
            WaitingSpawnPlayer.Add(info);
            return;
        }
        SpawnRemotePlayer(info);
    }

    public void SpawnRemotePlayer(RemotePlayerInfo info)
    {
        // A second spawn for the same iid refreshes the existing controller, so a queued duplicate
        // never creates a second object.
        if (RemotePlayerControllers.ContainsKey(info.iid))
        {
            RemotePlayerControllers[info.iid].UpdateRemotePlayer(info);
            return;
        }
        GameObject go = new GameObject("RemotePlayer_" + info.iid);
        GameObject parent = remotePlayerParent;
        if (parent == null && PlayerManager.Instance != null)
        {
            parent = PlayerManager.Instance.remotePlayerParent;
        }
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        RemotePlayerController rpc = go.AddComponent<RemotePlayerController>();
        RemotePlayerControllers[info.iid] = rpc;
        PlayerManager.Instance.Recipients[info.iid] = rpc;
        PlayerManager.Instance.Recipients_ply[info.cid] = rpc;
        rpc.Spawn(info);
    }

    //玩家离开视野
    public void OnRemotePlayerLeave(uint iid)
    {
        // A still-queued entry is dropped here, so a player who leaves during a map change is not
        // spawned afterwards.
        WaitingSpawnPlayer.RemoveAll(p => p.iid == iid);
        RemotePlayerController rpc;
        if (RemotePlayerControllers.TryGetValue(iid, out rpc))
        {
            RemotePlayerControllers.Remove(iid);
            if (rpc != null)
            {
                rpc.OnLeave();
            }
        }
        RemotePlayerInfo info;
        if (RemotePlayerInfos.TryGetValue(iid, out info))
        {
            RemotePlayerInfos.Remove(iid);
            if (PlayerManager.Instance != null)
            {
                // The cid key comes from the stored info, because the call only passes the iid.
                PlayerManager.Instance.Recipients_ply.Remove(info.cid);
            }
        }
        if (PlayerManager.Instance != null)
        {
            PlayerManager.Instance.Recipients.Remove(iid);
        }
    }

    public void OnChangeMapFin()
    {
        for (int i = 0; i < WaitingSpawnPlayer.Count; i++)
        {
            SpawnRemotePlayer(WaitingSpawnPlayer[i]);
        }
        WaitingSpawnPlayer.Clear();
    }

    public void UpdateAllPlayerAllianceType()
    {
        foreach (KeyValuePair<uint, RemotePlayerController> kv in RemotePlayerControllers)
        {
            RemotePlayerInfo info;
            if (kv.Value != null && RemotePlayerInfos.TryGetValue(kv.Key, out info))
            {
                kv.Value.UpdateAllianceType(info, true);
            }
        }
    }

    public void UpdateHpChange(uint iid, msg_hpchange hpchange)
    {
        RemotePlayerController rpc;
        // Changes for unknown iids, for players that are not visible, or for controllers without a
        // health component are dropped.
        if (hpchange != null && RemotePlayerControllers.TryGetValue(iid, out rpc) && rpc.IsValidToSee()
            && rpc.components != null && rpc.components.health != null)
        {
            rpc.components.health.OnHpChange(hpchange);
        }
    }

    public void Dispose()
    {
        // The keys are copied because OnRemotePlayerLeave removes entries, and changing a
        // Dictionary while enumerating it throws.
        List<uint> iids = new List<uint>(RemotePlayerControllers.Keys);
        for (int i = 0; i < iids.Count; i++)
        {
            OnRemotePlayerLeave(iids[i]);
        }
        // Clears what the loop could not reach, such as infos without a controller and queued
        // spawns.
        RemotePlayerControllers.Clear();
        RemotePlayerInfos.Clear();
        WaitingSpawnPlayer.Clear();
    }

    public uint get_iid_by_cid(uint cid)
    {
        // Linear scan over the infos. It returns 0 when no player in view has this cid.
        foreach (RemotePlayerInfo info in RemotePlayerInfos.Values)
        {
            if (info.cid == cid)
            {
                return info.iid;
            }
        }
        return 0;
    }

    //视野内该玩家的当前数据
    public RemotePlayerEnter get_player_by_cid(uint cid)
    {
        foreach (RemotePlayerInfo info in RemotePlayerInfos.Values)
        {
            if (info.cid != cid)
            {
                continue;
            }
            RemotePlayerEnter player = new RemotePlayerEnter();
            player.iid = info.iid;
            player.cid = info.cid;
            // The ground plane is x/z. For example, position (12.7, 0, 30.2) gives x 12 and y 30,
            // because the cast truncates.
            player.x = (uint)info.pos.x;
            player.y = (uint)info.pos.z;
            player.hp = info.hp;
            player.max_hp = info.max_hp;
            player.teamid = info.teamid;
            player.states = info.states;
            return player;
        }
        return null;
    }

    public void get_player_cid_by_name(string name, bool needdb, Action<string, uint> callback)
    {
        uint cid = 0;
        foreach (RemotePlayerInfo info in RemotePlayerInfos.Values)
        {
            if (info.name == name)
            {
                cid = info.cid;
                break;
            }
        }
        // Without a callback, nothing is sent and nothing is reported.
        if (cid == 0 && callback != null)
        {
            //视野外的玩家向服务器查询
            _nameActlist[name] = callback;
            // A second lookup for the same name, made before the reply arrives, replaces the first
            // callback.
            c2s_get_cid_by_name msg = new c2s_get_cid_by_name();
            msg.name = name;
            msg.needdb = needdb;
            NetworkManager.ClientHandle.Send(msg);
            return;
        }
        if (callback != null)
        {
            callback(name, cid);
        }
    }

    //查询玩家详细信息，结果到达时调用回调
    public void GetPlayerInfoByCid(uint cid, Action<uint, s2c_query_ply_info_res> callback, int tp = 0, bool bslvl = false, bool needdb = false)
    {
        // A later request for the same cid replaces the earlier callback.
        backActlist[cid] = callback;
        query_ply_info(cid, tp, bslvl, needdb);
    }

    public void query_ply_info(uint cid, int tp, bool bslvl = false, bool needdb = false)
    {
        // Sends without storing a callback. The reply still reaches OnQueryPlyInfoRes, which calls
        // only a callback already stored for that cid.
        c2s_query_ply_info msg = new c2s_query_ply_info();
        msg.cid = cid;
        msg.tp = tp;
        msg.bslvl = bslvl;
        msg.needdb = needdb;
        NetworkManager.ClientHandle.Send(msg);
    }

    //按名字查询的结果
    public void OnGetUserCidRes(s2c_get_user_cid_res msg)
    {
        Action<string, uint> nameCallback;
        if (msg.name != null && _nameActlist.TryGetValue(msg.name, out nameCallback))
        {
            // The entry is removed before the call, so the callback may start a new lookup for the
            // same name.
            _nameActlist.Remove(msg.name);
            nameCallback(msg.name, msg.cid);
        }
    }

    public void OnQueryPlyInfoRes(s2c_query_ply_info_res msg)
    {
        Action<uint, s2c_query_ply_info_res> callback;
        // The entry is kept, so each later reply for this cid calls the same callback again.
        if (backActlist.TryGetValue(msg.cid, out callback) && callback != null)
        {
            callback(msg.cid, msg);
        }
    }
}
