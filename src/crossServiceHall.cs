using Cross;
using UnityEngine;

/// <summary>
/// 跨服大厅: 跨服首领列表
/// </summary>
public class crossServiceHall : PadBase
{
    public CrossBossCtrl[] crossBoss = new CrossBossCtrl[0];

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
    /// 按当前地图取首领配置
    /// </summary>
    public void RefreshBossData()
    {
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
            crossBoss[i].gameObject.SetActive(i < bosses.Count);
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
