/*
 * Shows a titan's skills: icons are loaded into the SkillList children, grey and locked when not
 * learned. Clicking a skill shows its name and description and highlights the matching Selects
 * entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaitanSkillPage : MonoBehaviour
{
    public Transform SkillList;
    public UILabel SkillName;
    public UILabel SkillDesc;
    private List<int> skillIds;
    public GameObject[] Selects;
    bool _firstset = true;

    public void SetSkills(Cross.Variant data)
    {
        if (_firstset)
        {
            // Data index i maps to SkillList child i, whose child 0 is the icon and child 1 the
            // lock marker.
            skillIds = new List<int>();
            for (var i = 0; i < data.Count; i++)
            {
                skillIds.Add(data[i]["skill_id"]);
                string icon = LoadConfigManager.svrSkillConfig.GetSkillIconName(data[i]["skill_id"]);
                if (!string.IsNullOrEmpty(icon) && GUIManager.Instance != null)
                {
                    UISprite skillicon = SkillList.GetChild(i).GetChild(0).GetComponent<UISprite>();
                    GameObject suo = SkillList.GetChild(i).GetChild(1).gameObject;
                    GUIManager.Instance._LoadTexture(icon, skillicon);
                    skillicon.SetGray(!data[i]["learn"]._bool);
                    suo.SetActive(!data[i]["learn"]._bool);
                    skillicon.height = 80;
                    skillicon.width = 80;

                }
            }
        }
        // Always ends by selecting the first skill, so SkillList needs at least one child.
        OnClickSkill(SkillList.GetChild(0).gameObject);
    }

    /// <summary>
    /// The clicked object's name must be its numeric index: a name of "2" reads skillIds[2] and
    /// activates only Selects[2].
    /// </summary>
    public void OnClickSkill(GameObject go)
    {
        string skilldesc = SystemManager.database.GetLanguagePark("skill",
            "skilldesc_" + skillIds[Convert.ToInt32(go.name)].ToString());
        string skillname = SystemManager.database.GetLanguagePark("skillName",skillIds[Convert.ToInt32(go.name)].ToString());
        SkillDesc.text = skilldesc;
        SkillName.text = skillname;
        for (var i = 0; i < Selects.Length; i++)
        {
            Selects[i].SetActive(Convert.ToInt32(go.name) != i ? false : true);
        }

    }
}
