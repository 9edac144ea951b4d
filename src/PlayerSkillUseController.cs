/*
 * Runs the player's on-screen skill pad. It manages six slot containers: slot 0 is the normal
 * attack, and slots 1–5 are filled by a skill template's skillPos. It also manages an angry-skill
 * button and a flying button that animates a newly gained skill into its slot. Skills arrive
 * through AddSkill, FlyNewSkill, SetBookSkillBar and SetNormalSkil, which go through ChangeSkill
 * and InitialSkillBtn to set each container's skillId, state and icon; RemoveSkill and LockSkill
 * undo this. The skillId and the Locked/ReadyToUnlock/Unlocked state on each container are the
 * shared state that taps, the quickbar export and CheckUnlocked read. Awake must run first,
 * because it sets the singleton and wires every button listener. ChangeSkillPadMode switches
 * between the normal layout and a three-slot layout whose locks come from nobility config.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cross;
using Welrovo.Util;
using System.Linq;

public class PlayerSkillUseController : MonoBehaviour {

    public GameObject switchTargetBtn;

    /// <summary>
    /// Lets AddSkill place a position-4 skill only while true. The first placement unlocks slot 4
    /// and sets this to false, so later position-4 skills passed to AddSkill are ignored until
    /// something sets it back to true.
    /// </summary>
    public bool isSetCloak = true;

    #region  技能释放类型
        
    protected static  uint TYPE_NORMAL_SKILL = 1;
    protected static  uint TYPE_BOOK_SKILL   = 2;
    protected static  uint TYPE_CLOAK_SKILL  = 3;
    protected static  uint TYPE_FLY_SKILL    = 4;
    protected static  uint TYPE_ITEM         = 5;
        
    #endregion

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before the component wakes and
    /// after it is destroyed.
    /// </summary>
    static PlayerSkillUseController _instance;

    /// <summary>
    /// InitialAngrySKill compares with a strict greater-than. A current mission id of 326 still
    /// hides the locked angry button, while 327 shows it.
    /// </summary>
    readonly static uint AngrySkillShowMisId = 326;   //大于此任务后，怒气技能才显示

    #region 基础物理背景
    public static PlayerSkillUseController Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Slot fields indexed 0–5 by GetSkillBtnByIndex. Slot 0 is driven by press, release and swipe
    /// handlers. Slots 1–5 match a skill template's skillPos, and their containers carry skillPos,
    /// skillId, state, icon and lock objects.
    /// </summary>
    public SkillBtnContainer skillbutton0;
    public SkillBtnContainer skillbutton1;
    public SkillBtnContainer skillbutton2;
    public SkillBtnContainer skillbutton3;
    public SkillBtnContainer skillbutton4;
    public SkillBtnContainer skillbutton5;

    public SkillBtnContainer angrybutton;//怒气技能容器
    public GameObject AngryFullAnim;//怒气技能满特效
    public GameObject AngryNum;//怒气背景数字框

    public SkillBtnContainer FlySKillbtn;//飞出的怒气技能容器
    public List<SkillCoolDownCom> skills;//所有技能按钮的cd动画

    /// <summary>
    /// Maps indexes 0–5 to the slot fields. Any other index, including negative ones, returns null.
    /// InitialTaitanSkillLock treats null as an unknown position and skips that skill.
    /// </summary>
    public SkillBtnContainer GetSkillBtnByIndex(int index)
    {
        switch (index)
        {
            case 0:
                return skillbutton0;

            case 1:
                return skillbutton1;

            case 2:
                return skillbutton2;

            case 3:
                return skillbutton3;

            case 4:
                return skillbutton4;

            case 5:
                return skillbutton5;
        }

        return null;
    }

    /// <summary>
    /// Returns 0 both for an index outside 0–5 and for a slot whose skillId is 0. Locking a slot
    /// resets its skillId to 0, so a locked or empty slot and an invalid index look the same to
    /// callers.
    /// </summary>
    public int GetSkillBtnSkidByIndex(int index)
    {
        SkillBtnContainer container = GetSkillBtnByIndex(index);

        if (container != null)
        {
            return container.skillId;
        }

        return 0;
    }
    
    /// <summary>
    /// Looks up the slot's skill template and returns its cdgroup. It returns -1 when the slot
    /// holds no skill, the index is out of range, the database is not ready, or the template is
    /// missing.
    /// </summary>
    public int GetSkillBtnCdGroupByIndex(int index)
    {
        int skId = GetSkillBtnSkidByIndex(index);

        if (skId != 0 && SystemManager.database != null)
        {
            SkillTemplate skill = SystemManager.database.GetSkill(skId);

            if (skill != null)
            {
                return skill.cdgroup;
            }
        } 

        return -1;
    }


    /// <summary>
    /// Builds one quickbar entry for each slot 0–5 whose skillId is non-zero. Each entry has pos 49
    /// plus the slot index and linktp 1. For example, skill 650 on slot 1 with slot 3 empty gives
    /// an entry {id 650, pos 50, linktp 1}, and slot 3 is left out. Every call returns the same
    /// list instance.
    /// </summary>
    public List<msg_quickbar> GetQuickBarArr()
    {
        // The shared buffer is cleared first, so a list returned by an earlier call is emptied and
        // refilled. A caller that must keep a result across calls has to copy it.
        tempquickBar.Clear();


        if (skillbutton0.skillId != 0)
        {
            msg_quickbar quickbar = new msg_quickbar();

            quickbar.id     = (uint)skillbutton0.skillId;
            quickbar.pos    = (uint)49;
            quickbar.linktp = (uint)1; 

            tempquickBar.Add(quickbar);
        }

        if (skillbutton1.skillId != 0)
        {
            msg_quickbar quickbar = new msg_quickbar();

            quickbar.id     = (uint)skillbutton1.skillId;
            quickbar.pos    = (uint)50;
            quickbar.linktp = (uint)1;

            tempquickBar.Add(quickbar);
        }

        if (skillbutton2.skillId != 0)
        {
            msg_quickbar quickbar = new msg_quickbar();

            quickbar.id     = (uint)skillbutton2.skillId;
            quickbar.pos    = (uint)51;
            quickbar.linktp = (uint)1;

            tempquickBar.Add(quickbar);
        }

        if (skillbutton3.skillId != 0)
        {
            msg_quickbar quickbar = new msg_quickbar();

            quickbar.id     = (uint)skillbutton3.skillId;
            quickbar.pos    = (uint)52;
            quickbar.linktp = (uint)1;

            tempquickBar.Add(quickbar);
        }

        if (skillbutton4.skillId != 0)
        {
            msg_quickbar quickbar = new msg_quickbar();

            quickbar.id     = (uint)skillbutton4.skillId;
            quickbar.pos    = (uint)53;
            quickbar.linktp = (uint)1;

            tempquickBar.Add(quickbar);
        }

        if (skillbutton5.skillId != 0)
        {
            msg_quickbar quickbar = new msg_quickbar();

            quickbar.id     = (uint)skillbutton5.skillId;
            quickbar.pos    = (uint)54;
            quickbar.linktp = (uint)1;

            tempquickBar.Add(quickbar);
        }

        return tempquickBar;
    }
    
    #endregion
      
    /// <summary>
    /// Reusable buffer returned by GetQuickBarArr. It is never replaced, only cleared and refilled.
    /// </summary>
    List<msg_quickbar> tempquickBar = new List<msg_quickbar>();

    /// <summary>
    /// Sets the singleton before anything else can query Instance. It then lists slots 1–3, in that
    /// order, as the auto-fight slots and wires the button listeners that OnDestroy later removes.
    /// </summary>
    void Awake()
    {
        _instance = this;

        autoFightSkilList = new List<SkillBtnContainer>();
        autoFightSkilList.Add(skillbutton1);
        autoFightSkilList.Add(skillbutton2);
        autoFightSkilList.Add(skillbutton3);

        InitialSkillBtnsClick();

    }

    /// <summary>
    /// Runs after every Awake, so SkillCdController can safely look up this controller's slots. If
    /// that controller does not exist, nothing is initialised here.
    /// </summary>
    void Start()
    {
        if (SkillCdController.Instance != null)
        {
            SkillCdController.Instance.Initial();    
        }
    }

    /// <summary>
    /// Book skill entries built by getBookSkillForBkid. InitialLockBookSkills, the lock-click
    /// handlers and getSkillInfo read them, matching each entry's 0-based idx to a slot's skillPos
    /// minus one.
    /// </summary>
    List<skillsInfo> bookskillshowArr = new List<skillsInfo>();
    skillsInfo angrySkillinfo = new skillsInfo();

    /// <summary>
    /// Rebuilds bookskillshowArr for one book. Each entry in the client display list becomes a
    /// skillsInfo with its skid and idx. The server book config is then searched at level bk_lvl
    /// for an entry with the same idx. A match copies the server sklvl; no match marks the entry
    /// unlearned with sklvl 0. Either way the entry gets the book id and level, and output order
    /// follows the client display list. If the server has no config for the book, the list stays
    /// empty.
    /// </summary>
    protected void getBookSkillForBkid(skillbooks bkdata)
    {
        // Clearing first means an early return leaves an empty list, never entries from a
        // previously shown book.
        bookskillshowArr.Clear();

        Variant curdata = LoadConfigManager.svrSkillConfig.get_book_conf((int)bkdata.bkid);
        Variant displaydata = LoadConfigManager.clientGeneralConfig.GetBookSkillForIndex((int)bkdata.bkid);

        if (curdata == null)
        {
            return;
        }

        if (curdata.ContainsKey("bk_lvl"))
        {
            // bk_lvl is used directly as an index into the level array. InitialNormalSkillLock
            // passes 1, so the element at index 1 is read.
            Variant curlvl = curdata["bk_lvl"][(int)bkdata.bk_lvl];
            Variant svrskillArr = null;

            if (curlvl.ContainsKey("bk_skill"))
            {
                svrskillArr = curlvl["bk_skill"];
            }


            for (int i = 0; i < displaydata._arr.Count; i++)
            {
                skillsInfo skillinfo = new skillsInfo();
                skillinfo.skid = displaydata[i]["skid"]._uint;
                skillinfo.idx = displaydata[i]["idx"]._int;

                bool isfind = false;

                //根据idx找到对应位置技能
                if (svrskillArr != null)
                {
                    // The inner search stops at the first server entry with the same idx, so a
                    // duplicate idx on the server side is ignored.
                    for (int j = 0; j < svrskillArr._arr.Count; j++)
                    {
                        Variant skdata = svrskillArr[j];
                        if (skdata["idx"]._int == skillinfo.idx)
                        {
                            isfind = true;

                            skillinfo.idx = skdata["idx"]._int;
                            skillinfo.sklvl = skdata["sklvl"]._uint;

                            skillinfo.bkid = bkdata.bkid;
                            skillinfo.bk_lvl = bkdata.bk_lvl;

                            bookskillshowArr.Add(skillinfo);

                            break;
                        }

                    }
                }

                //没找到时显示未掌握的技能图标
                if (isfind == false)
                {
                    // Only unmatched entries set islearn explicitly. Matched entries keep whatever
                    // value the new skillsInfo starts with.
                    skillinfo.islearn = false;
                    skillinfo.sklvl = 0;

                    skillinfo.bkid = bkdata.bkid;
                    skillinfo.bk_lvl = bkdata.bk_lvl;

                    bookskillshowArr.Add(skillinfo);
                }

            }
        }
    }

    /// <summary>
    /// Chooses a book id for the player's career from a comma-separated common config string. Camps
    /// 0 and 1 read one key and camp 2 reads the other, taking element carr-1 because careers are
    /// 1-based. For example, a value of "11,12,13" with carr 2 gives 12. Any other camp, or a
    /// missing config entry, returns 0, which InitialNormalSkillLock treats as no book.
    /// </summary>
    private uint isCutscenelvlLearnSkill(int carr, uint camp)
    {
        if (camp == 1 || camp == 0) //归一阵营
        {
            Variant zcarrbookskillid = LoadConfigManager.clientGeneralConfig.GetCommonConf("zcarrbookskillid");

            if (zcarrbookskillid != null)
            {
                string[] zcarrbookskillidarr = zcarrbookskillid._str.split(",");

                return Convert.ToUInt32(zcarrbookskillidarr[carr - 1]);
            }
        }
        else if (camp == 2) //统一阵营
        {
            Variant xcarrbookskillid = LoadConfigManager.clientGeneralConfig.GetCommonConf("xcarrbookskillid");

            if (xcarrbookskillid != null)
            {
                string[] xcarrbookskillidarr = xcarrbookskillid._str.split(",");

                return Convert.ToUInt32(xcarrbookskillidarr[carr - 1]);
            }
        }

        return 0;
    }


    #region 柏拉图技能

    /// <summary>
    /// Mode flag for the pad. InitialTaitanSkillLock runs only when it is true and
    /// InitialNormalSkillLock only when it is false.
    /// </summary>
    bool _isCurSkillPadTaitanMode;

    public bool IsCurSkillPadTaitanMode
    {
        get
        {
            return _isCurSkillPadTaitanMode;
        }

    }

    /// <summary>
    /// Sets the mode flag before calling the matching lock initialiser, because each initialiser
    /// returns at once if the flag does not match its mode. Slots 1–3 move to the chosen layout's
    /// positions. Slots 4 and 5 and the angry button are hidden in the three-slot layout and shown
    /// again in the normal one.
    /// </summary>
    public void ChangeSkillPadMode(bool toTaitan)
    {
        if (toTaitan)
        {
            _isCurSkillPadTaitanMode = true;

            skillbutton1.skillGo.transform.localPosition = taitanSkill1pos;
            skillbutton2.skillGo.transform.localPosition = taitanSkill2pos;
            skillbutton3.skillGo.transform.localPosition = taitanSkill3pos;

            skillbutton4.skillGo.SetActive(false);
            skillbutton5.skillGo.SetActive(false);
            angrybutton.skillGo.SetActive(false);

            InitialTaitanSkillLock();
        }

        else
        {
            _isCurSkillPadTaitanMode = false;

            skillbutton1.skillGo.transform.localPosition = normalSkill1pos;
            skillbutton2.skillGo.transform.localPosition = normalSkill2pos;
            skillbutton3.skillGo.transform.localPosition = normalSkill3pos;

            skillbutton4.skillGo.SetActive(true);
            skillbutton5.skillGo.SetActive(true);
            angrybutton.skillGo.SetActive(true);

            InitialNormalSkillLock();
        }
    }

    /// <summary>
    /// Local positions of slots 1–3 in the three-slot layout. The normal* vectors below restore the
    /// normal layout.
    /// </summary>
    Vector3 taitanSkill1pos = new Vector3(-196,56,0);
    Vector3 taitanSkill2pos = new Vector3(-177, 164, 0);
    Vector3 taitanSkill3pos = new Vector3(-78, 229, 0);

    Vector3 normalSkill1pos = new Vector3(-200.8f, 51, 0);
    Vector3 normalSkill2pos = new Vector3(-202.7f, 138.7f, 0);
    Vector3 normalSkill3pos = new Vector3(-144, 217, 0);

    /// <summary>
    /// Skill list from the nobility config for panel 5, refreshed each time InitialTaitanSkillLock
    /// runs.
    /// </summary>
    Variant CurSkills;


    /// <summary>
    /// For each skill configured for the player's noblv and career, finds the slot named by the
    /// skill's skillPos. It removes any lock-click handler and loads the skill's icon. For every
    /// slot except 0, it shows the position's lock text and lock sprite, enlarges the icon, sets
    /// the state to Locked and clears skillId. Skills with no template, or with a position outside
    /// 0–5, are logged or skipped, and the loop moves on.
    /// </summary>
    void InitialTaitanSkillLock()
    {
        if (!_isCurSkillPadTaitanMode)
        {
            return;
        }

        CurSkills = LoadConfigManager.svrGeneralConfig.GetNobilitySkillListByPanel(PlayerManager.characterInfo.noblv, (uint)PlayerManager.characterInfo.carr, 5);

        for (int i = 0; i < CurSkills.Count; i++)
		{

            int skillId = (int)CurSkills[i]["skill_id"];

            SkillTemplate skill = SystemManager.database.GetSkill(skillId);

            if (skill == null)
            {
                continue;
            }
            //默认第四个技能位是玩家自己的技能，柏拉图技能位是1，2，3.如果动态加载，则需要改一下逻辑
            SkillBtnContainer skillBtn = GetSkillBtnByIndex(skill.skillPos);
            if (skillBtn == null)
            {
                Debug.LogError("no such skillid taitan skillpos" + skillId + "  " + skill.skillPos) ;
                continue;
            }

            // Removes the handler that InitialLockClick or LockSkill attached in normal mode, so
            // tapping the lock here does nothing.
            UIEventListener.Get(skillBtn.skillLock).onClick = null;
            
            string iconName = LoadConfigManager.svrSkillConfig.GetSkillIconName(skillId);
            
            if (string.IsNullOrEmpty(iconName))
            {
                Debug.LogError("GetSkillIconName  = " + skillBtn.skillId + iconName);
                // An empty icon name returns from the whole method. Any remaining configured
                // skills are then left without icon or lock setup, unlike the skip cases above,
                // which continue.
                return;
            }

            if (GUIManager.Instance != null)
            {
                GUIManager.Instance._LoadTexture(iconName, skillBtn.skillicon);    
            }


            if (skillBtn.locklable != null && skillBtn.skillPos !=0)
            {
                skillBtn.locklable.text = GetLockTxt(skillBtn.skillPos);
                skillBtn.locklable.gameObject.SetActive(true);

                if (skillBtn.canunlockAnimation != null)
                {
                    skillBtn.canunlockAnimation.gameObject.SetActive(false);
                }
                skillBtn.lockbg.gameObject.SetActive(true);

                skillBtn.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                if (skillBtn.skillLock != null && skillBtn.skillLock.activeSelf == false)
                {
                    skillBtn.skillLock.SetActive(true);
                }

                skillBtn.skillbtnState = SKillBtnState.Locked;

                skillBtn.skillId = 0;
            }
		}
         

    }

    /// <summary>
    /// Returns the language text for lock positions 1, 2 and 3. Any other position yields an empty
    /// string.
    /// </summary>
    string GetLockTxt(int pos)
    {
        string locktxt = string.Empty;
        switch (pos)
		{
            case 1:
                locktxt = SystemManager.database.GetLanguagePark("taitan","skillopen_1");
                break;
            case 2:
                locktxt = SystemManager.database.GetLanguagePark("taitan", "skillopen_2");
                break;
            case 3:
                locktxt = SystemManager.database.GetLanguagePark("taitan", "skillopen_3");
                break;
        }
        return locktxt;
    }
    #endregion


    /// <summary>
    /// Does nothing in the three-slot mode. If the player's career and camp yield a book id, it
    /// loads that book's level-1 skills into bookskillshowArr, attaches tooltip lock clicks to
    /// slots 1–3 and shows the book skills' icons on them. Slots 1–5 are then run through
    /// LockSkill, and the angry button is set up last.
    /// </summary>
    public void InitialNormalSkillLock()
    {
        if (_isCurSkillPadTaitanMode)
        {
            return;
        }

        uint bookskillId = isCutscenelvlLearnSkill(PlayerManager.characterInfo.carr, PlayerManager.characterInfo.camp);

        if (bookskillId != 0)
        {
            skillbooks skillbookdata = new skillbooks();

            skillbookdata.bkid = bookskillId;
            skillbookdata.bk_lvl = 1;

            getBookSkillForBkid(skillbookdata);

            InitialLockClick(skillbutton1);
            InitialLockClick(skillbutton2);
            InitialLockClick(skillbutton3);

            InitialLockBookSkills();

        }

        // LockSkill also calls InitialLockClick at its end, so slots 1–3 get their lock handler
        // again here even when no book id was found.
        LockSkill(skillbutton1);
        LockSkill(skillbutton2);
        LockSkill(skillbutton3);
        LockSkill(skillbutton4);
        LockSkill(skillbutton5);

        InitialAngrySKill();

    }

    /// <summary>
    /// Book idx is 0-based and skillPos is 1-based, so idx 0 goes to the slot with skillPos 1. Only
    /// the icon changes; the slot's state and skillId are left alone.
    /// </summary>
    void InitialLockBookSkills()
    {
        for (int i = 0; i < bookskillshowArr.Count; i++)
        {
            if (bookskillshowArr[i].idx == skillbutton1.skillPos - 1)
            {
                InitialLockSkillBtnIcon(skillbutton1, (int)bookskillshowArr[i].skid);
            }
            if (bookskillshowArr[i].idx == skillbutton2.skillPos - 1)
            {
                InitialLockSkillBtnIcon(skillbutton2, (int)bookskillshowArr[i].skid);
            }
            if (bookskillshowArr[i].idx == skillbutton3.skillPos - 1)
            {
                InitialLockSkillBtnIcon(skillbutton3, (int)bookskillshowArr[i].skid);
            }
        }
    }

    /// <summary>
    /// Shows a skill's icon on a container without assigning the skill. An empty icon name is
    /// logged and leaves the current icon unchanged.
    /// </summary>
    void InitialLockSkillBtnIcon(SkillBtnContainer container, int skId)
    {
        string iconName = LoadConfigManager.svrSkillConfig.GetSkillIconName(skId);

        if (string.IsNullOrEmpty(iconName))
        {
            Debug.LogError("GetSkillIconName  = " + container.skillId + iconName);
            return;
        }

        if (GUIManager.Instance != null)
        {
            GUIManager.Instance._LoadTexture(iconName, container.skillicon);    
        }
    }

    /// <summary>
    /// Sets a slot's look and state from its skillPos. Positions 1 and 2 are always locked with
    /// their level text. Position 3 depends on player level and whether the slot's skill is
    /// learned. Position 4 stays unlocked if it holds a skill, and otherwise shows a locked
    /// preview. Position 5 follows bol5. When locklable is null, all of this is skipped and only
    /// the lock click is rebound at the end.
    /// </summary>
    public void LockSkill(SkillBtnContainer skill)
    {

        if (skill.locklable != null)
        {
            if (skill.skillPos == 1)
            {
                skill.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "5js");
                skill.lockbg.gameObject.SetActive(false);

                skill.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                if (skill.skillLock != null && skill.skillLock.activeSelf == false)
                {
                    skill.skillLock.SetActive(true);
                }

                skill.skillbtnState = SKillBtnState.Locked;

                // A skillId of 0 makes a tap on this slot send skill 0 and keeps the slot out of
                // GetQuickBarArr.
                skill.skillId = 0;
            }
            else if (skill.skillPos == 2)
            {
                skill.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "10js");
                skill.lockbg.gameObject.SetActive(false);

                skill.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);


                if (skill.skillLock != null && skill.skillLock.activeSelf == false)
                {
                    skill.skillLock.SetActive(true);
                }

                skill.skillbtnState = SKillBtnState.Locked;

                skill.skillId = 0;
            }
            else if (skill.skillPos == 3)
            {
                if (PlayerManager.characterInfo.level >= 30)
                {
                    // Checks whether the slot's current skillId is learned. This must happen
                    // before the else branch resets skillId to 0.
                    if (GameDataManager.skillData.isLearnSkill(skill.skillId))
                    {
                        skill.locklable.gameObject.SetActive(false);
                        skill.locklable.text = string.Empty;
                        skill.lockbg.gameObject.SetActive(true);

                        skill.skillicon.transform.localScale = new Vector3(1f, 1f, 1f);

                        if (skill.skillLock != null)
                        {
                            skill.skillLock.SetActive(false);
                        }

                        skill.skillbtnState = SKillBtnState.Unlocked;
                    }
                    else
                    {
                        skill.locklable.gameObject.SetActive(true);
                        skill.lockbg.gameObject.SetActive(false);
                        skill.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                        if (skill.locklable != null)
                        {
                            skill.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "kejs");
                            skill.locklable.transform.FindChild("Sprite").gameObject.SetActive(true);
                        }
                        InitialSkUnlockAnim(skill);
                        if (skill.skillLock != null)
                        {
                            skill.skillLock.SetActive(true);
                        }

                        skill.skillbtnState = SKillBtnState.Locked;

                        skill.skillId = 0;

                        if (skill.skillLock != null)
                        {
                            // This handler is replaced by InitialLockClick at the end of
                            // LockSkill. That handler also opens the skill panel for slot 3 at
                            // level 30 or above while the slot is Locked or ReadyToUnlock.
                            UIEventListener.Get(skill.skillLock).onClick = (GameObject obj) =>
                            {
                                if (GUIManager.SkillPanel != null)
                                {
                                    GUIManager.SkillPanel.OpenShowPad(true, 2);
                                }
                            };
                        }
                    }
                }
                else //玩家等级还不到30级
                {
                    skill.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "30js");
                    skill.lockbg.gameObject.SetActive(false);
                    skill.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    if (skill.skillLock != null && skill.skillLock.activeSelf == false)
                    {
                        skill.skillLock.SetActive(true);
                    }

                    skill.skillbtnState = SKillBtnState.Locked;

                    skill.skillId = 0;
                }
            }
            else if (skill.skillPos == 4)
            {
                if (skill.skillId > 0)
                {
                    skill.skillbtnState = SKillBtnState.Unlocked;
                }
                else
                {
                    // Without an assigned skill, slot 4 shows skill 19's icon behind a visible
                    // lock sprite, with text explaining how it is obtained. Its state is then set
                    // to Locked.
                    SkbtnFourFive(skillbutton4, 19);

                    skill.skillLock.SetActive(true);
                    skill.skillLock.GetComponent<UISprite>().enabled = true;
                    skill.skillLock.GetComponent<UISprite>().spriteName = "lock";

                    skill.skillicon.enabled = true;
                    skill.skillicon.spriteName = "sk_19";

                    skill.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "shouchongzengsong");
                    skill.lockbg.gameObject.SetActive(false);
                    skill.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    if (skill.skillLock != null && skill.skillLock.activeSelf == false)
                    {
                        skill.skillLock.SetActive(true);
                    }

                    skill.skillbtnState = SKillBtnState.Locked;

                    skill.skillId = 0;
                }
            }
            else if (skill.skillPos == 5)
            {

                // bol5 and num are set by SkillFiveLab when slot 5's own skill is reported. In
                // that case the slot keeps showing that skill's icon with the lock sprite image
                // hidden, and its state and skillId are left unchanged.
                if (bol5 == true)
                {
                    if (skill.skillLock != null && skill.locklable != null)
                    {
                        skill.skillLock.SetActive(true);

                        skill.skillLock.GetComponent<UISprite>().enabled = false;
                        skill.skillLock.GetComponent<UISprite>().spriteName = "";

                        skill.skillicon.enabled = true;
                        skill.skillicon.spriteName = LoadConfigManager.svrSkillConfig.GetSkillIconName(num);

                        skill.locklable.enabled = true;
                        skill.locklable.text = "";
                        skill.locklable.transform.GetChild(0).gameObject.SetActive(false);
                        skill.skillicon.transform.localScale = Vector3.one;
                    }
                }
                else
                {
                    // Without that flag, slot 5 shows skill 801's icon as a locked preview and
                    // clears its skillId.
                    SkbtnFourFive(skillbutton5, 801);

                    skill.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "shouchongzengsong");
                    skill.lockbg.gameObject.SetActive(false);
                    skill.locklable.transform.GetChild(0).gameObject.SetActive(true);
                    skill.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    if (skill.skillLock != null && skill.skillLock.activeSelf == false)
                    {
                        skill.skillLock.SetActive(true);
                    }

                    skill.skillbtnState = SKillBtnState.Locked;

                    skill.skillId = 0;
                }
            }
        }

        // Runs for every slot, whichever branch ran above, so each LockSkill call replaces the
        // lock overlay's click handler.
        InitialLockClick(skill);

    }

    /// <summary>
    /// Attaches the lock overlay's tap handler, which reads the slot's state when tapped rather
    /// than when attached. For slot 3 at level 30 or above, while Locked or ReadyToUnlock, it opens
    /// skill panel page 2. Otherwise slot 3 does nothing. Other slots show a tooltip for each book
    /// entry whose idx equals skillPos-1, so duplicate idx entries each open the tooltip.
    /// </summary>
    void InitialLockClick(SkillBtnContainer skill)
    {
        UIEventListener.Get(skill.skillLock).onClick = (GameObject obj) =>
        {
            if (PlayerManager.characterInfo.level >= 30 && skill.skillPos == 3)
            {
                if (skill.skillbtnState == SKillBtnState.Locked||skill.skillbtnState == SKillBtnState.ReadyToUnlock)
                {
                    if (GUIManager.SkillPanel != null)
                    {
                        GUIManager.SkillPanel.OpenShowPad(true, 2);
                    }
                    return;
                }
            }

            if (skill.skillPos != 3)
            {
                for (int i = 0; i < bookskillshowArr.Count; i++)
                {
                    if (bookskillshowArr[i].idx == skill.skillPos - 1)
                    {
                        ShowSkillInfo(bookskillshowArr[i]);
                    }
                }
            }
        };
    }

    /// <summary>
    /// The angry skill unlocks only when GUIManager reports the named system open and noblv is
    /// above 0. The skill id comes from the nobility config for noblv and career. When locked, the
    /// button shows that skill's icon as a preview with skillId 0 and no tap handler, and it is
    /// visible only past mission 326. When unlocked, it gets the skill, a casting tap handler and
    /// the full or cooling display.
    /// </summary>
    public void InitialAngrySKill()
    {
        bool angrySkExist = GUIManager.Instance.CheckSystemOpened("境界");
        bool mission_check = false;

        if (PlayerManager.characterInfo != null)
        {
            mission_check = PlayerManager.characterInfo.cur_mission_id > AngrySkillShowMisId;
        }

        if (PlayerManager.characterInfo.noblv <= 0)
        {
            angrySkExist = false;
        }

        uint angrySkillid = LoadConfigManager.svrGeneralConfig.GetNobilityRageByPinfo(PlayerManager.characterInfo.noblv, (uint)PlayerManager.characterInfo.carr);

        // Locked path: preview icon, explanatory text, lock overlay and Locked state. The return
        // below keeps the unlocked setup from running.
        if (!angrySkExist)
        {
            InitialLockSkillBtnIcon(angrybutton, (int)angrySkillid);

            angrybutton.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "47zengsong");
            angrybutton.locklable.gameObject.SetActive(true);
            angrybutton.lockbg.gameObject.SetActive(true);
            angrybutton.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            // The full-rage effect is hidden here only if the number frame is currently shown.
            if (AngryNum.activeSelf)
            {
                AngryFullAnim.SetActive(false);
            }

            if (angrybutton.skillLock != null && angrybutton.skillLock.activeSelf == false)
            {
                angrybutton.skillLock.SetActive(true);
            }

            angrybutton.skillbtnState = SKillBtnState.Locked;

            angrybutton.skillId = 0;

            // Removing the tap handler stops a locked angry button from casting.
            UIEventListener.Get(angrybutton.skillbtn.gameObject).onClick = null;

            if (mission_check) //达到显示怒气技能的任务后显示怒气技能图标
            {
                if (!angrybutton.skillGo.activeSelf)
                {
                    angrybutton.skillGo.SetActive(true);
                }
            }
            else
            {
                if (angrybutton.skillGo.activeSelf)
                {
                    angrybutton.skillGo.SetActive(false);
                }
            }

            return;
        }

        else //达到怒气技能解开标准
        {

            if (!angrybutton.skillGo.activeSelf)
            {
                angrybutton.skillGo.SetActive(true);
            }

            angrybutton.skillbtnState = SKillBtnState.Unlocked;

            angrybutton.skillId = (int)angrySkillid;

            // InitialSkillBtn loads the icon for the skillId set just above, so the id must be
            // assigned first.
            InitialSkillBtn(angrybutton);


            angrybutton.lockbg.gameObject.SetActive(true);
            angrybutton.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            angrybutton.skillLock.SetActive(false);

            if (AngryNum.activeSelf == false)
            {
                AngryNum.SetActive(true);
            }

            UIEventListener.Get(angrybutton.skillbtn.gameObject).onClick = (GameObject obj) =>
            {
                // The rage skill id is read again at tap time, so a noblv change after setup casts
                // the current skill rather than the one captured here.
                uint skillId = LoadConfigManager.svrGeneralConfig.GetNobilityRageByPinfo(PlayerManager.characterInfo.noblv, (uint)PlayerManager.characterInfo.carr);
                PlayController.Instance.components.skillmgr.UseSpecificSkill((int)skillId);
            };

            // Rage of 1000 or more counts as full. For example, 1000 shows the full effect and 999
            // shows the cooldown text.
            if (PlayerManager.characterInfo.agry >= 1000)
            {
                UpdateAngryBtnState(true);
            }
            else
            {
                UpdateAngryBtnState(false);
            }
        }
    }

    /// <summary>
    /// TransCd holds the remaining seconds of the timer display, ContinueTime its starting total,
    /// and _timerHandle the loop that APP's timer returns for clearing.
    /// </summary>
    float TransCd;
    object _timerHandle;
    float ContinueTime;

    /// <summary>
    /// The duration is a configured interval plus a career-specific bonus from skill data. Careers
    /// 1–4 each read a different skill's value, and any other career adds 0. For example, an
    /// interval of 30 plus a bonus of 5 gives 35 seconds. The indicator is shown with the current
    /// icon, and TaitanTranCD is then called every 1000 ms.
    /// </summary>
    public void StarTaitanTimer()
    {
        TransCd = LoadConfigManager.svrGeneralConfig.get_game_general_data("interval_rage_buf_tm")._int;

        float qiSkillAdd = 0;
        switch (PlayerManager.characterInfo.carr)
        {
            case 1:
                qiSkillAdd = GameDataManager.skillData.GetQiSkillBySkillid(603);
                break;
            case 2:
                qiSkillAdd = GameDataManager.skillData.GetQiSkillBySkillid(653);
                break;
            case 3:
                qiSkillAdd = GameDataManager.skillData.GetQiSkillBySkillid(703);
                break;
            case 4:
                qiSkillAdd = GameDataManager.skillData.GetQiSkillBySkillid(764);
                break;
        }

        TransCd += qiSkillAdd;

        ContinueTime = TransCd;

        UISprite ico = TitanContinue.transform.GetChild(0).GetComponent<UISprite>();

        GUIManager.Instance._LoadTexture(GUIManager.WuxunPanel.GetCurTaitanIcon(), ico);

        TitanContinue.gameObject.SetActive(true);

        _timerHandle = APP.Instance.timer.doLoop(1000, TaitanTranCD, true);
    }



    public UISprite TitanContinue;

    /// <summary>
    /// Each tick reduces TransCd by one and sets the fill to TransCd/ContinueTime. With 35, the
    /// first tick shows 34/35 and the 34th tick shows 1/35. On the 35th tick TransCd is below 2, so
    /// the timer is cleared and the indicator hidden.
    /// </summary>
    void TaitanTranCD()
    {
        if (TransCd >= 2)
        {
            TransCd--;

            if (!TitanContinue.gameObject.activeInHierarchy)
            {
                TitanContinue.gameObject.SetActive(true);
            }
            TitanContinue.fillAmount = TransCd / ContinueTime;

        }
        else
        {
            APP.Instance.timer.clearTimer(_timerHandle);
            TitanContinue.gameObject.SetActive(false);
        }
    }

    void GetCurTaiTanIcon()
    {
        if (CurSkills == null)
        {
            return;
        }

        for (int i = 0; i < (int)CurSkills; i++)
        {
        }

    }
    
    /// <summary>
    /// Has no effect unless the angry button is Unlocked, so a locked button never shows rage
    /// state. When full, the label is hidden and the full effect shown. Otherwise the cooldown text
    /// is shown and the effect hidden.
    /// </summary>
    public void UpdateAngryBtnState(bool isFull)
    {
        if (angrybutton.skillbtnState != SKillBtnState.Unlocked)
        {
            return;
        }

        if (AngryNum.activeSelf == false)
        {
            AngryNum.SetActive(true);
        }

        if (isFull)
        {
            if (angrybutton.locklable.gameObject.activeSelf)
            {
                angrybutton.locklable.gameObject.SetActive(false);
            }

            AngryFullAnim.SetActive(true);
        }
        else
        {
            if (!angrybutton.locklable.gameObject.activeSelf)
            {
                angrybutton.locklable.gameObject.SetActive(true);
            }

            angrybutton.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "weilengque");

            if (AngryFullAnim.activeSelf)
            {
                AngryFullAnim.SetActive(false);
            }

        }
    }
    
    //获取对应技能的信息
    public skillsInfo getSkillInfo(SkillBtnContainer skill)
    {
        // Returns the first book entry whose 0-based idx equals the slot's skillPos minus one.
        // Returns null when no book is loaded or no entry matches.
        for (int i = 0; i < bookskillshowArr.Count; i++)
        {
            if (bookskillshowArr[i].idx == skill.skillPos - 1)
            {
                return bookskillshowArr[i];
            }
        }

        return null;
    }

    //显示对应的技能信息
    void ShowSkillInfo(skillsInfo curdata)
    {
        UIToolTipManager.Instance.ShowPad(true, curdata);
    }
    
    /// <summary>
    /// 添加技能
    /// </summary>
    /// <param name="skillid"></param>
    public void AddSkill(int skillid, int type = 0, bool isAdd = false)
    {
        SkillTemplate skill = SystemManager.database.GetSkill(skillid);

        if (skill == null)
        {
            return;
        }
        if (skill.skillPos == 0)
        {
            return;
        }

        switch (skill.skillPos)
        {
            case 1:
                this.ChangeSkill(skillbutton1, skill.skillID, isAdd);
                break;

            case 2:
                this.ChangeSkill(skillbutton2, skill.skillID, isAdd);
                break;

            case 3:
                this.ChangeSkill(skillbutton3, skill.skillID, isAdd);
                break;

            case 4:
                if (isSetCloak)
                {
                    this.ChangeSkill(skillbutton4, skill.skillID, isAdd);
                    UnlockSkill(skillbutton4);
                    isSetCloak = false;
                }
                break;
            case 5:
                this.ChangeSkill(skillbutton5, skill.skillID, isAdd);
                break;

        }
    }

    /// <summary>
    /// Clears a slot only if it currently holds exactly this skill, so removing a skill that was
    /// replaced earlier leaves the slot alone. Slots 1–3 are relocked. Slots 4 and 5 go through
    /// removeSpeSkill, which may put another skill of the same type in. The book preview icons are
    /// then reapplied, even when no slot was cleared.
    /// </summary>
    public void RemoveSkill(uint skillid)
    {
        SkillTemplate skill = SystemManager.database.GetSkill((int)skillid);
        if (skill == null)
        {
            return;
        }
        if (skill.skillPos == 0)
        {
            return;
        }

        switch (skill.skillPos)
        {
            case 1:
                if (skillbutton1.skillId == skillid)
                    removesingleSkill(skillbutton1);
                break;

            case 2:
                if (skillbutton2.skillId == skillid)
                    removesingleSkill(skillbutton2);
                break;

            case 3:
                if (skillbutton3.skillId == skillid)
                    removesingleSkill(skillbutton3);
                break;

            case 4:
                if (skillbutton4.skillId == skillid)
                    removeSpeSkill(skillbutton4);
                break;

            case 5:
                if (skillbutton5.skillId == skillid)
                    removeSpeSkill(skillbutton5);
                break;


        }

        InitialLockBookSkills();
    }

    /// <summary>
    /// Blanks the icon and clears the id before LockSkill. Because skillId is already 0, position 3
    /// evaluates as not learned.
    /// </summary>
    void removesingleSkill(SkillBtnContainer skillbtn)
    {
        if (skillbtn.skillicon != null)
        {
            skillbtn.skillicon.spriteName = "";
        }
        skillbtn.skillId = 0;
        LockSkill(skillbtn);
    }

    /// <summary>
    /// Reads the config of the skill still in the slot to get its skill_type. If the player has no
    /// skill of that type, the icon is hidden and the slot relocked. Otherwise the first skill of
    /// that type goes back in through AddSkill; for slot 4 that only places it while isSetCloak is
    /// true. Any open skill change panel is closed at the end.
    /// </summary>
    void removeSpeSkill(SkillBtnContainer skillbtn)
    {
        if (PlayerManager.Instance == null)
        {
            skillbtn.skillId = 0;
            LockSkill(skillbtn);
        }

        // This lookup must happen before skillId is reset, because the type comes from the skill
        // being removed.
        Variant skillconf = LoadConfigManager.svrSkillConfig.get_skill_conf((int)skillbtn.skillId);
        if (skillconf != null && skillconf.ContainsKey("skill_type"))
        {
            List<skillsInfo> curtypearr = PlayerManager.Instance.GetCurrentTypeSkil(skillconf["skill_type"]._uint);
            if (curtypearr == null || curtypearr.Count == 0)
            {
                if (skillbtn.skillicon != null)
                {
                    skillbtn.skillicon.enabled = false;
                    skillbtn.skillicon.spriteName = "";
                }
                skillbtn.skillId = 0;
                LockSkill(skillbtn);
            }
            else
            {
                if (skillbtn.skillicon != null)
                {
                    skillbtn.skillicon.spriteName = "";
                }
                skillbtn.skillId = 0;
                AddSkill((int)curtypearr[0].skid);
            }
        }

        if (SkillChangeController.Instance != null)
        {
            SkillChangeController.Instance.CloseChangeSkillPanel();
        }
    }

    /// <summary>
    /// Resolves the target slot from the template's skillPos, ignoring unknown skills and position
    /// 0. If the fly button is idle, it shows the skill there at double scale. After 1000 ms it
    /// shrinks to 0.1 over 1.2 s while moving to the slot over 1.3 s. When the move finishes, the
    /// skill is assigned and the quickbar saved. If a flight is already running, the skill is
    /// assigned at once.
    /// </summary>
    public void FlyNewSkill(uint skillid)
    {
        SkillTemplate skill = SystemManager.database.GetSkill((int)skillid);
        if (skill == null)
        {
            return;
        }
        if (skill.skillPos == 0)
        {
            return;
        }

        SkillBtnContainer targetBtnContainer = null;
        switch (skill.skillPos)
        {
            case 1:
                targetBtnContainer = skillbutton1;
                break;

            case 2:
                targetBtnContainer = skillbutton2;
                break;

            case 3:
                targetBtnContainer = skillbutton3;
                break;

            case 4:
                targetBtnContainer = skillbutton4;
                break;

            case 5:
                targetBtnContainer = skillbutton5;
                break;
        }

        if (targetBtnContainer == null)
        {
            Debug.LogError("targetBtnContainer is null");
            return;
        }

        if (!FlySKillbtn.isFlying)
        {
            // While the target is marked flying, ChangeSkill returns without doing anything, so
            // other assignments cannot replace the slot mid-animation.
            targetBtnContainer.isFlying = true;
            FlySKillbtn.skillId = (int)skillid;
            FlySKillbtn.isFlying = true;
            InitialSkillBtn(FlySKillbtn);
            FlySKillbtn.skillGo.transform.localScale = Vector3.one * 2f;
            FlySKillbtn.skillGo.SetActive(true);

            Welrovo.Util.FrameTimerHeap.AddTimer(1000, 0, () =>
            {
                TweenScale.Begin(FlySKillbtn.skillGo, 1.2f, Vector3.one * 0.1f);
                TweenPosition posTween = TweenPosition.Begin(FlySKillbtn.skillGo, 1.3f, targetBtnContainer.skillGo.transform.localPosition);
                posTween.onFinished = new List<EventDelegate>();
                EventDelegate hideEvent = new EventDelegate(() =>
                {
                    FlySKillbtn.skillGo.SetActive(false);
                    // Scale and position are reset so the next flight starts from the same spot
                    // and size.
                    FlySKillbtn.skillGo.transform.localScale = Vector3.one * 2f;
                    FlySKillbtn.skillGo.transform.localPosition = flyInitialPos;
                    FlySKillbtn.isFlying = false;
                    // Both flags must be cleared before ChangeSkill; otherwise its isFlying check
                    // would discard the skill that just arrived.
                    targetBtnContainer.isFlying = false;

                    ChangeSkill(targetBtnContainer, (int)skillid, true);

                    if (PlayerManager.Instance != null)
                    {
                        PlayerManager.Instance.SaveQuickbar();  
                    }
                });
                posTween.SetOnFinished(hideEvent);
            });
        }
        else
        {
            // If this slot is the one already receiving a flight, ChangeSkill returns early and
            // this skill is not placed.
            ChangeSkill(targetBtnContainer, (int)skillid, true);
        }

    }

    Vector3 flyInitialPos = new Vector3(-568, 320, 0);

    /// <summary>
    /// Does nothing if the slot is mid-flight or already holds this skill. When called from an add,
    /// a Locked slot goes to ReadyToUnlock, and ReadyToUnlock or Unlocked slots keep their state.
    /// When not from an add, the slot is unlocked outright. The skill id is then stored and the
    /// icon refreshed. Slot 4's lock text is cleared.
    /// </summary>
    void ChangeSkill(SkillBtnContainer skillcontainer, int skillid, bool isfromadd)
    {
        if (skillcontainer.isFlying)
        {
            return;
        }

        if (skillcontainer.skillId == skillid)
        {
            return;
        }

        if (skillcontainer.skillicon != null)
        {
            if (!skillcontainer.skillicon.enabled)
            {
                skillcontainer.skillicon.enabled = true;
            }
        }

        //引导相关
        if (isfromadd)
        {
            switch (skillcontainer.skillbtnState)
            {
                case SKillBtnState.Locked:
                    EnterReadyTolock(skillcontainer);
                    break;
                case SKillBtnState.ReadyToUnlock:
                    break;
                case SKillBtnState.Unlocked:
                    break;
            }
        }
        else
        {
            UnlockSkill(skillcontainer);
        }

        StopSkUnloadAnim(skillcontainer);
        skillcontainer.skillId = skillid;
        InitialSkillBtn(skillcontainer, isfromadd);
        if (skillcontainer.skillPos == 4)
        {
            skillcontainer.locklable.text = string.Empty;
        }
    }

    /// <summary>
    /// Adds the skills in list order through AddSkill. A later skill for the same position replaces
    /// an earlier one, except at slot 4, which takes only the first while isSetCloak holds.
    /// </summary>
    public void SetBookSkillBar(List<skillsInfo> skills, bool isFromAdd)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            AddSkill((int)skills[i].skid, 0, isFromAdd);
        }
    }

    public void SetNormalSkil(int skillid, int skilllvl)
    {

        // Slot 0 is always shown and assigned directly, with no lock states involved.
        if (!skillbutton0.skillGo.activeSelf)
        {
            skillbutton0.skillGo.SetActive(true);
        }

        skillbutton0.skillId = (int)skillid;
        InitialSkillBtn(skillbutton0);
    }

    /// <summary>
    /// 出现解锁动画
    /// </summary>
    /// <param name="skillbtn"></param>
    public void InitialSkUnlockAnim(SkillBtnContainer skillbtn)
    {
        if (skillbtn.canunlockAnimation == null)
        {
            return;
        }

        skillbtn.canunlockAnimation.gameObject.SetActive(true);

        UISpriteAnimation anim = skillbtn.canunlockAnimation.gameObject.GetComponent<UISpriteAnimation>();

        anim.RebuildSpriteList();
        anim.ResetToBeginning();
        anim.Play();
    }

    /// <summary>
    /// 关闭解锁动画
    /// </summary>
    /// <param name="skillbtn"></param>
    public void StopSkUnloadAnim(SkillBtnContainer skillbtn)
    {
        if (skillbtn.canunlockAnimation == null)
        {
            return;
        }

        skillbtn.canunlockAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slot 3 gets the unlock prompt text, the unlock animation and a tap that opens skill panel
    /// page 2. Any other slot is unlocked visually first. In both cases the state ends as
    /// ReadyToUnlock, which CheckUnlocked does not count as unlocked.
    /// </summary>
    public void EnterReadyTolock(SkillBtnContainer skill)
    {
        if (skill.skillPos == 3)
        {
            if (skill.locklable != null)
            {
                skill.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "kejs");
                skill.locklable.transform.FindChild("Sprite").gameObject.SetActive(true);
            }
            InitialSkUnlockAnim(skill);

            if (skill.skillLock != null)
            {
                UIEventListener.Get(skill.skillLock).onClick = (GameObject obj) =>
                {
                    if (GUIManager.SkillPanel != null)
                    {
                        GUIManager.SkillPanel.OpenShowPad(true, 2);
                    }
                };
            }
        }
        else
        {
            UnlockSkill(skill);
        }



        skill.skillbtnState = SKillBtnState.ReadyToUnlock;

        skill.lockbg.gameObject.SetActive(true);
        skill.skillicon.transform.localScale = Vector3.one;

    }

    /// <summary>
    /// Hides the lock overlay, plays the cooldown-over effect for the slot's position, sets the
    /// state to Unlocked and restores normal icon scale.
    /// </summary>
    void UnlockSkill(SkillBtnContainer skill)
    {
        if (skill != null && skill.skillLock != null)
        {
            if (skill.skillLock.activeSelf)
            {
                skill.skillLock.SetActive(false);
            }
        }   
        if (SkillCdController.Instance != null)
        {
            SkillCdController.Instance.PlayCdOverEff(skill.skillPos);
        }

        if (skill.skillLock.gameObject.activeSelf)
        {
            skill.skillLock.gameObject.SetActive(false);
        }

        skill.skillbtnState = SKillBtnState.Unlocked;

        skill.lockbg.gameObject.SetActive(true);
        skill.skillicon.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Slot 0 always counts as unlocked. Slots 1–5 count only in the Unlocked state, so
    /// ReadyToUnlock returns false. Any other index returns false.
    /// </summary>
    public bool CheckUnlocked(int index)
    {
        switch (index)
        {
            case 0:
                return true;
            case 1:
                return skillbutton1.skillbtnState == SKillBtnState.Unlocked;
            case 2:
                return skillbutton2.skillbtnState == SKillBtnState.Unlocked;
            case 3:
                return skillbutton3.skillbtnState == SKillBtnState.Unlocked;
            case 4:
                return skillbutton4.skillbtnState == SKillBtnState.Unlocked;
            case 5:
                return skillbutton5.skillbtnState == SKillBtnState.Unlocked;
            default:
                return false;
        }
    }
    
    /// <summary>
    /// 添加辅助技能 暂未实现
    /// </summary>
    /// <param name="skill"></param>
    public void AddAidSkill(skillsInfo skill)
    {
    }

    /// <summary>
    /// Slots 1, 2 and 3 in that order, filled once in Awake.
    /// </summary>
    public List<SkillBtnContainer> autoFightSkilList;

    #region 按钮控制代码
    /// <summary>
    /// Ignores a skillId of 0 or below. Clears the sprite name, then loads the icon through
    /// GUIManager. A slot-5 skill arriving from an add that is in the light-skill list is cast at
    /// once. At level 30 or above, a learned skill on slot 3 reruns LockSkill, which sets that slot
    /// to Unlocked.
    /// </summary>
    void InitialSkillBtn(SkillBtnContainer container, bool fromAdd = false)
    {

        if (container.skillId <= 0)
        {
            return;
        }

        container.skillicon.spriteName = string.Empty;

        string iconName = LoadConfigManager.svrSkillConfig.GetSkillIconName(container.skillId);

        if (string.IsNullOrEmpty(iconName))
        {
            Debug.LogError("GetSkillIconName  = " + container.skillId + iconName);
            return;
        }

        if (GUIManager.Instance != null)
        {
            GUIManager.Instance._LoadTexture(iconName, container.skillicon);    
        }



        #region 引导
        if (fromAdd && container.skillPos == 5)
        {
            if (container.skillId > 0 && IsLightSkill(container.skillId))
            {
                this.OnButton5Down();
            }
        }
        #endregion


        if (PlayerManager.characterInfo.level >= 30&&container.skillPos==3)
        {
            if (GameDataManager.skillData.isLearnSkill(container.skillId))
            {
                this.LockSkill(skillbutton3);
            }
        }
    }

    List<int> lightSkills;

    /// <summary>
    /// Parses the comma-separated light-skill config on first use into a list without duplicates
    /// and keeps it for later calls. int.Parse throws on any non-numeric entry.
    /// </summary>
    public bool IsLightSkill(int skId)
    {
        if (lightSkills == null)
        {
            lightSkills = new List<int>();

            string lightSkill = LoadConfigManager.clientGeneralConfig.GetCommonConf("lightSkill")._str;

            foreach (string s in lightSkill.split(","))
            {
                int tempid = int.Parse(s);

                if (!lightSkills.Contains(tempid))
                    lightSkills.Add(tempid); 
            }

        }
        return lightSkills.Contains(skId);
    }

    /// <summary>
    /// Loads a given skill's icon onto a slot without changing its id or state. LockSkill and
    /// LabelFalse use it for the locked previews on slots 4 and 5.
    /// </summary>
    private void SkbtnFourFive(SkillBtnContainer container, int skId)
    {
        string iconName = LoadConfigManager.svrSkillConfig.GetSkillIconName(skId);

        if (string.IsNullOrEmpty(iconName))
        {
            Debug.LogError("GetSkillIconName  = " + container.skillId + iconName);
            return;
        }

        if (GUIManager.Instance != null)
        {
            GUIManager.Instance._LoadTexture(iconName, container.skillicon);    
        }
    }

    /// <summary>
    /// Slot 0 reacts to press, release and swipe, which gives hold-to-repeat attacks and target
    /// switching. Slots 1–5 cast on click, and slots 4 and 5 also react to swipes. Each call adds
    /// these listeners again.
    /// </summary>
    public void InitialSkillBtnsClick()
    {
        skillbutton0.skillbtn.OnBtnPressed.AddListener(OnButton0Pressed);
        skillbutton0.skillbtn.OnBtnUp.AddListener(OnButton0Up);
        skillbutton0.skillbtn.OnSwipeOut.AddListener(OnButton1SwipeOut);

        skillbutton1.skillbtn.OnBtnClick.AddListener(OnButton1Down);
        skillbutton2.skillbtn.OnBtnClick.AddListener(OnButton2Down);
        skillbutton3.skillbtn.OnBtnClick.AddListener(OnButton3Down);
        skillbutton4.skillbtn.OnBtnClick.AddListener(OnButton4Down);
        skillbutton4.skillbtn.OnSwipeOut.AddListener(OnButton4SwipeOut);
        skillbutton5.skillbtn.OnBtnClick.AddListener(OnButton5Down);
        skillbutton5.skillbtn.OnSwipeOut.AddListener(OnButton5SwipeOut);

    }

    /// <summary>
    /// Clears the singleton and removes exactly the listeners that InitialSkillBtnsClick added.
    /// </summary>
    void OnDestroy()
    {
        _instance = null;

        skillbutton0.skillbtn.OnBtnPressed.RemoveListener(OnButton0Pressed);
        skillbutton0.skillbtn.OnBtnUp.RemoveListener(OnButton0Up);
        skillbutton0.skillbtn.OnSwipeOut.RemoveListener(OnButton1SwipeOut);

        skillbutton1.skillbtn.OnBtnClick.RemoveListener(OnButton1Down);
        skillbutton2.skillbtn.OnBtnClick.RemoveListener(OnButton2Down);
        skillbutton3.skillbtn.OnBtnClick.RemoveListener(OnButton3Down);
        skillbutton4.skillbtn.OnBtnClick.RemoveListener(OnButton4Down);
        skillbutton4.skillbtn.OnSwipeOut.RemoveListener(OnButton4SwipeOut);
        skillbutton5.skillbtn.OnBtnClick.RemoveListener(OnButton5Down);
        skillbutton5.skillbtn.OnSwipeOut.RemoveListener(OnButton5SwipeOut);
    }
    #endregion

    #region 点击处理
    /// <summary>
    /// Id of the repeating normal-attack timer; 0 means no timer is active.
    /// </summary>
    uint normalTimerId = 0;

    /// <summary>
    /// Tells a tap from a hold. Releasing before the deadline set on press fires one attack. For
    /// example, pressing at 10.0 sets a deadline of 10.3, so releasing at 10.2 attacks on release.
    /// Releasing at 10.5 adds no attack, because the timer already fired at 10.3. The repeat timer
    /// is always stopped.
    /// </summary>
    void OnButton0Up()
    {
        if (norSkPressStartTimer > Time.realtimeSinceStartup)
        {
            NormalAttack();
        }
        if (normalTimerId != 0)
        {
            TimerHeap.DelTimer(normalTimerId);
            normalTimerId = 0;
        }

    }

    /// <summary>
    /// A swipe up on slot 0 targets remote characters, a swipe down targets monsters, and type 0
    /// does nothing. The hold-repeat timer is stopped in every case.
    /// </summary>
    void OnButton1SwipeOut(int type)
    {
        switch (type)
        {
            case 0:

                break;
            case 1://swipeup
                {
                    if (PlayController.Instance != null && PlayController.Instance.IsValid())
                    {
                        PlayController.Instance.components.skillmgr.SwitchEnemy(ObjectType.RemoteCharacter);
                    }
                }

                break;
            case 2://swipedown
                {
                    if (PlayController.Instance != null && PlayController.Instance.IsValid())
                    {
                        PlayController.Instance.components.skillmgr.SwitchEnemy(ObjectType.Monster);
                    }
                }
                break;
        }

        if (normalTimerId != 0)
        {
            TimerHeap.DelTimer(normalTimerId);
            normalTimerId = 0;
        }

    }

    public void OnClickSwitchEnemy()
    {
        if (PlayController.Instance != null && PlayController.Instance.IsValid())
        {
            PlayController.Instance.components.skillmgr.SwitchEnemy(ObjectType.RemoteCharacter);
        }
    }

    float norSkPressStartTimer = 0.0f;
    /// <summary>
    /// Hold interval in seconds. It sets both the tap deadline and the repeat timer's first delay
    /// and period, in milliseconds.
    /// </summary>
    float normalSkillUseTick = 0.3f;

    /// <summary>
    /// Records the tap deadline and replaces any existing timer with one that first fires after 300
    /// ms and then repeats every 300 ms. Each firing calls NormalAttack for as long as the button
    /// is held.
    /// </summary>
    void OnButton0Pressed()
    {
        norSkPressStartTimer = Time.realtimeSinceStartup + normalSkillUseTick;
        if (normalTimerId != 0)
        {
            TimerHeap.DelTimer(normalTimerId);
            normalTimerId = 0;
        }

        if (normalTimerId == 0)
        {
            normalTimerId = TimerHeap.AddTimer((uint)(normalSkillUseTick * 1000), (int)(normalSkillUseTick * 1000), () =>
            {
                NormalAttack();
            });
        }
    }

    void NormalAttack()
    {
        if (PlayController.Instance != null && PlayController.Instance.IsValid())
        {
            PlayController.Instance.components.skillmgr.UseSkill(skillbutton0.skillId);
        }
    }

    void OnButton1Down()
    {
        if (PlayController.Instance != null && PlayController.Instance.IsValid())
        {
            PlayController.Instance.components.skillmgr.UseSkill(skillbutton1.skillId);
        }
    }

    void OnButton2Down()
    {
        if (PlayController.Instance != null && PlayController.Instance.IsValid())
        {
            PlayController.Instance.components.skillmgr.UseSkill(skillbutton2.skillId);
        }
    }

    void OnButton3Down()
    {
        if (PlayController.Instance != null && PlayController.Instance.IsValid())
        {
            PlayController.Instance.components.skillmgr.UseSkill(skillbutton3.skillId);
        }
    }

    /// <summary>
    /// When skillPiFengStr reports IsReadyToset, a click on slot 4 goes to that panel instead of
    /// casting the slot's skill.
    /// </summary>
    void OnButton4Down()
    {
        if (skillbutton4.locklable != null && skillPiFengStr.Instance != null && skillPiFengStr.Instance.IsReadyToset)
        {
            skillPiFengStr._instance.OnClickPanel();
        }
        else
        {
            if (PlayController.Instance != null && PlayController.Instance.IsValid())
            {
                PlayController.Instance.components.skillmgr.UseSkill(skillbutton4.skillId);
            }
        }
    }

    /// <summary>
    /// Asks PlayerManager to show the UI for the skill type of slot 4's current skill, passing
    /// position 4. An unknown skill only logs.
    /// </summary>
    void OnButton4SwipeOut(int type)
    {
        Variant curskill = LoadConfigManager.svrSkillConfig.get_skill_conf((int)skillbutton4.skillId);
        if (curskill == null)
        {
            Debug.LogError("OnButton4SwipeOut skillconfig is numm" + skillbutton4.skillId);
            return;
        }

        if (curskill.ContainsKey("skill_type"))
        {
            PlayerManager.Instance._shortcutBtnEventBack("showUI", curskill["skill_type"]._uint, 4);
        }
    }

    void OnButton5Down()
    {
        if (PlayController.Instance != null && PlayController.Instance.IsValid())
        {
            PlayController.Instance.components.skillmgr.UseSkill(skillbutton5.skillId);
        }
    }

    List<int> lightSkllsList;
    int num;
    bool bol5;
    /// <summary>
    /// Acts only when the reported skill is the one on slot 5 or slot 4. For slot 5, it stores the
    /// id in num and sets bol5, so LockSkill keeps showing it. It then checks the light-skill
    /// config, which is cached in its own list separate from IsLightSkill's. A light skill gets the
    /// label view and a 90 s reset; otherwise slot 4's text is cleared. A slot-4 match also clears
    /// slot 4's text.
    /// </summary>
    public void SkillFiveLab(int skId)
    {
        if (skId == skillbutton5.skillId)
        {
            bol5 = true;
            num = (int)skillbutton5.skillId;
            if (lightSkllsList == null)
            {
                lightSkllsList = new List<int>();
                string lightSkill = LoadConfigManager.clientGeneralConfig.GetCommonConf("lightSkill")._str; ;
                foreach (string s in lightSkill.split(","))
                {

                    int tempid = Convert.ToInt32(s);
                    if (!lightSkllsList.Contains(tempid))
                        lightSkllsList.Add(tempid);
         
                }
            }

            if (lightSkllsList.Contains(num))
            {
                SkillLabelView(skillbutton5);
            }
            else
            {
                skillbutton4.locklable.text = "";
            }
        }

        if (skId == skillbutton4.skillId)
        {
            skillbutton4.locklable.text = "";
        }


    }

    /// <summary>
    /// Keeps the lock object active but hides its sprite image, so the slot looks unlocked without
    /// changing its state. The container is remembered in labelF, and LabelFalse runs 90 s later.
    /// </summary>
    void SkillLabelView(SkillBtnContainer skillbtn)
    {
        if (skillbtn.skillLock != null && skillbtn.locklable != null)
        {
            skillbtn.skillLock.SetActive(true);

            skillbtn.skillLock.GetComponent<UISprite>().enabled = false;
            skillbtn.skillLock.GetComponent<UISprite>().spriteName = "";

            skillbtn.locklable.enabled = true;
            skillbtn.locklable.text = "";
            skillbtn.locklable.transform.GetChild(0).gameObject.SetActive(false);

            skillbtn.lockbg.gameObject.SetActive(true);

            skillbtn.skillicon.transform.localScale = Vector3.one;
            labelF = skillbtn;
            Invoke("LabelFalse", 90);

        }
    }

    SkillBtnContainer labelF;

    /// <summary>
    /// If any of skills 801, 802 or 803 is learned, the lock overlay and its label are hidden.
    /// Otherwise slot 5's locked preview of skill 801 and its text are restored, and bol5 is
    /// cleared so the next LockSkill treats slot 5 as locked.
    /// </summary>
    void LabelFalse()
    {
        if (labelF != null)
        {
            if (GameDataManager.skillData.isLearnSkill(801) || GameDataManager.skillData.isLearnSkill(802) || GameDataManager.skillData.isLearnSkill(803))
            {
                labelF.skillLock.SetActive(false);

                labelF.skillLock.GetComponent<UISprite>().enabled = false;
                labelF.skillLock.GetComponent<UISprite>().spriteName = "";

                labelF.lockbg.gameObject.SetActive(true);

                labelF.skillicon.transform.localScale = Vector3.one;

                labelF.locklable.enabled = false;
                labelF.locklable.text = "";
            }
            else
            {
                labelF.skillLock.SetActive(true);

                labelF.skillLock.GetComponent<UISprite>().enabled = true;
                labelF.skillLock.GetComponent<UISprite>().spriteName = "lock";
                labelF.locklable.transform.GetChild(0).gameObject.SetActive(true);

                SkbtnFourFive(skillbutton5, 801);
                labelF.locklable.text = SystemManager.database.GetLanguagePark("ui_text", "shouchongzengsong");
                labelF.lockbg.gameObject.SetActive(false);
                labelF.skillicon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                bol5 = false;
            }
        }
    }

    /// <summary>
    /// Like the slot 4 swipe, but for slot 5's skill and position 5. A missing config or skill_type
    /// does nothing.
    /// </summary>
    void OnButton5SwipeOut(int type)
    {

        Variant curskill = LoadConfigManager.svrSkillConfig.get_skill_conf((int)skillbutton5.skillId);
        if (curskill != null && curskill.ContainsKey("skill_type"))
        {

            PlayerManager.Instance._shortcutBtnEventBack("showUI", (uint)curskill["skill_type"], 5);
        }
    }

    #endregion
}
