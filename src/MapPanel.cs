using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 地图面板: 当前地图名, 选择分线并切换
/// </summary>
public class MapPanel : PadBase
{
    public UILabel mapName;
    public GameObject lineGrid;

    //选中的分线
    public uint choseIndex;

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow && MapManager.Instance != null)
        {
            mapName.text = SystemManager.database.GetLanguagePark("mapname", MapManager.Instance.currentId.ToString());
        }
    }

    /// <summary>
    /// 切换到选中的分线
    /// </summary>
    public void OnClickChangeLine()
    {
        c2s_change_line msg = new c2s_change_line();
        msg.idx = choseIndex;
        NetworkManager.ClientHandle.Send(msg);
        ShowPad(false);
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
