/*
 * Places and updates grave markers for field bosses on the current map that are dead and waiting
 * to respawn. GetCurMapBossGraveData walks the map's world boss configs: it removes graves whose
 * boss has respawned or has no spawn record, updates graves that exist and creates a child object
 * with a BossGraveController for new ones. Update ticks every grave each frame. The graves
 * dictionary, keyed by monster id, is the only record of which graves exist.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;

//野外boss死亡后留下的墓碑：显示复活倒计时
public class BossGraveManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake, so Instance stays null until a manager exists in a scene; unlike APP it
    /// is never created on demand.
    /// </summary>
    private static BossGraveManager _instance;

    public static BossGraveManager Instance
    {
        get { return _instance; }
    }

    public int gravemodelID;
    public Dictionary<int, BossGraveController> graves = new Dictionary<int, BossGraveController>();

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Update()
    {
        foreach (BossGraveController grave in graves.Values)
        {
            if (grave != null)
            {
                grave.UpdateBossGraveData();
            }
        }
    }

    //当前地图上已死亡、等待复活的boss立墓碑
    public void GetCurMapBossGraveData()
    {
        if (GameDataManager.worldboss == null || MapManager.Instance == null)
        {
            return;
        }
        // Read from the bossgravemodel common config and tried again on later calls while it stays
        // 0.
        if (gravemodelID == 0)
        {
            Variant conf = LoadConfigManager.clientGeneralConfig.GetCommonConf("bossgravemodel");
            if (conf != null)
            {
                gravemodelID = conf._int;
            }
        }
        List<Variant> confs = LoadConfigManager.clientGeneralConfig.getWorldBossConfByMapId(MapManager.Instance.currentId, PlayerManager.characterInfo);
        // Server time is in milliseconds; dividing by 1000 lets it be compared with respawntm.
        long now = NetSocket.Connection.cur_server_tm / 1000;
        for (int i = 0; i < confs.Count; i++)
        {
            Variant conf = confs[i];
            int mid = conf["mid"]._int;
            boss_spawn spawn = GameDataManager.worldboss.GetCurMapBoss((uint)mid);
            // A boss with no spawn record, or whose respawn time has already come, loses its
            // grave.
            if (spawn == null || spawn.respawntm <= now)
            {
                RemoveBossGrave(mid);
                continue;
            }
            Monster monster = SystemManager.database.GetMonster(mid);
            // The name falls back to an empty string when the monster lookup fails.
            Variant info = APP.createGroup("mid", mid, "respawntm", spawn.respawntm, "name", monster != null ? monster.name : string.Empty);
            if (graves.ContainsKey(mid))
            {
                graves[mid].UpdateBossInfo(info);
                continue;
            }
            GameObject go = new GameObject("bossgrave_" + mid);
            go.transform.parent = transform;
            // The config's x and y give the ground position; RaycastPos receives that point at
            // height 20 to set where the grave stands.
            go.transform.position = TerrainWorldManager.RaycastPos(new Vector3(conf["x"]._float, 20f, conf["y"]._float));
            BossGraveController grave = go.AddComponent<BossGraveController>();
            graves[mid] = grave;
            grave.Spawn(info);
        }
    }

    public void RemoveBossGrave(int mid)
    {
        BossGraveController grave;
        if (graves.TryGetValue(mid, out grave))
        {
            // The entry is dropped even if its controller was already destroyed.
            graves.Remove(mid);
            if (grave != null)
            {
                grave.RemoveGraveFromScene();
            }
        }
    }

    public void RemoveAllBossGraves()
    {
        foreach (BossGraveController grave in graves.Values)
        {
            if (grave != null)
            {
                grave.RemoveGraveFromScene();
            }
        }
        graves.Clear();
    }
}
