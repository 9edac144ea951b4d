/*
 * Panel listing the bosses configured for the current map. Each time it is shown or a tab is
 * clicked, it rebuilds monsterArr and the merged drop list NeutralMapDownData from that config. It
 * also writes the bosses' localized names into bossLabel, one per line. Respawn data for a boss
 * comes from GameDataManager.worldboss by its id.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// 夺宝奇兵: 中立地图的首领(位置, 复活时间)和掉落
/// </summary>
public class GetTreasure : PadBase
{
    public UILabel bossLabel;

    //当前页签 (4: 跨服)
    public int _pageIdx = 0;
    //本地图首领配置
    public List<Variant> monsterArr = new List<Variant>();
    //中立地图掉落
    public Variant NeutralMapDownData = new Variant();

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            RefreshMonsters();
        }
    }

    /// <summary>
    /// 按当前地图取首领和掉落
    /// </summary>
    public void RefreshMonsters()
    {
        // Both collections are replaced before any early return. With no map or no boss config
        // they end up empty, while bossLabel keeps its earlier text.
        monsterArr = new List<Variant>();
        NeutralMapDownData = new Variant();
        if (MapManager.Instance == null)
        {
            return;
        }
        List<Variant> bosses = LoadConfigManager.clientGeneralConfig.getWorldBossConfByMapId(MapManager.Instance.currentId, PlayerManager.characterInfo);
        if (bosses == null)
        {
            return;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Each boss entry must carry "mid", which is used to look up its name. "awds" is optional,
        // and its items are appended in boss order.
        for (int i = 0; i < bosses.Count; i++)
        {
            monsterArr.Add(bosses[i]);
            if (bosses[i].ContainsKey("awds"))
            {
                List<Variant> awds = bosses[i]["awds"]._arr;
                for (int j = 0; j < awds.Count; j++)
                {
                    NeutralMapDownData.pushBack(awds[j]);
                }
            }
            // A newline goes before every name except the first, so three bosses give "A\nB\nC"
            // with no trailing break.
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            sb.Append(SystemManager.database.GetLanguagePark("monstername", bosses[i]["mid"]._str));
        }
        bossLabel.text = sb.ToString();
    }

    /// <summary>
    /// 首领的复活信息
    /// </summary>
    public boss_spawn GetBossReviveTime(uint mid)
    {
        return GameDataManager.worldboss.GetCurMapBoss(mid);
    }

    public void OnClickTab(int idx)
    {
        _pageIdx = idx;
        RefreshMonsters();
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
