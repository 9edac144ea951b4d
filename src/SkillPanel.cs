/*
 * Drives a multi-page skill pad. OpenShowPad shows or hides the pad. When shown, it activates only
 * the page matching the 1-based page number, sets the title from the language table and fills the
 * page's content. Page 1 lists learned book skills by reusing or creating child items under
 * SkillList. Page 3 asks the general config for titan skills, limited to the slots TaitanPage has,
 * and marks which are learned. Page 2 gets no content here.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// 技能面板: 1 技能 2 技能栏设置 3 天赋
/// </summary>
public class SkillPanel : PadBase
{
    public GameObject[] Pages;
    public UILabel titleLabel;
    //第1页: 学会的技能书技能(图标, 名字和等级)
    public Transform SkillList;
    //第3页: 泰坦形态的技能
    public TaitanSkillPage TaitanPage;

    public int curPage = 1;

    public void OpenShowPad(bool isShow, int page)
    {
        // Hiding leaves curPage and the active page unchanged.
        ShowPad(isShow);
        if (isShow)
        {
            curPage = page;
            if (Pages != null)
            {
                for (int i = 0; i < Pages.Length; i++)
                {
                    if (Pages[i] != null)
                    {
                        // Pages are 1-based: page 1 activates Pages[0]. A page outside the array
                        // leaves every page inactive.
                        Pages[i].SetActive(i + 1 == page);
                    }
                }
            }
            // Language key is "page" plus the number, e.g. "page3".
            titleLabel.text = SystemManager.database.GetLanguagePark("skillpanel", "page" + page);
            if (page == 1)
            {
                showSkills();
            }
            else if (page == 3)
            {
                showTaitanSkills();
            }
        }
    }

    //每个学会的技能一项: 图标, "名字 Lv.等级"
    void showSkills()
    {
        if (SkillList == null)
        {
            return;
        }
        int n = 0;
        foreach (skillsInfo skill in GameDataManager.skillData.get_book_skill_list().Values)
        {
            // Existing children are reused in order, and new ones are built only when there are
            // more skills than children.
            Transform item = n < SkillList.childCount ? SkillList.GetChild(n) : null;
            if (item == null)
            {
                item = new GameObject().transform;
                item.parent = SkillList;
                item.gameObject.AddComponent<UISprite>();
                GameObject label = new GameObject("name");
                label.transform.parent = item;
                label.AddComponent<UILabel>();
            }
            item.name = skill.skid.ToString();
            item.gameObject.SetActive(true);
            GUIManager.Instance._LoadTexture(LoadConfigManager.svrSkillConfig.GetSkillIconName((int)skill.skid), item.GetComponent<UISprite>());
            item.GetChild(0).GetComponent<UILabel>().text = SystemManager.database.GetLanguagePark("skillName", skill.skid.ToString()) + " Lv." + skill.sklvl;
            n++;
        }
        // Leftover items are hidden, e.g. 5 children and 3 skills deactivates children 3 and 4.
        for (int i = n; i < SkillList.childCount; i++)
        {
            SkillList.GetChild(i).gameObject.SetActive(false);
        }
    }

    //爵位的泰坦技能, 学会的亮着
    void showTaitanSkills()
    {
        if (TaitanPage == null || PlayerManager.characterInfo == null)
        {
            return;
        }
        // The slot count of TaitanPage's list caps how many configured skills are taken.
        Variant skills = LoadConfigManager.svrGeneralConfig.GetNobilitySkillListByPanel(PlayerManager.characterInfo.noblv, (uint)PlayerManager.characterInfo.carr, TaitanPage.SkillList.childCount);
        if (skills.Count == 0)
        {
            // With no configured skills, SetSkills is not called, so whatever the page showed
            // before stays.
            return;
        }
        Variant data = new Variant();
        for (int i = 0; i < skills.Count; i++)
        {
            // One entry per skill, holding the skill id and whether the character has learned it.
            data.pushBack(APP.createGroup("skill_id", skills[i]["skill_id"]._int, "learn", GameDataManager.skillData.isLearnSkill(skills[i]["skill_id"]._int)));
        }
        TaitanPage.SetSkills(data);
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
