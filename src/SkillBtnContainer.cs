/*
 * Serializable bundle of one skill slot's objects and state, filled in the Inspector or by other
 * code; it starts Locked.
 */
using UnityEngine;

//技能栏上一个技能位的界面元素与状态
[System.Serializable]
public class SkillBtnContainer
{
    public int skillPos;
    public int skillId;
    public int skillbtnState = SKillBtnState.Locked;
    public bool isFlying;
    public GameObject skillGo;
    public SkillBtn skillbtn;
    public UISprite skillicon;
    public GameObject skillLock;
    public UISprite lockbg;
    public UILabel locklable;
    public UISprite canunlockAnimation;
}
