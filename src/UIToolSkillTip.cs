/*
 * Fills and shows a skill tooltip with an icon, a localized name and a description taken from a
 * skillsInfo. Show(o, true) calls SetPanel and then activates the object, but SetPanel writes
 * nothing unless the public _isShow flag is set.
 */
using UnityEngine;
using Cross;



public class UIToolSkilltip : MonoBehaviour
{
    public bool _isShow;
    public UISprite uispriteIcon;
    public UILabel uilabelTitle, uiexplain;

    public void SetPanel(skillsInfo o)
    {
        string str2 = SystemManager.database.GetLanguagePark("skill", "skill_lvl_name");
        string str1 = SystemManager.database.GetLanguagePark("skillName", o.skid.ToString());

        if (!_isShow)
        {
            return;
        }
        if (_isShow)
        {
            // Assigns the preloaded icon atlas only when none is set yet.
            if (uispriteIcon.atlas == null)
            {
                uispriteIcon.atlas = GUIManager.Instance.GetPreloadedAtlas("AllIcon_Atlas");
            }
           
            // A learned skill is described at its current level sklvl under the curSkill heading;
            // an unlearned one is described at level 1 under nextSkill.
            if (o.islearn)
            {
                uispriteIcon.spriteName = LoadConfigManager.svrSkillConfig.GetSkillIconName((int)o.skid);
                uilabelTitle.text = str1;
                uiexplain.text = SystemManager.database.GetLanguagePark("newpanel", "curSkill") + UIUtility.GetContentSkill(o, (int)o.sklvl, null, false);
            }
            else
            {
                uispriteIcon.spriteName = LoadConfigManager.svrSkillConfig.GetSkillIconName((int)o.skid);
                uilabelTitle.text = str1;
                uiexplain.text = SystemManager.database.GetLanguagePark("newpanel", "nextSkill") + UIUtility.GetContentSkill(o, 1, null, false);
            }
           
        
        }
    }

    public void Show(skillsInfo o,bool isShow)
    {
        if (isShow)
        {
            SetPanel(o);
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

}
