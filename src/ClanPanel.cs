using UnityEngine;

/// <summary>
/// 军团面板: 页签(信息/成员/申请/任务/贡献), 工资红点
/// </summary>
public class ClanPanel : PadBase
{
    public UIToggle[] Toggles;
    public GameObject SalaryRed;
    public GameObject ClanTaskPage;
    public GameObject GongXianPage;
    public UILabel titleLabel;

    //军团长cid
    public uint leaderid;

    //当前页签
    public int curTog = 1;
    public string curTogName = string.Empty;

    private ClanTask __clanTask;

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
            SalaryRed.SetActive(!GameDataManager.clanData.IsGetClanDaySalary);
        }
    }

    /// <summary>
    /// 按名字切换页签
    /// </summary>
    public void SetTog(string name)
    {
        curTogName = name;
        if (Toggles != null)
        {
            for (int i = 0; i < Toggles.Length; i++)
            {
                if (Toggles[i] != null)
                {
                    Toggles[i].value = Toggles[i].name == name;
                }
            }
        }
        ClanTaskPage.SetActive(name == "ClanTask");
        if (name == "ClanTask")
        {
            _clanTask.RefreshClanMis();
        }
    }

    /// <summary>
    /// 按序号切换页签
    /// </summary>
    public void ChangeTog(int index)
    {
        curTog = index;
        if (Toggles != null && index > 0 && index <= Toggles.Length && Toggles[index - 1] != null)
        {
            SetTog(Toggles[index - 1].name);
        }
    }

    /// <summary>
    /// 把军团长cid交给贡献页
    /// </summary>
    public uint getleaderpcid()
    {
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
