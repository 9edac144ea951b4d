/*
 * Runs the in-battle camp-war guide panel. Opening it hides the other copy-guide panels, starts
 * the board-polling clock, fills in your own rank and score, and schedules the left info drawer to
 * slide in and out. Each frame, Update refreshes the countdown, asks for a new points board at set
 * intervals, and moves the drawer 10 units between x -339 and x 24. Board replies arrive in
 * UpdateWarPtRank, which looks up each listed player; each lookup reply then fills rank rows, up
 * to ten. Your own score and the camp totals refresh only while the panel is active.
 */
using System;
using System.Collections.Generic;
using NetSocket.Request;
using NetSocket;
using UnityEngine;

public class FightGuide : MonoBehaviour
{
    public UILabel myRank;
    public UILabel mySorce;

    public template_score_rank[] scoreRank;

    public GameObject scoreRankParent;

    /// <summary>
    /// Drawer motion: 0 means at rest, 1 means sliding toward x 24 and 2 means sliding toward x
    /// -339. Motion starts only when the drawer rests exactly at the opposite end.
    /// </summary>
    private int leftState;

    public GameObject LeftContainer1;
    public GameObject btn_arrow;

    #region

    /// <summary>
    /// 倒计时Label
    /// </summary>
    public UILabel timeLabel;

    public UILabel GoodSide;

    public UILabel BadSide;

    #endregion

    /// <summary>
    /// Side where the drawer last came to rest: 1 after reaching x 24, 2 after reaching x -339. It
    /// starts at 2, so the first toggle slides the drawer toward x 24.
    /// </summary>
    private int before;

    protected bool _isRegProcess;
    /// <summary>
    /// Time of the last board request. onScriptWarProcess compares it with cur_server_tm and resets
    /// it to that value.
    /// </summary>
    protected long _startTm;
    /// <summary>
    /// Number of rank rows filled since the last board arrived; filling stops at ten.
    /// </summary>
    private int _num;

    private List<msg_pvipinfo_board> _infos;
    private long _space_get_tm;
    //==============================================================================
    public FightGuide() : base()
    {
        before = 2;
        _infos = new List<msg_pvipinfo_board>();
        // Wait between board requests, in the same units as cur_server_tm.
        _space_get_tm = 30000;
    }

    //OnClickLeftFadeOut 展开/收起左侧信息状态
    public void OnClickLeftFadeOut()
    {
        // Despite its name, this slides the drawer toward x 24. The exact float comparison works
        // because Update snaps the drawer onto each end when it arrives.
        if (LeftContainer1.transform.localPosition.x == -339)
        {
            leftState = 1;
        }
    }

    public void OnClickLeftFadeIn()
    {
        if (LeftContainer1.transform.localPosition.x == 24)
        {
            leftState = 2;
        }
    }

    public void OnClickLeftFade()
    {
        // A value of 1 means the drawer rests at x 24, so the toggle sends it back toward x -339.
        if (before == 1)
        {
            OnClickLeftFadeIn();
        }
        else
        {
            OnClickLeftFadeOut();
        }
    }

    /// <summary>
    ///  玩家进入
    /// </summary>
    public void OnPlayerIn()
    {
        // Toggles the drawer after 4000, then sends it back after 8000. The second call does
        // nothing unless the drawer is resting at x 24 by then.
        APP.Instance.timer.doOnce(4000, OnClickLeftFade, true);
        APP.Instance.timer.doOnce(8000, OnClickLeftFadeIn, true);
    }

    //====================================================================================
    private void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            onScriptWarProcess();

            //左侧信息拉出收回控制
            if (leftState == 1)
            {
                // The step is per frame, so the speed depends on frame rate. From -339, 37 steps
                // give x 31; that overshoots 24 and is snapped back below.
                LeftContainer1.transform.localPosition += new Vector3(10, 0, 0);
                var pos = LeftContainer1.transform.localPosition;
                if (pos.x >= 24)
                {
                    leftState = 0;
                    before = 1;
                    // The arrow has rotation 0 when the drawer rests at x 24 and 180 when it rests
                    // at x -339.
                    btn_arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    LeftContainer1.transform.localPosition = new Vector3(24, 0, 0);
                }
            }
            else if (leftState == 2)
            {
                LeftContainer1.transform.localPosition += new Vector3(-10, 0, 0);
                var pos = LeftContainer1.transform.localPosition;
                if (pos.x <= -339)
                {
                    leftState = 0;
                    before = 2;
                    btn_arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    LeftContainer1.transform.localPosition = new Vector3(-339, 0, 0);
                }
            }
        }
    }
    //===============================================================================

    public void onCloseScriptWarInfo()
    {
        if (gameObject.activeInHierarchy && _isRegProcess)
        {
            // Clearing the flag lets the next openCallback restart the clock. One last process
            // pass then runs.
            _isRegProcess = false;
            onScriptWarProcess();
        }
    }

    // 界面状态控制
    public void OnOpenCampWarInfo()
    {
        if (gameObject.activeInHierarchy)
        {
            onCloseScriptWarInfo();
        }
        else
        {
            // Of the copy-guide subpanels, only Fight stays enabled.
            GUIManager.CopyGuidePanel.Simple.SetActive(false);
            GUIManager.CopyGuidePanel.Tower.SetActive(false);
            GUIManager.CopyGuidePanel.Point.SetActive(false);
            GUIManager.CopyGuidePanel.Battle.SetActive(false);
            GUIManager.CopyGuidePanel.Treasure.SetActive(false);
            GUIManager.CopyGuidePanel.Practice.SetActive(false);
            GUIManager.CopyGuidePanel.Pvp.SetActive(false);
            GUIManager.CopyGuidePanel.Fight.SetActive(true);
            GUIManager.CopyGuidePanel.ClanWar.SetActive(false);
            GUIManager.MainGUIPanel.HideMainUI();
            GUIManager.CopyGuidePanel.ShowPad(true);
                
            GUIManager.ActivityHallPanel.ShowPad(false);

            // Rows stay hidden until a board reply fills them.
            for (var i = 0; i < scoreRank.Length; i++)
            {
                scoreRank[i].gameObject.SetActive(false);
            }
            openCallback();

            GameDataManager.levelData.get_lvl_pvpinfo_pt();

            OnPlayerIn();
        }
    }

    //==============================================================================

    private void openCallback()
    {
        if (!_isRegProcess)
        {
            _isRegProcess = true;
            // Whole seconds since 1970, taken from local DateTime.Now; ticks are 100 ns, so
            // dividing by 10,000,000 gives seconds.
            _startTm = (DateTime.Now.Ticks - DateTime.Parse(@"1970-01-01 00:00:00").Ticks) / 10000000;
            onScriptWarProcess();
        }
        _setSelfRank();
        _setSelfPt();

        GameDataManager.levelData.get_lvl_pvpinfo_pt();

    }


    //==============================================================================
    private void onGetPlayerInfoRes(uint cid, s2c_query_ply_info_res data)
    {
        // Replies come back matched by cid, so rows fill in the order replies arrive. Each row's
        // rank comes from idx, not from its position.
        for (var i = 0; i < _infos.Count; i++)
        {
            if (cid == _infos[i].cid)
            {
                // Once ten rows are filled, later replies are dropped.
                if (_num >= 10)
                {
                    return;
                }
                scoreRank[_num].InitRank(data.name, _infos[i].idx, _infos[i].pt, _infos[i].sideid);
                scoreRank[_num].gameObject.SetActive(true);
                _num++;
            }
        }
        if (RemotePlayerManager.Instance.backActlist.ContainsKey(cid))
        {
            // The cid is removed from backActlist after its reply is handled.
            RemotePlayerManager.Instance.backActlist.Remove(cid);
        }
    }

    //==============================================================================
    public void UpdateWarPtRank(s2c_lvl_pvpinfo_board_res info)
    {
        if (gameObject.activeInHierarchy)
        {
            // The board is replaced and _num is reset, so rows fill again from the top.
            _infos = info.infos;
            _num = 0;
            for (var i = 0; i < scoreRank.Length; i++)
            {
                scoreRank[i].gameObject.SetActive(false);
            }
            for (var i = 0; i < _infos.Count; i++)
            {
                // Ranks are 1-based in list order, so the first entry gets rank 1.
                _infos[i].idx = (uint)(i + 1);
                Action<uint, s2c_query_ply_info_res> callback = onGetPlayerInfoRes;
                RemotePlayerManager.Instance.GetPlayerInfoByCid(_infos[i].cid, callback, 1, false, false);

            }
            _setSelfRank();
        }
    }

    //==============================================================================
    public void onScriptWarProcess()
    {
        var curTm = NetSocket.Connection.cur_server_tm;
        var durTm = curTm - _startTm;
        // Once durTm reaches _space_get_tm (for example 30000), a new board is requested and the
        // interval restarts.
        if (durTm >= _space_get_tm)
        {
            _startTm = curTm;
            GameDataManager.levelData.get_lvl_pvpinfo_pt();
        }

        // The countdown updates only while the end time is still ahead. For example, _endTm 1000
        // and curTm 940000 give 60 for get_time. After the end passes, the label keeps its last
        // text.
        if (GUIManager.CopyGuidePanel._endTm > (curTm / 1000))
        {
            string timeStr = UIUtility.get_time((uint) (GUIManager.CopyGuidePanel._endTm - (curTm / 1000)),
                true, true);
            timeLabel.text = timeStr;
        }
    }

    //==============================================================================
    protected void _setSelfRank()
    {
        int rank = GameDataManager.levelData.Get_self_campPt_rankIdx();
        // -1 means you have no rank, so localized text is shown instead of a number.
        if (rank == -1)
        {
            myRank.text = SystemManager.database.GetLanguagePark( "rank_panel","noRank");
        }
        else
        {
            myRank.text = rank.ToString();
        }
    }

    //==============================================================================
    protected void _setSelfPt()
    {
        var pt = GameDataManager.levelData.GetSelfPt();
        mySorce.text = pt.ToString();
    }
    

    public void UpdateSelfPt()
    {
        // While the panel is hidden, updates are ignored; openCallback reads fresh values the next
        // time it opens.
        if (!gameObject.activeInHierarchy)
        {
            
            return;
            
        }
        _setSelfPt();
    }

    public void OpenCampPt()
    {
        _setCampPt();
    }

    //=================================
    protected void _setCampPt()
    {
        var info = GameDataManager.levelData.get_curr_lvl_info();
        // Side id 1 fills GoodSide and side id 2 fills BadSide; other ids are ignored. A null or
        // empty list leaves both labels unchanged.
        if (info != null && info.sidept.Count > 0)
        {
            for (var i = 0; i < info.sidept.Count; i++)
            {
                if (info.sidept[i].sideid == 1u)
                {
                    GoodSide.text = info.sidept[i].pt.ToString();
                }
                else if (info.sidept[i].sideid == 2u)
                {
                    BadSide.text = info.sidept[i].pt.ToString();
                }
            }
        }
        
    }

    //更新阵营积分
    public void UpdateCampPt()
    {
        // Updates are skipped while the panel is hidden, just as in UpdateSelfPt.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        _setCampPt();
    }

    //==============================================================================
    public void CloseCampPt()
    {
    }
    

    public void OnClickExit()
    {
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        // Confirming calls OutLevel to leave the level; cancelling passes null, so nothing
        // happens.
        UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "quitForce"), () =>
        {
            GameDataManager.levelData.OutLevel();
        }, null, true, "确 定", "取 消");
    }




}
