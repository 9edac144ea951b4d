/*
 * Shows the current map's name and line, builds one toggle row per line of the map, and sends a
 * change line request for the chosen line. ShowPad fills the label and then calls ShowLines, which
 * creates rows on demand and marks the current line. OnClickChangeLine sends choseIndex and hides
 * the panel.
 */
using Mogo.Util;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 地图面板: 当前地图名和所在分线, 选择分线并切换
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
            // Puts the 1-based currentGpid in place of the %s in the localized choose line text.
            string line = DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "chooseLine"), new[] { MapManager.Instance.currentGpid.ToString() });
            mapName.text = SystemManager.database.GetLanguagePark("mapname", MapManager.Instance.currentId.ToString()) + " " + line;
            ShowLines();
        }
    }

    /// <summary>
    /// 分线列表: 当前地图的每条线一项, 所在的线选中
    /// </summary>
    private void ShowLines()
    {
        int cnt = MapManager.Instance._mapInfo != null ? MapManager.Instance._mapInfo.param.lines : 0;
        choseIndex = MapManager.Instance.currentGpid > 0 ? MapManager.Instance.currentGpid - 1 : 0;
        // Loops over the larger of line count and existing children, so missing rows get created
        // and extra ones hidden; with 3 lines and 5 children, line0 to line2 are shown and line3
        // and line4 are hidden.
        for (int i = 0; i < Mathf.Max(cnt, lineGrid.transform.childCount); i++)
        {
            Transform t = lineGrid.transform.Find("line" + i);
            if (t == null)
            {
                GameObject go = NGUITools.AddChild(lineGrid);
                go.name = "line" + i;
                UIToggle tog = go.AddComponent<UIToggle>();
                // Toggles that share one group number act as radio buttons, so only one line stays
                // selected.
                tog.group = 20007;
                template_choseline item = go.AddComponent<template_choseline>();
                item.index = i;
                EventDelegate.Add(tog.onChange, item.OnClickLine);
                t = go.transform;
            }
            t.gameObject.SetActive(i < cnt);
            if (i < cnt)
            {
                t.GetComponent<template_choseline>().UpdateState();
                t.GetComponent<UIToggle>().value = i == choseIndex;
            }
        }
        // Re-lays out the grid after rows have been shown or hidden.
        lineGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// 切换到选中的分线
    /// </summary>
    public void OnClickChangeLine()
    {
        // Sends the 0-based choseIndex, then closes the panel without waiting for the reply.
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
