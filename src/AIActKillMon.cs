/*
 * Runs auto-battle grinding as a chain of sub-actions. It queues a pick-up for nearby drops first,
 * otherwise a kill action for a monster the AI manager picks, otherwise a move back to the fixed
 * search point. Each finished sub-action starts a 400 ms delay before the next target search.
 * onKillMon counts kills of the configured monster type against the requested count. The task ends
 * once that count is met, or, when no count is given, as soon as keep is not set; SetFindRange and
 * ChangeTarget adjust the search from outside.
 */
using System;
using UnityEngine;
using Cross;

// 自动战斗类任务：挂机打怪
public class AIActKillMon:BaseMultiActAI
{
    protected Variant _par;
    protected bool _filterCollect = false;    // 是否过滤采集物
    protected bool _keepAct = false;          // 是否持续挂机
    protected int _killCnt = 0;               // 总击杀数
    protected uint _monId = 0;                // 要击杀的怪物类型
    protected uint _iid = 0;                  // 要击杀的指定怪物实例
    protected Point _fixedGPos = null;        // 固定搜索位置
    /// <summary>
    /// Passed with the search point to the AI manager when it picks a target.
    /// </summary>
    protected uint _maxRange;                 // 范围
    protected int _curCnt;                     // 已击杀的次数

    /// <summary>
    /// Set by ChangeTarget and used up by the very next target search.
    /// </summary>
    protected bool _isRandomTarget = false;

    private Vector3 targetPos;

    /// <summary>
    /// Holds an absolute timer value, not a duration; 0 means no delayed search is pending.
    /// </summary>
    protected int _updateSubActTm;             //时长用于当前子动作完成后延迟400ms后查询下一目标，防止切换目标太频繁

    public AIActKillMon(Variant par)
    {
        _par = par;
        if (_par.ContainsKey("filtercollect"))
            _filterCollect = _par["filtercollect"]._bool;
        if (_par.ContainsKey("keep"))
            _keepAct = _par["keep"]._bool;
        if (_par.ContainsKey("count"))
            _killCnt = _par["count"]._int;
        if (_par.ContainsKey("mid"))
            _monId = _par["mid"]._uint;
        if (_par.ContainsKey("iid"))
            _iid = _par["iid"]._uint;
        if (_par.ContainsKey("Range"))
            _maxRange = (uint)_par["Range"];
        if (_par.ContainsKey("pos"))
            targetPos = new UnityEngine.Vector3(_par["pos"]["x"], PlayController.Instance.GetReadyBc().transform.position.y, _par["pos"]["y"]);
    }

    public override void active()
    {
        // Walking back to the search point comes first; targets are sought only when no point is
        // set or the player is already near it.
        if (!moveToFixedPos())
        {
            updateSubAct();
        }
    }

    // 是否要先移动到固定点
    protected bool moveToFixedPos()
    {
        if (_fixedGPos != null)
        {
            Vector3 targetPos = new Vector3(_fixedGPos.x, PlayController.Instance.GetReadyBc().transform.position.y, _fixedGPos.y);
            float dis = Math.Abs(Vector3.Distance(targetPos, PlayController.Instance.GetReadyBc().transform.position));
            // The distance is measured at the player's own height, so only the horizontal gap
            // counts; a gap of 5 units or more triggers a move.
            if (dis >= 5)
            {
                Variant par = APP.createGroup("x", _fixedGPos.x, "y", _fixedGPos.y, "showmount", true);
                AIActMoveTo move = new AIActMoveTo(par);
                pushSubAct(move);
                return true;
            }
        }
        return false;
    }

    protected void updateSubAct()
    {
        dropItem dop = PlayController.Instance.components.aiMgr.GetNearItemDrop();
        if (dop != null)
        {
            // Drops win over fighting: the kill action and the skill target are cleared before the
            // pick-up is queued.
            PlayController.Instance.components.aiMgr.DeleteAIKILLAct();
            PlayController.Instance.components.skillmgr.target = null;
            AIActDoPickItem pickAct = new AIActDoPickItem(APP.createGroup("dpid", dop.dpid, "x", dop.x, "y", dop.y));
            pushSubAct(pickAct);
            return;
        }
        // A count of 0 or less means there is no kill limit.
        if (_killCnt <= 0 || _curCnt < _killCnt)
        {
            uint iid = 0;
            iid = PlayController.Instance.components.aiMgr.getTargetMonster(_monId, _fixedGPos, _maxRange, _filterCollect, _isRandomTarget);
            _isRandomTarget = false;
            if (iid != 0)
            {
                Variant par = APP.createGroup("mid", _monId, "iid", iid);
                AIActKillTarget kill = new AIActKillTarget(par);
                pushSubAct(kill);
            }
            else
            {
                // With no target found, head back to the search point if away from it; otherwise
                // nothing is queued and _onProcess searches again on the next call.
                moveToFixedPos();
            }
        }
    }

    public override bool _onProcess()
    {
        // While a delayed search is pending the task never finishes; once the timer passes, the
        // search runs and the delay is cleared.
        if (_updateSubActTm > 0)
        {
            if (_updateSubActTm <= APP.Instance.timer.getTimer())
            {
                updateSubAct();
                _updateSubActTm = 0;
            }
            return false;
        }
        // 当子动作执行完成时继续下一个动作
        if (_curSubAct == null)
        {
            // Example: with count 3 the task finishes once the third matching kill is counted;
            // with no count it ends unless keep was set.
            if (_killCnt > 0)
            {
                if (_curCnt >= _killCnt)
                    return true;
            }
            else
            {
                if (!_keepAct)
                    return true;
            }
            updateSubAct();
        }
        return false;
    }

    public override void _onSubActFinish()
    {
        _updateSubActTm = (int)(APP.Instance.timer.getTimer() + 400);
    }

    public override void onKillMon(int monid)
    {
        // Kills count only when a monster type was given and matches it; reaching a positive count
        // stops the current sub-action so that _onProcess can finish.
        if (_killCnt >= 0 && _monId > 0 && monid == _monId)
        {
            ++_curCnt;
            if (_killCnt > 0 && _curCnt >= _killCnt)
            {
                PlayController.Instance.components.skillmgr._target = null;
                _stopCurAct();
            }
        }
    }

    public void	SetFindRange(Point pos, uint range, bool gridPos = true)
	{
        if (gridPos)
            _fixedGPos = pos;
        else
            _fixedGPos = pos;
		_maxRange = range;
	}

    public override void ChangeTarget(int iid=0)
    {
        // Drops the current target; the next search asks the AI manager for a random one.
        _stopCurAct();
        _isRandomTarget = true;
    }
}
