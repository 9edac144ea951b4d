/*
 * Fills one row of the clan join-request list from a clan_reqsC record and lets the viewer accept
 * or reject it. Setdata stores the requester's cid, fills the name, level and job labels, and
 * shows either the live or the greyed button pair. applybtn and delete later send the decision for
 * that stored cid, remove the request, and call ChangeTog(2) on the clan panel.
 */
using UnityEngine;

public class applyListprefab : MonoBehaviour
{
    public UILabel name;
    public UILabel level;
    public UILabel job;
    public GameObject agree;
    public GameObject disagree;
    public GameObject greyagree;
    public GameObject greydisagree;

    /// <summary>
    /// Set only when Setdata gets non-null data, so a row filled with null keeps its earlier cid,
    /// or zero, for applybtn, delete and getCid.
    /// </summary>
    private uint cid;
    public applyListprefab()
    {
    }

    public void Setdata(clan_reqsC data, bool show)
    {
        if (data != null)
        {
            cid = data.cid;
            _setname(data.name);
            _setlevel(data.lvl);
            uint _camp = GameDataManager.clanData.clanCamp();
            // The lookup key is carr_{camp}_{carr}_{carrlvl}; for example camp 1, carr 3, carrlvl
            // 2 gives carr_1_3_2.
            string _carrstr = SystemManager.database.GetLanguagePark("carr", "carr_" + _camp + "_" + data.carr + "_" + data.carrlvl);
            _setcarrStr(_carrstr);
        }

        _setFunbtn(show);
    }

    private void _setname(string txt)
    {
        if (name != null)
        {
            name.text = txt;
        }
    }

    private void _setlevel(uint txt)
    {
        if (level != null)
        {
            level.text = txt.ToString();
        }
    }

    private void _setcarrStr(string txt)
    {
        if (job != null)
        {
            job.text = txt;
        }
    }

    private void _setFunbtn(bool show)
    {
        agree.SetActive(show);
        disagree.SetActive(show);
        greyagree.SetActive(!show);
        greydisagree.SetActive(!show);
    }

    public void applybtn()
    {
        GameDataManager.clanData.aprov_join_clan(cid, true);
        GameDataManager.clanData.remove_clan_req(cid);
        GUIManager.ClanPanel.ChangeTog(2);
    }

    public void delete()
    {
        GameDataManager.clanData.aprov_join_clan(cid, false);
        GameDataManager.clanData.remove_clan_req(cid);
        GUIManager.ClanPanel.ChangeTog(2);
    }

    public uint getCid()
    {
        return cid;
    }

    public void _Destoryself()
    {
        Destroy(gameObject);
    }
}
