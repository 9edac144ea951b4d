/*
 * Drives the marriage-level helper panel. It slides a side container between two docked x
 * positions (-339 and 24) and shows the level countdown and the experience gained. It also shows
 * the current boss's name, its health or death, its place in the level's boss list, and the drop
 * icons. _setModeD sets the panel up. flushBossSpawn records the spawned boss and its index. Both
 * schedule the timed slide through OnPlayerIn, and Update refreshes the text each frame and steps
 * whichever slide leftState selects.
 */
using System.Collections.Generic;
using UnityEngine;
using Cross;
using NetSocket;
using NetSocket.Request;
using Mogo.Util;
/// 这是结婚小助手脚本
public class MarryGuide : MonoBehaviour
{
    public Transform ItemParent;
    private GuiBagItem[] bagitems;

    public UILabel BossName;
    public UILabel BossBlood;
    public UILabel timeText;

    /// <summary>
    /// 0 means idle, 1 means moving right by 10 per frame until x reaches 24, and 2 means moving
    /// left by 10 per frame until x reaches -339.
    /// </summary>
    private int leftState = 0;  //右侧Panel状态
    public GameObject LeftContainer1;   //左侧容器，用于停靠右侧Panel
    public GameObject btn_arrow;        //伸缩按钮

    public UILabel CurProgress;
    private bool isPoint = false;

    public UILabel ExpLabel;

    /// <summary>
    /// Remembers where the last finished slide stopped: 1 at x 24, 2 at x -339. Starting at 2 makes
    /// the first OnClickLeftFade call OnClickLeftFadeOut.
    /// </summary>
    private int before = 2;

    public double _startTm;
    private float gap = 0;
    private int _expF = 0;

    private string bossid;
    private uint curbossid; //目前boss id
    private int MaxCount = 0; //boss数量
    private int curproces = 0;//当前进度
    /// <summary>
    /// 左侧Panel隐藏
    /// </summary>
    public void OnClickLeftFadeOut()
    {
        // The exact float match works because Update snaps the position to -339 when a slide ends;
        // a call made mid-slide does nothing.
        if (LeftContainer1.transform.localPosition.x == -339)
        {
            leftState = 1;
        }
    }

    /// <summary>
    /// 左侧Panel出现
    /// </summary>
    public void OnClickLeftFadeIn()
    {
        // Only starts from the snapped x 24, so it is ignored while moving or when docked at -339.
        if (LeftContainer1.transform.localPosition.x == 24)
        {
            leftState = 2;
        }
    }

    /// <summary>
    /// 左侧Panel 状态
    /// </summary>
    public void OnClickLeftFade()
    {
        // Slides toward the end opposite to where the last slide stopped.
        if (before == 1)
        {
            OnClickLeftFadeIn();
        }
        else
        {
            OnClickLeftFadeOut();
        }
    }

    public void OnPlayerIn()
    {
        // Both timers are set at once. From the default position the container moves to 24 after 4
        // seconds and back to -339 after 8 seconds; the second call is ignored unless the first
        // slide has reached exactly 24.
        APP.Instance.timer.doOnce(4000, OnClickLeftFade, true);
        APP.Instance.timer.doOnce(8000, OnClickLeftFadeIn, true);
    }

    void Update()
    {

        if (this.gameObject.activeInHierarchy)
        {
            onPointProcess();
            _setBossState();

            if (Time.realtimeSinceStartup - gap > 2)
            {
                gap = Time.realtimeSinceStartup;
            }
        }    
        //各模块进入活动状态
        if (leftState == 1)
        {
            // From -339 it takes 37 frames to pass 24 (-339 + 370 = 31), so the position is then
            // clamped to exactly 24 for the fade methods' equality checks.
            LeftContainer1.transform.localPosition += new Vector3(10, 0, 0);
            if (LeftContainer1.transform.localPosition.x >= 24)
            {
                leftState = 0;
                before = 1;
                // The arrow sits at 0 degrees when docked at 24 and at 180 degrees when docked at
                // -339.
                btn_arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
                LeftContainer1.transform.localPosition = new Vector3(24, 0, 0);
            }
        }
        else if (leftState == 2)
        {
            LeftContainer1.transform.localPosition += new Vector3(-10, 0, 0);
            if (LeftContainer1.transform.localPosition.x <= -339)
            {
                leftState = 0;
                before = 2;
                btn_arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                LeftContainer1.transform.localPosition = new Vector3(-339, 0, 0);
            }
        }        
    }
    public void onPointProcess()
    {
        // Server time is divided by 1000 before comparing with _endTm. The label changes only
        // while the end is still ahead, e.g. end 1000 and time 940 passes 60 to get_time; after
        // that the last text stays.
        long time = NetSocket.Connection.cur_server_tm / 1000;
        if (GUIManager.CopyGuidePanel._endTm > time)
        {
            string name = UIUtility.get_time(
                (uint)((uint)(GUIManager.CopyGuidePanel._endTm - (long)time)),
                true, true);
            timeText.text = name;
        }
    }
    //经验获取
    public void _updateGetEXP(int exp)
    {
        // Zero or negative exp leaves the total as is but still rewrites the label.
        if (exp > 0)
        {
            _expF += exp;
        }
        ExpLabel.text = _expF.ToString();
    }


    private void _setBossState()
    {
        uint mapid = GUIManager.CopyGuidePanel._getCurMap();
        // curbossid stays 0 until flushBossSpawn sets it, and the name lookup uses its decimal
        // string.
        bossid = curbossid.ToString();
        BossName.text = SystemManager.database.GetLanguagePark("monName", bossid);

        BossBlood.text = BossName.text + SystemManager.database.GetLanguagePark("newpanel", "maxHealth");
        CurProgress.text = curproces + "/" + MaxCount;
        long ntime = NetSocket.Connection.cur_server_tm / 1000;
        if (bossid != null)
        {
            BossBlood.text = BossName.text + SystemManager.database.GetLanguagePark("newpanel", "maxHealth");
            // Matches controllers by mid. A dead boss shows the died text in red; a live one shows
            // an integer percent, e.g. 350 of 1000 hp gives 35. With no match, the max-health text
            // above stays.
            foreach (var item in MonsterManager.Instance.MonsterControllers)
            {
                if (item.Value.mid == bossid.ToInt())
                {
                    if (item.Value.isDead())
                    {
                        BossBlood.text = BossName.text + "  [f90808]" + SystemManager.database.GetLanguagePark("multiLvlInfo", "bossdie");
                    }
                    else
                    {
                        float per = 0f;
                        per = (float)item.Value.components.health.currenthp / (float)item.Value.components.health.maxHp * 100;
                        BossBlood.text = BossName.text + DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "curHealth"), ((int)per).ToString());
                    }
                }
            }
        }
    }

    private void _setBossDrop()
    {
        Variant items = GUIManager.CopyGuidePanel._getDropItem();
        // Only a non-empty array is handed to SetBagItem.
        if (items.isArr && items.Count > 0)
        {
            List<Variant> data = items._arr;
            if (data != null)
            {
                SetBagItem(data);
            }
        }

    }

    public void SetBagItem(List<Cross.Variant> data)
    {
        // Entry i fills slot i with its tpid, so bagitems must already exist from SetAward.
        for (int i = 0; i < data.Count; i++)
        {
            bagitems[i].SetActive(true);
            bagitems[i].SetValue(data[i]["tpid"]._int32);
        }

    }


    private void SetAward()
    {
        // Slots are created only on the first call, so later _setModeD calls reuse the same items.
        if (bagitems == null)
            bagitems = GuiBagItemTools.instance.CreateGuiBagItems (ItemParent.transform, 4, 76);
    }

    public void flushBossSpawn(uint data)
    {
        if (this.gameObject.activeInHierarchy)
        {
            curbossid = data;
            // The boss's index in the first boss entry's mon list becomes curproces, and the list
            // length becomes MaxCount. For example, index 2 of 5 entries shows "2/5"; with no
            // match, curproces keeps its old value.
            Variant vbossinfo = GUIManager.CopyGuidePanel._curClientConf["boss"][0]["mon"];

            for (int i = 0; i < vbossinfo.Count; i++)
            {

                if (vbossinfo[i]["mid"]._uint == data)
                {
                    curproces = i;
                }
            }
            MaxCount = vbossinfo.Count;
            _setBossState();
            OnPlayerIn();
        }
    }

    public void _setModeD()
    {
        ExpLabel.text = "0";
        GUIManager.CopyGuidePanel.Marry.SetActive(true);
        this._expF = 0;
        // SetAward runs before _setBossDrop so the slots exist when drops are written into them.
        this.SetAward();


        this._setBossState();
        this._setBossDrop();
        OnPlayerIn();

    }

    public void GotoKill()
    {
        uint mapid = GUIManager.CopyGuidePanel._getCurMap();
        // The auto-kill target is the x and y stored in the level's client config, on the current
        // map.
        uint x = GUIManager.CopyGuidePanel._curClientConf["x"]._uint;
        uint y = GUIManager.CopyGuidePanel._curClientConf["y"]._uint;
        GUIManager.CopyGuidePanel.autokillmon(mapid, x, y);
    }

    public void _onAddMon(s2c_monster_enter_zone data)
    {
        if (this.gameObject.activeInHierarchy)
        {
            for (int i = 0;i < data.monsters.Count;i++)
            {
                // Each entering monster whose mid equals the boss id triggers a refresh of the
                // boss text.
                if (data.monsters[i].mid == bossid.ToInt())
                {
                    _setBossState();
                }
            }
        }
    }

    #region 退出
    /// <summary>
    /// 退出
    /// </summary>
    public void OnClickExit()
    {
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        // The level is left only from the confirm callback; cancel passes null.
        UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "quitMarryLvl"), delegate()
        {
            GameDataManager.levelData.OutLevel();
        }, null, true, "确 定", "取 消");
    }
    #endregion
} 
