using System;
using System.Collections.Generic;
using Cross;
using UnityEngine;

//主角的AI管理：行为栈(后进先出)、寻路移动、挂机选怪、拾取掉落、跨地图
public class AImgr
{
    //自动拾取的范围(米)
    public const float PICK_RANGE = 10f;
    //自动攻击的间隔(秒)
    public const float ATTACK_INTERVAL = 1f;

    private BaseController inst;
    private List<BaseAI> _acts = new List<BaseAI>();
    private AIStateDefault _defaultState;
    private bool _crossing;
    private cross _crossData;
    private bool _changingMap;
    private Variant _fastArrive;
    private float _nextAttackTm;

    public AImgr(BaseController es)
    {
        inst = es;
    }

    public BaseAI CurAct
    {
        get { return _acts.Count > 0 ? _acts[_acts.Count - 1] : null; }
    }

    public void doAct(BaseAI act)
    {
        _acts.Add(act);
    }

    public void stop()
    {
        _acts.Clear();
        _fastArrive = null;
        if (inst.components != null)
        {
            if (inst.components.locomotor != null)
            {
                inst.components.locomotor.Stop();
            }
            if (inst.components.skillmgr != null)
            {
                inst.components.skillmgr._target = null;
            }
        }
    }

    //每帧由主角驱动
    public void process()
    {
        //自动吃药等默认任务只属于主角
        if (_defaultState == null && inst == PlayController.Instance && GameDataManager.systemData != null && GameDataManager.systemData._autoData != null)
        {
            _defaultState = new AIStateDefault(GameDataManager.systemData._autoData);
        }
        if (_defaultState != null)
        {
            _defaultState.process();
        }

        if (_changingMap || _crossing || !inst.IsValid())
        {
            return;
        }

        BaseAI act = CurAct;
        if (act == null)
        {
            return;
        }
        if (!act.isActived)
        {
            act.isActived = true;
            act.active();
        }
        if (act.process())
        {
            _acts.Remove(act);
            return;
        }
        attackTarget();
    }

    //有目标时靠近并攻击
    private void attackTarget()
    {
        SkillMgr skillmgr = inst.components.skillmgr;
        if (skillmgr != null && skillmgr.target != null && !skillmgr.target.IsValid())
        {
            //目标已死: 放开它, 击杀行为随之结束
            skillmgr.target = null;
        }
        if (skillmgr == null || skillmgr.target == null || skillmgr.target.CacheTrans == null)
        {
            return;
        }
        Vector3 self = inst.GetReadyBc().CacheTrans.position;
        Vector3 to = skillmgr.target.CacheTrans.position;
        float dis = Vector2.Distance(new Vector2(self.x, self.z), new Vector2(to.x, to.z));
        if (dis > SkillMgr.ATTACK_RANGE)
        {
            if (inst.components.locomotor != null && !inst.components.locomotor.IsMoving)
            {
                MoveToPt((uint)to.x, (uint)to.z, 0);
            }
            return;
        }
        if (inst.components.locomotor != null && inst.components.locomotor.IsMoving)
        {
            inst.components.locomotor.Stop();
        }
        if (inst.ObState != ObjectState.Attack && Time.time >= _nextAttackTm)
        {
            _nextAttackTm = Time.time + ATTACK_INTERVAL;
            if (!castAutoFightSkill(skillmgr))
            {
                skillmgr.Want_to_Attack(0);
            }
        }
    }

    //挂机时先放技能栏上已解锁、不在冷却的技能(技能位1-3), 都放不了时普攻
    private bool castAutoFightSkill(SkillMgr skillmgr)
    {
        PlayerSkillUseController bar = PlayerSkillUseController.Instance;
        if (inst != PlayController.Instance || bar == null || bar.autoFightSkilList == null)
        {
            return false;
        }
        for (int i = 0; i < bar.autoFightSkilList.Count; i++)
        {
            SkillBtnContainer btn = bar.autoFightSkilList[i];
            if (btn.skillId > 0 && bar.CheckUnlocked(btn.skillPos) && skillmgr.Want_to_Attack(btn.skillId))
            {
                return true;
            }
        }
        return false;
    }

    //自动战斗参数(来自系统设置)
    public bool GetAiStateParam(string key)
    {
        if (GameDataManager.systemData == null || GameDataManager.systemData._autoData == null)
        {
            return false;
        }
        Variant data = GameDataManager.systemData._autoData;
        return data.ContainsKey(key) && data[key]._bool;
    }

    //寻找要攻击的怪物：同类型、在范围内、离主角最近(或随机)
    public uint getTargetMonster(uint monid, Point gridpos, uint range, bool filterCollect = false, bool random = false)
    {
        if (MonsterManager.Instance == null)
        {
            return 0;
        }
        Vector3 self = inst.GetReadyBc().CacheTrans.position;
        List<MonsterController> found = new List<MonsterController>();
        foreach (MonsterController mc in MonsterManager.Instance.MonsterControllers.Values)
        {
            if (mc == null || !mc.IsValid() || mc.CacheTrans == null)
                continue;
            if (mc.allianceType != AllianceType.EnemyMonster)
                continue;
            if (monid > 0 && mc.mid != monid)
                continue;
            if (filterCollect && mc.IsCollect)
                continue;
            if (gridpos != null && range > 0)
            {
                Vector3 p = mc.CacheTrans.position;
                if (Mathf.Abs(p.x - gridpos.x) > range || Mathf.Abs(p.z - gridpos.y) > range)
                    continue;
            }
            found.Add(mc);
        }
        if (found.Count == 0)
        {
            return 0;
        }
        if (random)
        {
            return found[UnityEngine.Random.Range(0, found.Count)].IID;
        }
        MonsterController near = found[0];
        float best = float.MaxValue;
        for (int i = 0; i < found.Count; i++)
        {
            float d = Vector3.Distance(found[i].CacheTrans.position, self);
            if (d < best)
            {
                best = d;
                near = found[i];
            }
        }
        return near.IID;
    }

    //寻路移动到坐标点(米)
    public void MoveToPt(uint x, uint y, int range)
    {
        BaseController bc = inst.GetReadyBc();
        if (bc == null || bc.CacheTrans == null || inst.components.locomotor == null)
        {
            return;
        }
        Vector3 self = bc.CacheTrans.position;
        List<Vector3> points = new List<Vector3>();
        MapManager map = MapManager.Instance;
        int tile = map != null ? map.getTileSize() : 0;
        if (tile > 0)
        {
            Point start = map.getGPosByPPos((int)(self.x * 100), (int)(self.z * 100));
            Point end = map.getGPosByPPos((int)(x * 100), (int)(y * 100));
            List<MapNode> path = map.findPath(start, end);
            if (path == null)
            {
                return;
            }
            path.Reverse();
            path = map.GetSmoothPath(path);
            for (int i = 1; i < path.Count; i++)
            {
                Point pp = map.getPPosByGPos(path[i].x, path[i].y);
                points.Add(new Vector3(pp.x / 100f, self.y, pp.y / 100f));
            }
        }
        points.Add(new Vector3(x, self.y, y));
        if (range > 0)
        {
            Vector3 last = points[points.Count - 1];
            Vector3 from = points.Count > 1 ? points[points.Count - 2] : self;
            if (Vector3.Distance(last, from) > range)
            {
                points[points.Count - 1] = last + (from - last).normalized * range;
            }
        }
        inst.components.locomotor.MoveTo(points, onReachPos);
    }

    private void onReachPos()
    {
        BaseAI act = CurAct;
        if (act != null)
        {
            act.onReachPos();
        }
    }

    //挂机打怪
    public void AutoGame()
    {
        stop();
        doAct(new AIActKillMon(APP.createGroup("keep", true, "filtercollect", true)));
    }

    //推荐的挂机地图：先过去再挂机
    public void RecommendAuto(uint mapid)
    {
        stop();
        doAct(new AIActKillMon(APP.createGroup("keep", true, "filtercollect", true)));
        if (MapManager.Instance != null && MapManager.Instance.currentId != mapid)
        {
            doAct(new AIActCrossMapMove(APP.createGroup("mpid", mapid)));
        }
    }

    public void onKillMon(int monid)
    {
        BaseAI act = CurAct;
        if (act != null)
        {
            act.onKillMon(monid);
        }
    }

    public void onAcceptMis(uint misid, bool suc)
    {
        BaseAI act = CurAct;
        if (act != null)
        {
            act.onAcceptMis(misid, suc);
        }
    }

    public void onCommitMis(uint misid, bool suc)
    {
        BaseAI act = CurAct;
        if (act != null)
        {
            act.onCommitMis(misid, suc);
        }
    }

    //拾取掉落
    public void PickDropItm(uint dpid)
    {
        NetSocket.Request.c2s_pick_dpitem msg = new NetSocket.Request.c2s_pick_dpitem();
        msg.dpid = dpid;
        NetworkManager.ClientHandle.Send(msg);
    }

    //主角附近可拾取的掉落
    public dropItem GetNearItemDrop()
    {
        if (DropItemManager.Instance == null)
        {
            return null;
        }
        Vector3 self = inst.GetReadyBc().CacheTrans.position;
        dropItem near = null;
        float best = PICK_RANGE;
        foreach (DropItemController dc in DropItemManager.Instance._dropItems.Values)
        {
            if (dc == null || dc.dpitem == null)
                continue;
            float d = Vector2.Distance(new Vector2(self.x, self.z), new Vector2(dc.dpitem.x, dc.dpitem.y));
            if (d <= best)
            {
                best = d;
                near = dc.dpitem;
            }
        }
        return near;
    }

    //去拾取前，移除正在进行的击杀目标行为
    public void DeleteAIKILLAct()
    {
        _acts.RemoveAll(a => a is AIActKillTarget);
    }

    #region 跳跃点
    public void SetCrossStart()
    {
        _crossing = true;
    }

    public void SetCrossEnd()
    {
        _crossing = false;
        _crossData = null;
    }

    public void SetCrossCollisionData(cross data)
    {
        _crossData = data;
        _crossing = true;
    }

    public void CrossCollisionError()
    {
        _crossing = false;
        _crossData = null;
        stop();
    }
    #endregion

    #region 换地图
    public void reqChangeMap()
    {
        _changingMap = true;
        if (inst.components != null && inst.components.locomotor != null)
        {
            inst.components.locomotor.Stop();
        }
    }

    public void onMapChangeFin()
    {
        _changingMap = false;
        _crossing = false;
    }

    //快速传送到达后，走到目标点
    public void _fast_to_map_arrive()
    {
        if (_fastArrive == null || MapManager.Instance == null)
        {
            return;
        }
        if (MapManager.Instance.currentId == _fastArrive["mpid"]._uint)
        {
            doAct(new AIActMoveTo(APP.createGroup("x", _fastArrive["x"], "y", _fastArrive["y"])));
            _fastArrive = null;
        }
    }

    //去某地图的某点
    public static void goto_map(uint mapid, uint x, uint y)
    {
        AImgr mgr = PlayController.Instance.components.aiMgr;
        mgr.stop();
        if (MapManager.Instance != null && MapManager.Instance.currentId == mapid)
        {
            mgr.doAct(new AIActMoveTo(APP.createGroup("x", x, "y", y)));
            return;
        }
        mgr._fastArrive = APP.createGroup("mpid", mapid, "x", x, "y", y);
        mgr.doAct(new AIActCrossMapMove(APP.createGroup("mpid", mapid, "x", x, "y", y)));
    }

    //前往任务目标点，kilmon类型到达后挂机
    public static void Transpos(string type, uint x, uint y, uint misid)
    {
        AImgr mgr = PlayController.Instance.components.aiMgr;
        mgr.stop();
        Variant par = APP.createGroup("x", x, "y", y, "misid", misid);
        if (type == "kilmon")
        {
            par["StartAuto"] = true;
        }
        mgr.doAct(new AIActMoveTo(par));
    }
    #endregion
}
