/*
 * Keeps the latest spawn record of each world boss keyed by monster id, filled from server replies
 * to GetAllBossInfo, and after each update asks BossGraveManager to redo the current map's graves.
 */
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 世界boss数据: 各boss的复活时间
/// </summary>
public class WorldBossData
{
    protected Dictionary<uint, boss_spawn> _bossInfo = new Dictionary<uint, boss_spawn>();

    /// <summary>
    /// 请求所有世界boss的信息
    /// </summary>
    public void GetAllBossInfo()
    {
        c2s_get_worldboss_info msg = new c2s_get_worldboss_info();
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 取boss(怪物id)的刷新信息, 没有返回null
    /// </summary>
    public boss_spawn GetCurMapBoss(uint mid)
    {
        boss_spawn data;
        _bossInfo.TryGetValue(mid, out data);
        return data;
    }

    public void OnGetBossInfo(s2c_get_worldboss_info_res data)
    {
        if (data.bosses == null)
        {
            return;
        }
        for (int i = 0; i < data.bosses.Count; i++)
        {
            // Records are merged, not replaced as a set: a boss missing from a reply keeps its
            // earlier entry.
            _bossInfo[data.bosses[i].mid] = data.bosses[i];
        }
        //本地图的boss墓碑按新的复活时间立起或撤掉
        if (BossGraveManager.Instance != null)
        {
            BossGraveManager.Instance.GetCurMapBossGraveData();
        }
    }
}
