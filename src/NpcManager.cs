/*
 * Manages scene NPCs. Each one becomes a child GameObject under npcParent with an NPCController,
 * either right away when it is within 10 units of the player on the ground plane, or later from a
 * waiting map keyed by nid that CheckSapwnNpc rescans. Instance is set in Awake and cleared in
 * OnDestroy. Fake NPCs spawn but are not tracked, so GetNpc, RemoveNpc and Dispose never reach
 * them. A controller's IID equals its nid plus NPCController.IID_OFFSET.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XLua;

[Hotfix]
public class NpcManager : MonoBehaviour
{
    public GameObject npcParent = null;
    public List<NPCController> NpcControllers = null;
    private static NpcManager _instance;
    private Dictionary<uint, NPCInfo> waitingSpawnNpc = null;
    private List<uint> toremove = null;
    //初始化所有数据；
    public NpcManager()
    {
        // The collections are built in the constructor, so they already exist before Awake runs.
        NpcControllers = new List<NPCController>();
        waitingSpawnNpc = new Dictionary<uint, NPCInfo>(30);
        toremove = new List<uint>(30);
    }
    public static NpcManager Instance
    {
        get
        {
            return _instance;
        }
    }
    public void AddNPC(Map_npcInfo npc)
    {
        // The NPC is skipped when a recipient with its IID (nid + IID_OFFSET) is already
        // registered.
        if (PlayerManager.Instance.Recipients.ContainsKey(npc.nid + NPCController.IID_OFFSET))
        {
            return;
        }
        NPCInfo npcInfo = new NPCInfo();
        npcInfo.nid = npc.nid;
        npcInfo.nr = npc.nr;
        // The map's y becomes world z, and the height is fixed at 0.
        npcInfo.pos = new Vector3(npc.x, 0, npc.y);
        npcInfo.ctm = npc.ctm;
        npcInfo.dis_tm = npc.dis_tm;
        npcInfo.doAction = npc.doAction;
        npcInfo.isVir = npc.isVir;
        if (CheckNpcCanSpawn(npcInfo.pos))
        {
            Spawn(npcInfo,null,npc.isVir);
        }
        else
        {
            // Adding the same nid again overwrites the pending entry, so only the newest data
            // waits.
            waitingSpawnNpc[npcInfo.nid] = npcInfo;
        }
    }
    public void CheckSapwnNpc()
    {
        if(waitingSpawnNpc.Count == 0)
        {
            return;
        }
        // Keys are collected first and removed after enumeration, because changing the dictionary
        // while enumerating it throws.
        toremove.Clear();
        var npc = waitingSpawnNpc.GetEnumerator();
        while(npc.MoveNext())
        {
            if(CheckNpcCanSpawn(npc.Current.Value.pos))
            {
                Spawn(npc.Current.Value, null, npc.Current.Value.isVir);
                toremove.Add(npc.Current.Value.nid);
            }
        }
        npc.Dispose();
        for(int i = 0;i < toremove.Count;i++)
        {
            if(waitingSpawnNpc.ContainsKey(toremove[i]))
            {
                waitingSpawnNpc.Remove(toremove[i]);
            }
        }
    }
    private bool CheckNpcCanSpawn(Vector3 npcPos)
    {
        // With no player transform, nothing can spawn, so every NPC waits.
        if (PlayController.Instance == null || PlayController.Instance.CacheTrans == null)
        {
            return false;
        }
        // The height is dropped so only horizontal distance counts. For example, an NPC at (3,0,4)
        // and a player at (0,5,0) are 5 apart, so it spawns.
        Vector3 playerpos = new Vector3(PlayController.Instance.CacheTrans.position.x, 0, PlayController.Instance.CacheTrans.position.z);
        float distance = Vector3.Distance(npcPos, playerpos);
        if (distance > 10)
        {
            return false;
        }
        return true;
    }
    public void Spawn(NPCInfo info, Action<NPCController> doneAction = null,bool isfake = false)
    {
        GameObject go = new GameObject();
        go.name = "NPC_" + info.nid;
        go.transform.parent = npcParent.transform;
        NPCController nc = go.AddComponent<NPCController>();
        if(!isfake)
        {
            NpcControllers.Add(nc);
        }
        nc.Spawn(info,doneAction,isfake);
    }
    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }
    public NPCController GetNpc(uint npicid)
    {
        for (int i = 0; i < NpcControllers.Count; i++)
        {
            // The offset is subtracted, so the argument is the map nid, not the IID.
            if (npicid == NpcControllers[i].IID - NPCController.IID_OFFSET)
                return NpcControllers[i];
        }
        return null;
    }
    public void RemoveNpc(uint iid)
    {
        if(PlayerManager.Instance.Recipients.ContainsKey(iid))
        {
            PlayerManager.Instance.Recipients.Remove(iid);
        }
        // The waiting map is keyed by nid, so the IID is converted back before removal.
        waitingSpawnNpc.Remove(iid - NPCController.IID_OFFSET);
        for(int i =0; i < NpcControllers.Count;i++)
        {
            NPCController nc = NpcControllers[i];
            if(nc.IID == iid)
            {
                NpcControllers[i].RemoveFromScene(false);
                // RemoveAt inside the loop is harmless because the break exits right after it.
                NpcControllers.RemoveAt(i);
                break;
            }
        }
    }
    public void Dispose()
    {
        var rec = NpcControllers.GetEnumerator();
        while(rec.MoveNext())
        {
            if(PlayerManager.Instance.Recipients.ContainsKey(rec.Current.IID))
            {
                PlayerManager.Instance.Recipients.Remove(rec.Current.IID);
            }
            if(rec.Current != null)
            {
                rec.Current.RemoveFromScene(false);
            }
        }
        rec.Dispose();
        // Pending NPCs are dropped too, so none of them spawn after Dispose.
        waitingSpawnNpc.Clear();
        toremove.Clear();
        NpcControllers.Clear();
    }
}
