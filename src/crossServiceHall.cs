/*
 * Fills the cross-server hall panel from the world boss configs of the current map, one
 * CrossBossCtrl slot per config, and shows the selected boss's drop, last-hit and rank awards in
 * bossAwdCtr. Opening the panel rebuilds _bossDataArr and the slots, then selects the first slot.
 * Clicking a slot matches its mid against the stored configs to find the awards. The info button
 * toggles a tooltip and hides the boss models while it is open.
 */
using Cross;
using UnityEngine;

/// <summary>
/// 跨服大厅: 跨服首领列表, 选中首领的奖励
/// </summary>
public class crossServiceHall : PadBase
{
    public CrossBossCtrl[] crossBoss = new CrossBossCtrl[0];
    //选中首领的掉落, 最后一击, 排名奖励
    public BossAwdCtr bossAwdCtr;

    //本地图的首领配置
    public Variant _bossDataArr = new Variant();

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            RefreshBossData();
        }
    }

    /// <summary>
    /// 按当前地图取首领配置, 每个首领一格, 选中第一个
    /// </summary>
    public void RefreshBossData()
    {
        // Cleared first so that an early return leaves no configs from a previous map for
        // OnClickBoss to match.
        _bossDataArr = new Variant();
        if (MapManager.Instance == null)
        {
            return;
        }
        var bosses = LoadConfigManager.clientGeneralConfig.getWorldBossConfByMapId(MapManager.Instance.currentId, PlayerManager.characterInfo);
        if (bosses == null)
        {
            return;
        }
        for (int i = 0; i < bosses.Count; i++)
        {
            _bossDataArr.pushBack(bosses[i]);
        }
        for (int i = 0; i < crossBoss.Length; i++)
        {
            crossBoss[i].isSelect = false;
            crossBoss[i].UIFrame.SetActive(false);
            // Slots beyond the boss count are hidden: with 3 bosses and 5 slots, slots 3 and 4
            // stay off, and bosses past the slot count get no slot.
            crossBoss[i].gameObject.SetActive(i < bosses.Count);
            if (i < bosses.Count)
            {
                crossBoss[i].SetBossInfo(_bossInfo(bosses[i]));
            }
        }
        if (bosses.Count > 0 && crossBoss.Length > 0)
        {
            OnClickBoss(crossBoss[0]);
        }
    }

    /// <summary>
    /// 格子显示的首领信息: 等级, 怪物id, 模型, 奖励(第一组的第一个显示在格子上)
    /// </summary>
    private Variant _bossInfo(Variant conf)
    {
        Variant info = APP.createGroup("lvl", conf["lvl"], "mid", conf["mid"], "img", conf["img"]);
        //最后一击的玩家
        boss_spawn spawn = GameDataManager.worldboss.GetCurMapBoss(conf["mid"]._uint);
        if (spawn != null && !string.IsNullOrEmpty(spawn.killer))
        {
            info["kill"] = spawn.killer;
        }
        Variant awds = new Variant();
        // The single awd entry is wrapped in an array, giving the slot one award group.
        awds.pushBack(conf["awd"]);
        info["awds"] = awds;
        return info;
    }

    /// <summary>
    /// 点选一个首领: 选中框, 它的奖励
    /// </summary>
    public void OnClickBoss(CrossBossCtrl boss)
    {
        boss.OnClickBg();
        for (int i = 0; i < _bossDataArr.Count; i++)
        {
            Variant conf = _bossDataArr[i];
            // If two configs share a mid, the later one's awards overwrite the earlier one's.
            if (conf["mid"]._uint == boss.mid)
            {
                bossAwdCtr.InitBossDrop(conf["awd"]);
                bossAwdCtr.InitLastHit(conf["lasthit"]);
                bossAwdCtr.InitRankItems(conf["rank"]);
            }
        }
    }

    /// <summary>
    /// 首领说明: 打开时藏起首领模型, 关上时再显示
    /// </summary>
    public void OnClickBossInfo(bool isShow)
    {
        UIToolTextBossInfo tip = UIToolTipManager.Instance.GetComponentInChildren<UIToolTextBossInfo>(true);
        for (int i = 0; i < crossBoss.Length; i++)
        {
            crossBoss[i].isShowBossModel(!isShow);
        }
        tip.show(string.Empty, "bossinfo", isShow);
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
