/*
 * Drives the clan window, which switches among six page objects by toggle name. ShowPad opens the
 * list page when the player has no clan and the contribution page otherwise. SetTog is the single
 * switch point: ChangeTog (by 1-based index) and OnToggleChange (by the clicked toggle) both end
 * there. SetTog turns on exactly one page and refills it from clanData or the server config. The
 * apply, shop and log pages are rebuilt by clearing every child of the page and cloning a template
 * once per entry. leaderid is cached by SetTog and read later by the apply list and by
 * getleaderpcid.
 */
using System;
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 军团面板: 页签(列表/申请/任务/贡献/商店/记录), 工资红点
/// </summary>
public class ClanPanel : PadBase
{
    public UIToggle[] Toggles;
    public GameObject SalaryRed;
    public GameObject ClanListPage;
    public GameObject ApplyPage;
    public GameObject ClanTaskPage;
    public GameObject GongXianPage;
    public GameObject ShopPage;
    public GameObject LogPage;
    public UILabel titleLabel;

    //列表项的模板: 帮派, 入帮申请, 商品, 记录
    public clanlist clanTemp;
    public applyListprefab applyTemp;
    public template_clan_shop shopTemp;
    public clanLog logTemp;

    //军团长cid
    public uint leaderid;

    //当前页签
    public int curTog = 1;
    public string curTogName = string.Empty;

    private ClanTask __clanTask;

    /// <summary>
    /// Resolves the task component lazily, adding one to the page when the prefab lacks it; the
    /// result is cached in __clanTask, so GetComponent runs only on first use.
    /// </summary>
    public ClanTask _clanTask
    {
        get
        {
            if (__clanTask == null)
            {
                __clanTask = ClanTaskPage.GetComponent<ClanTask>();
                if (__clanTask == null)
                {
                    __clanTask = ClanTaskPage.AddComponent<ClanTask>();
                }
            }
            return __clanTask;
        }
    }

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            // The salary red dot shows only while today's clan salary has not been collected; it
            // is set before the page switch so it is correct on every open.
            SalaryRed.SetActive(!GameDataManager.clanData.IsGetClanDaySalary);
            //没有帮派时看帮派列表
            SetTog(GameDataManager.clanData.getBaseInfo() == null ? "ClanList" : "ClanGongXian");
        }
    }

    /// <summary>
    /// 按名字切换页签
    /// </summary>
    public void SetTog(string name)
    {
        // curTogName is assigned before the toggles are touched, so a toggle that turns on and
        // reaches OnToggleChange finds its name equal to curTogName and does not call SetTog a
        // second time.
        curTogName = name;
        Cross.clan_base_info info = GameDataManager.clanData.getBaseInfo();
        if (info != null)
        {
            // Refreshed on every switch; _setApplyList compares it with the local player's cid,
            // and getleaderpcid returns it (0 until a switch runs while in a clan).
            leaderid = info.leader_cid;
            titleLabel.text = info.name;
        }
        else if (name != "ClanList")
        {
            //没有帮派时只有列表页
            name = "ClanList";
            // Without a clan every request falls back to the list page, and curTogName follows so
            // later toggle checks compare against the page actually shown.
            curTogName = name;
        }
        if (Toggles != null)
        {
            for (int i = 0; i < Toggles.Length; i++)
            {
                // Only toggles that are not already on are set, and only the one whose object name
                // equals the page name.
                if (Toggles[i] != null && Toggles[i].name == name && !Toggles[i].value)
                {
                    Toggles[i].value = true;
                }
            }
        }
        // Page objects are matched by the same names as the toggles; an unknown name hides all six
        // pages and loads nothing.
        ClanListPage.SetActive(name == "ClanList");
        ApplyPage.SetActive(name == "ClanApply");
        ClanTaskPage.SetActive(name == "ClanTask");
        GongXianPage.SetActive(name == "ClanGongXian");
        ShopPage.SetActive(name == "ClanShop");
        LogPage.SetActive(name == "ClanLog");
        if (name == "ClanList")
        {
            // Only the request is made here; the list page itself is rebuilt by SetClanList.
            GameDataManager.clanData.GetClanList();
        }
        else if (name == "ClanApply")
        {
            _setApplyList();
        }
        else if (name == "ClanTask")
        {
            _clanTask.RefreshClanMis();
        }
        else if (name == "ClanGongXian")
        {
            GongXianPage.GetComponent<ClanGongXian>().UpdateAll();
        }
        else if (name == "ClanShop")
        {
            _setShop();
        }
        else if (name == "ClanLog")
        {
            _setLog();
        }
    }

    /// <summary>
    /// 按序号切换页签
    /// </summary>
    public void ChangeTog(int index)
    {
        // curTog keeps the index even when it is out of range; index 1 maps to Toggles[0], so 0 or
        // anything above Toggles.Length changes no page.
        curTog = index;
        if (Toggles != null && index > 0 && index <= Toggles.Length && Toggles[index - 1] != null)
        {
            SetTog(Toggles[index - 1].name);
        }
    }

    /// <summary>
    /// 页签切换时
    /// </summary>
    public void OnToggleChange()
    {
        // A toggle firing because it turned off, or re-firing for the page already shown, is
        // ignored.
        if (UIToggle.current.value && UIToggle.current.name != curTogName)
        {
            SetTog(UIToggle.current.name);
        }
    }

    //页里的列表项从模板复制
    private GameObject _addItem(GameObject page, Component temp, string name)
    {
        // The clone is named with the entry index ("clan0", "apply1"...) and activated, since the
        // template can be kept inactive.
        GameObject go = NGUITools.AddChild(page, temp.gameObject);
        go.name = name;
        go.SetActive(true);
        return go;
    }

    private void _clear(GameObject page)
    {
        // Walks children from the last index down while destroying; every child of the page is
        // removed.
        for (int i = page.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(page.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 帮派列表: 点一项申请加入
    /// </summary>
    public void SetClanList(List<clan_listC> clans)
    {
        _clear(ClanListPage);
        // A null list simply leaves the page empty.
        for (int i = 0; clans != null && i < clans.Count; i++)
        {
            clanlist item = _addItem(ClanListPage, clanTemp, "clan" + i).GetComponent<clanlist>();
            item.SetClanList(clans[i]);
            // item is declared inside the loop, so each row's click handler reaches its own row.
            UIEventListener.Get(item.gameObject).onClick = (go) => item.Onclick();
        }
    }

    //入帮申请: 查到申请人的信息后列出, 军团长可以同意/拒绝
    private void _setApplyList()
    {
        _clear(ApplyPage);
        List<uint> reqs = GameDataManager.clanData.get_join_reqs();
        for (int i = 0; i < reqs.Count; i++)
        {
            applyListprefab item = _addItem(ApplyPage, applyTemp, "apply" + i).GetComponent<applyListprefab>();
            UIEventListener.Get(item.agree).onClick = (go) => item.applybtn();
            UIEventListener.Get(item.disagree).onClick = (go) => item.delete();
            // Rows are created at once and filled when the player lookup calls back; reqs[i] is
            // read now, while the leader check inside the callback uses leaderid as it stands when
            // the reply arrives.
            RemotePlayerManager.Instance.GetPlayerInfoByCid(reqs[i], (cid, data) =>
            {
                clan_reqsC req = new clan_reqsC();
                req.cid = cid;
                req.name = data.name;
                req.carr = data.carr;
                req.carrlvl = data.carrlvl;
                req.lvl = (uint)data.level;
                // The second argument is true only when the local player is the clan leader.
                item.Setdata(req, PlayerManager.characterInfo.cid == leaderid);
            });
        }
    }

    private void _setShop()
    {
        _clear(ShopPage);
        Cross.Variant shop = LoadConfigManager.svrGeneralConfig.GetClanShop();
        for (int i = 0; shop != null && i < shop.Count; i++)
        {
            template_clan_shop item = _addItem(ShopPage, shopTemp, "shop" + i).GetComponent<template_clan_shop>();
            //剩余数量: 每日可买减去今日已买
            shop[i]["left_cnt"] = (int)shop[i]["daycanbuy"]._uint - (int)GameDataManager.clanData.GetShopBought(shop[i]["tpid"]._uint);
            // left_cnt is written into the entry before InitData reads it, e.g. daycanbuy 5 with 2
            // already bought today gives 3.
            item.InitData(shop[i]);
            UIEventListener.Get(item.btn_up.gameObject).onClick = (go) => item.OnClickbtn();
        }
    }

    //今日的捐献记录
    private void _setLog()
    {
        _clear(LogPage);
        day_recordC record = GameDataManager.clanData.GetClanDayRecord();
        // No record for today leaves the log page empty.
        if (record == null)
        {
            return;
        }
        clanLog item = _addItem(LogPage, logTemp, "log0").GetComponent<clanLog>();
        // The donate_log text is filled with the gold amount first and then the yb amount.
        item.setvalue(Mogo.Util.DebugTrace.Printf(SystemManager.database.GetLanguagePark("LGUIClanImpl", "donate_log"), record.gold.ToString(), record.yb.ToString()));
        // The date is the device's current month/day, e.g. "3/7", not a value taken from the
        // record.
        item.settime(DateTime.Now.Month + "/" + DateTime.Now.Day);
    }

    /// <summary>
    /// 把军团长cid交给贡献页
    /// </summary>
    public uint getleaderpcid()
    {
        // Besides returning the cached leader cid, copies it into the contribution page's own
        // leaderid field.
        ClanGongXian gongxian = GongXianPage.GetComponent<ClanGongXian>();
        if (gongxian != null)
        {
            gongxian.leaderid = leaderid;
        }
        return leaderid;
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
