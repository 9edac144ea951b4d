/*
 * Caches learned skills by skill id and skill books by book id from server messages. A full info
 * reply replaces both caches and rebuilds the skill bar; learn and upgrade replies change single
 * entries, and a learn reply also informs PlayerManager. Other methods answer queries from these
 * caches, reading the per-level config only for GetQiSkillBySkillid.
 */
using System.Collections.Generic;
using Cross;
using NetSocket.Request;

/// <summary>
/// 技能数据: 已学技能与技能书
/// </summary>
public class SkillData
{
    protected Dictionary<uint, skillsInfo> _skills = new Dictionary<uint, skillsInfo>();
    protected Dictionary<uint, skillbooks> _books = new Dictionary<uint, skillbooks>();
    public skillInfoup skillup = null;

    public void OnGetSkillInfoRes(s2c_get_skill_info_res data)
    {
        // Full replacement: entries missing from the reply are dropped, and for a repeated id the
        // last one wins.
        _skills.Clear();
        if (data.skills != null)
        {
            for (int i = 0; i < data.skills.Count; i++)
            {
                _skills[data.skills[i].skid] = data.skills[i];
            }
        }
        _books.Clear();
        if (data.books != null)
        {
            for (int i = 0; i < data.books.Count; i++)
            {
                _books[data.books[i].bkid] = data.books[i];
            }
        }
        skillup = data.skillup;
        RefreshSkillListAndSkillBtn();
    }

    /// <summary>
    /// 学会新技能
    /// </summary>
    public void OnSkillLearn(s2c_skill_learn data)
    {
        // A positive delete_skid removes the old skill before the new one is stored.
        if (data.delete_skid > 0)
        {
            _skills.Remove(data.delete_skid);
        }
        skillsInfo skill = new skillsInfo();
        skill.skid = data.skid;
        skill.sklvl = data.sklvl;
        skill.spt = data.spt;
        skill.bkid = data.bkid;
        skill.bk_lvl = data.bk_lvl;
        skill.edu_id = data.edu_id;
        // An existing entry with the same skid is overwritten.
        _skills[skill.skid] = skill;
        _setBook(data.bkid, data.bk_lvl);
        if (PlayerManager.Instance != null)
        {
            PlayerManager.Instance.addNewSkill(data);
        }
    }

    /// <summary>
    /// 技能升级 (技能栏由网络层交给 PlayerManager.OnSkilLvlUp 刷新)
    /// </summary>
    public void OnSkillupRes(s2c_skillup_res data)
    {
        skillsInfo skill;
        // An unknown skid leaves the skills as they are, but the book level is still recorded.
        if (_skills.TryGetValue(data.skid, out skill))
        {
            skill.sklvl = data.sklvl;
            skill.bkid = data.bkid;
            skill.bk_lvl = data.bk_lvl;
        }
        _setBook(data.bkid, data.bk_lvl);
    }

    void _setBook(uint bkid, uint bk_lvl)
    {
        // Book id 0 means no book, so nothing is stored.
        if (bkid == 0)
        {
            return;
        }
        skillbooks book;
        if (!_books.TryGetValue(bkid, out book))
        {
            book = new skillbooks();
            book.bkid = bkid;
            _books[bkid] = book;
        }
        // Existing books are updated in place, new ones are added.
        book.bk_lvl = bk_lvl;
    }

    public bool isLearnSkill(int skid)
    {
        return _skills.ContainsKey((uint)skid);
    }

    public Dictionary<uint, skillbooks> get_book_list()
    {
        // Returns the live dictionary, so changes by the caller change this cache.
        return _books;
    }

    /// <summary>
    /// 技能书里的技能
    /// </summary>
    public Dictionary<uint, skillsInfo> get_book_skill_list()
    {
        // A new dictionary, but the skillsInfo objects are the cached ones.
        Dictionary<uint, skillsInfo> ret = new Dictionary<uint, skillsInfo>();
        foreach (KeyValuePair<uint, skillsInfo> pair in _skills)
        {
            if (pair.Value.bkid > 0)
            {
                ret.Add(pair.Key, pair.Value);
            }
        }
        return ret;
    }

    /// <summary>
    /// 气技能给变身(泰坦)增加的时间(秒), 没学会为0
    /// 配置: skill 的 lv[等级-1].rage_tm
    /// </summary>
    public float GetQiSkillBySkillid(int skid)
    {
        skillsInfo skill;
        // Skills not learned, or at level 0, add no time.
        if (!_skills.TryGetValue((uint)skid, out skill) || skill.sklvl == 0)
        {
            return 0;
        }
        Variant conf = LoadConfigManager.svrSkillConfig.get_skill_conf(skid);
        if (conf == null || !conf.ContainsKey("lv"))
        {
            return 0;
        }
        // Level n reads entry n-1, e.g. level 3 reads lv[2].
        Variant lv = conf["lv"][(int)skill.sklvl - 1];
        if (lv == null || !lv.ContainsKey("rage_tm"))
        {
            return 0;
        }
        return lv["rage_tm"]._float;
    }

    /// <summary>
    /// 重新刷新技能列表和技能按钮
    /// </summary>
    public void RefreshSkillListAndSkillBtn()
    {
        //技能栏先回到没学技能时的样子(锁, 锁文字, 怒气技能), 再放上学会的技能
        if (PlayerSkillUseController.Instance != null)
        {
            PlayerSkillUseController.Instance.InitialNormalSkillLock();
        }
        if (PlayerManager.Instance != null)
        {
            PlayerManager.Instance.refreshSkillList(_skills, _books);
        }
    }
}
