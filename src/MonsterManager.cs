/*
 * Keeps the client-side registry of monsters keyed by instance id (iid): MonsterInfos holds their
 * data, MonsterControllers their scene components, and each spawned controller is also registered
 * in PlayerManager.Instance.Recipients. Server messages for entering, respawning, moving,
 * stopping, skills and hp changes are routed to the controller for the message's iid, and ids with
 * no controller are ignored. While SystemManager.IsChangingMap is true, enter and respawn messages
 * are queued, and OnChangeMapFin must be called after the map change to replay them. Monsters
 * passed to leaveHide are timestamped and later destroyed by Update unless AddMonster sees them
 * again. It also serves id lists parsed lazily from comma-separated config entries, and one-shot
 * boss action values stored per mid.
 */
using System;
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;
using XLua;

/// <summary>
/// Singleton MonoBehaviour: the scene instance registers itself in Awake, so Instance is null
/// before Awake and after OnDestroy.
/// </summary>
[Hotfix]
public class MonsterManager : MonoBehaviour
{
    /// <summary>
    /// The key set here is what every handler checks to decide whether an iid is a live monster.
    /// </summary>
    public Dictionary<uint, MonsterController> MonsterControllers;
    /// <summary>
    /// Filled by SpawnMonster; DestroyMonster removes an entry together with its controller.
    /// </summary>
    public Dictionary<uint, MonsterInfo> MonsterInfos;
    /// <summary>
    /// Monsters that entered while the map was changing; spawned and cleared by OnChangeMapFin.
    /// </summary>
    public List<MonsterInfo> WaitingSpawnMonster;
    /// <summary>
    /// Respawns received while the map was changing; OnChangeMapFin applies and clears them after
    /// the spawns.
    /// </summary>
    public List<MonsterRespawnInfo> WaitingRespawnMonster;
    public GameObject monsterParent;
    private static MonsterManager _instance;
    /// <summary>
    /// Scratch list for Update: keys are collected here and removed after enumeration, because
    /// removing from a Dictionary while enumerating it throws InvalidOperationException.
    /// </summary>
    private List<uint> toremove;
    /// <summary>
    /// iid mapped to the Time.time at which leaveHide was last called for it.
    /// </summary>
    private Dictionary<uint, float> monsterHideList = new Dictionary<uint, float>();
    /// <summary>
    /// Seconds a hidden monster may stay before Update destroys it.
    /// </summary>
    private float deletemonsterTick = 5f;

    /// <summary>
    /// Sets the same start values as the field initializers, so the state is the same whichever
    /// runs.
    /// </summary>
    public MonsterManager()
    {
        MonsterControllers = new Dictionary<uint, MonsterController>();
        MonsterInfos = new Dictionary<uint, MonsterInfo>();
        WaitingSpawnMonster = new List<MonsterInfo>();
        WaitingRespawnMonster = new List<MonsterRespawnInfo>();
        toremove = new List<uint>();
        monsterHideList = new Dictionary<uint, float>();
        deletemonsterTick = 5f;
    }

    public static MonsterManager Instance
    {
        get { return MonsterManager._instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Destroys monsters hidden for longer than deletemonsterTick. Example: leaveHide at time 10,
    /// then at time 15.1 the gap 5.1 is above 5, so the monster is destroyed; at exactly 15.0 it is
    /// not, since the test is strict. DestroyMonster does not touch monsterHideList, so calling it
    /// during enumeration is allowed; removing the entries is deferred to the second loop.
    /// </summary>
    void Update()
    {
        var enumerator = monsterHideList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var tm = Time.time;
            if (tm - enumerator.Current.Value > deletemonsterTick)
            {
                DestroyMonster(enumerator.Current.Key);
                if (!toremove.Contains(enumerator.Current.Key))
                    toremove.Add(enumerator.Current.Key);
            }
        }
        // Releases the manually driven enumerator.
        enumerator.Dispose();

        for (int i = 0; i < toremove.Count; ++i)
        {
            if (monsterHideList.ContainsKey(toremove[i]))
                monsterHideList.Remove(toremove[i]);
        }
        toremove.Clear();
    }

    /// <summary>
    /// Only known monsters are timed; a repeat call restarts the timer from the current time.
    /// </summary>
    public void leaveHide(uint monsterid)
    {
        if (MonsterControllers.ContainsKey(monsterid))
        {
            monsterHideList[monsterid] = Time.time;
        }
    }

    /// <summary>
    /// OnLeave runs while the controller is still registered, then the monster is dropped from both
    /// dictionaries and from Recipients. An unknown iid does nothing. The monsterHideList entry is
    /// removed by Update, not here.
    /// </summary>
    public void DestroyMonster(uint iid)
    {
        if (MonsterControllers.ContainsKey(iid))
        {
            MonsterControllers[iid].OnLeave();
            MonsterInfos.Remove(iid);
            MonsterControllers.Remove(iid);
            PlayerManager.Instance.Recipients.Remove(iid);
        }
    }

    /// <summary>
    /// Spawns the queued monsters first, so that queued respawns for monsters that entered during
    /// the map change can find their controllers. Respawns whose iid still has no controller are
    /// dropped.
    /// </summary>
    public void OnChangeMapFin()
    {
        for (int i = 0, imax = WaitingSpawnMonster.Count; i < imax; i++)
        {
            SpawnMonster(WaitingSpawnMonster[i]);
        }
        WaitingSpawnMonster.Clear();

        // The count is read once before the loop, so this relies on the lists not growing while it
        // runs.
        for (int i = 0, imax = WaitingRespawnMonster.Count; i < imax; i++)
        {
            if (MonsterControllers.ContainsKey(WaitingRespawnMonster[i].iid))
                MonsterControllers[WaitingRespawnMonster[i].iid].WhenMonsterReSpawn(WaitingRespawnMonster[i]);
        }
        WaitingRespawnMonster.Clear();
    }

    /// <summary>
    /// Copies the message fields into a MonsterRespawnInfo. The message is ignored unless the iid
    /// is already registered, so a respawn never creates a monster.
    /// </summary>
    public void WhenMonsterRelive(s2c_monster_spawn msg)
    {
        if (MonsterControllers.ContainsKey(msg.iid))
        {
            MonsterRespawnInfo monsterRespawnInfo = new MonsterRespawnInfo();
            monsterRespawnInfo.mid = msg.mid;
            monsterRespawnInfo.iid = msg.iid;
            monsterRespawnInfo.respawntm = msg.respawntm;
            monsterRespawnInfo.hp = msg.hp;
            monsterRespawnInfo.max_hp = msg.max_hp;
            monsterRespawnInfo.ltpid = msg.ltpid;
            monsterRespawnInfo.speed = msg.speed;
            monsterRespawnInfo.x = msg.x;
            monsterRespawnInfo.y = msg.y;
            // During a map change the respawn is queued for OnChangeMapFin instead of being
            // applied now.
            if (SystemManager.IsChangingMap)
            {
                WaitingRespawnMonster.Add(monsterRespawnInfo);
            }
            else
            {
                MonsterControllers[msg.iid].WhenMonsterReSpawn(monsterRespawnInfo);
            }
        }
    }

    /// <summary>
    /// For each monster in the message, an entry whose mid is absent from monsterIndexs is logged
    /// and skipped. Otherwise it is queued during a map change, spawned if the iid is new, or, for
    /// a known iid, updated and taken off the hide list so Update will not destroy it.
    /// </summary>
    public void AddMonster(s2c_monster_enter_zone msg)
    {
        for (int i = 0; i < msg.monsters.Count; ++i)
        {
            if (!SystemManager.database.monsterIndexs.ContainsKey((int)msg.monsters[i].mid))
            {
                Debug.LogError("monster " + (int)msg.monsters[i].mid + " not exist");
                continue;
            }

            MonsterInfo monsterInfo = msg.monsters[i];
            if (SystemManager.IsChangingMap)
            {
                WaitingSpawnMonster.Add(monsterInfo);
            }
            else if (!MonsterControllers.ContainsKey(monsterInfo.iid))
            {
                SpawnMonster(monsterInfo);
            }
            else
            {
                MonsterControllers[monsterInfo.iid].UpdateMonster(monsterInfo);
                if (monsterHideList.ContainsKey(monsterInfo.iid))
                    monsterHideList.Remove(monsterInfo.iid);
            }
        }
        // The guide panels receive the whole message once, skipped entries included.
        GUIManager.CopyGuidePanel._pointGuide._onAddMon(msg);
        GUIManager.CopyGuidePanel._marryGuide._onAddMon(msg);
    }

    /// <summary>
    /// Spawns every stored info that has no controller and refreshes the rest.
    /// </summary>
    public void SpawnMonsters()
    {
        foreach (var iter in MonsterInfos)
        {
            if (!MonsterControllers.ContainsKey(iter.Key))
            {
                SpawnMonster(iter.Value);
            }
            else
            {
                MonsterControllers[iter.Key].UpdateMonster(iter.Value);
            }
        }
    }

    /// <summary>
    /// An iid that is already registered is a no-op. The position is built from x and y with height
    /// 0: x 30, y 45 becomes (30, 0, 45). monsterParent must be assigned before the first spawn.
    /// </summary>
    public void SpawnMonster(MonsterInfo info)
    {
        if (!MonsterControllers.ContainsKey(info.iid))
        {
            GameObject ga = new GameObject();
            ga.name = "monster_" + info.iid;
            ga.transform.parent = monsterParent.transform;
            MonsterController monsterController = ga.AddComponent<MonsterController>();
            MonsterInfos[info.iid] = info;
            MonsterInfos[info.iid].pos = new Vector3(info.x, 0, info.y);

            // Both dictionaries hold the monster before Spawn runs.
            MonsterControllers.Add(info.iid, monsterController);
            // Removing any old Recipients entry first lets Add replace it instead of throwing
            // ArgumentException on a duplicate key.
            if (PlayerManager.Instance.Recipients.ContainsKey(info.iid))
            {
                PlayerManager.Instance.Recipients.Remove(info.iid);
            }
            PlayerManager.Instance.Recipients.Add(info.iid, monsterController);

            monsterController.Spawn(info);

            // The guide panels are told the boss mid only when their panel object is active in the
            // hierarchy.
            if (GUIManager.CopyGuidePanel.Point.activeInHierarchy) GUIManager.CopyGuidePanel._pointGuide.flushBossSpawn(info.mid);
            if (GUIManager.CopyGuidePanel.Marry.activeInHierarchy) GUIManager.CopyGuidePanel._marryGuide.flushBossSpawn(info.mid);
        }
    }

    /// <summary>
    /// The caster must be a registered monster with components, valid, initialised and not hidden.
    /// A skillid of 0 or one unknown to the database is ignored. A to_iid of 0 attacks the ground
    /// at targetx, targety.
    /// </summary>
    public void HandleCastSkill(uint frm_iid, uint to_iid, uint skillid, int hp, msg_jump jump, msg_fly fly, msg_telep telep, uint targetx = 0, uint targety = 0)
    {
        if (MonsterControllers.ContainsKey(frm_iid) && MonsterControllers[frm_iid].components != null
            && MonsterControllers[frm_iid].IsValid() && MonsterControllers[frm_iid].IsInitialedAndNotHide())
        {
            if (skillid != 0)
            {
                SkillTemplate skill = SystemManager.database.GetSkill((int)skillid);
                if (skill != null)
                {
                    if (to_iid == 0)
                    {
                        MonsterControllers[frm_iid].components.skillmgr.AttackTarget(null, skill, jump, fly, telep, targetx, targety);

                    }
                    else
                    {
                        // The three target lookups are independent, so an id found in more than
                        // one registry gets one AttackTarget call for each.
                        if (RemotePlayerManager.Instance.RemotePlayerControllers.ContainsKey(to_iid))
                        {
                            MonsterControllers[frm_iid].components.skillmgr.AttackTarget(RemotePlayerManager.Instance.RemotePlayerControllers[to_iid], skill, jump, fly, telep);
                        }

                        if (PlayerManager.Instance.PlayerController.IID == to_iid)
                        {
                            MonsterControllers[frm_iid].components.skillmgr.AttackTarget(PlayerManager.Instance.PlayerController, skill, jump, fly, telep);
                        }

                        if (MonsterControllers.ContainsKey(to_iid))
                        {
                            MonsterControllers[frm_iid].components.skillmgr.AttackTarget(MonsterControllers[to_iid], skill, jump, fly, telep);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when a damage-show config exists for the skill; sid 0 returns false without a
    /// lookup.
    /// </summary>
    public bool CheckSKillHasDelayDmg(uint sid)
    {
        if (sid == 0) return false;
        SkillDamageShowConfig skillConfig = SystemManager.database.GetSkillDamageShowConfig((int)sid);
        if (skillConfig != null)
            return true;
        return false;
    }

    /// <summary>
    /// The hit reaction plays when the attacker is not the target and either the attacker is not
    /// the local character or the skill has no delayed-damage config. Delayed damage from the local
    /// character skips the reaction here. An invalid target returns before its states are added.
    /// </summary>
    public void HandleSkillUnderAttck(s2c_single_skill_res msg)
    {
        if (MonsterControllers.ContainsKey(msg.to_iid))
        {
            if (msg.frm_iid != msg.to_iid && (msg.frm_iid != PlayerManager.characterInfo.iid || (msg.frm_iid == PlayerManager.characterInfo.iid && !CheckSKillHasDelayDmg(msg.sid))))
            {
                if (!MonsterControllers[msg.to_iid].IsValid()) return;
                if (MonsterControllers[msg.to_iid].AnimState != null)
                {
                    // With no skill found, the action type stays 0.
                    int actionType = 0;
                    SkillTemplate st = null;
                    if (msg.sid != 0 && SystemManager.database != null)
                    {
                        st = SystemManager.database.GetSkill((int)msg.sid);
                    }
                    if (st != null) actionType = st.HitActionType;

                    Vector3 targetPos = Vector3.zero;
                    Vector3 sourcePos = Vector3.zero;
                    bool hasDash = false;
                    // A forced move sets a dash. Its target is the server coordinate divided by
                    // 100 (to_x 1250 becomes 12.5) at the monster's current height. The source
                    // starts as the monster's forward vector and is replaced by the attacker's
                    // position when the attacker is registered and has a MainObject.
                    if (msg.fmv != null)
                    {
                        hasDash = true;
                        targetPos = new Vector3(msg.fmv.to_x / 100.0f, MonsterControllers[msg.to_iid].MainObject.transform.position.y, msg.fmv.to_y / 100.0f);
                        sourcePos = MonsterControllers[msg.to_iid].MainObject.transform.forward;
                        if (PlayerManager.Instance.Recipients.ContainsKey(msg.frm_iid) && PlayerManager.Instance.Recipients[msg.frm_iid].MainObject != null)
                        {
                            sourcePos = PlayerManager.Instance.Recipients[msg.frm_iid].MainObject.transform.position;
                        }
                    }
                    MonsterControllers[msg.to_iid].AnimState.PlayHittedSkill(sourcePos, targetPos, actionType, hasDash);
                }
            }
            // States apply even when the hit reaction was skipped. The single state is wrapped in
            // a list for AddStates.
            if (msg.states != null)
            {
                MonsterController controller = MonsterControllers[msg.to_iid];
                List<msg_state_par> list = new List<msg_state_par>();
                list.Add(msg.states);
                controller.AddStates(list);
            }
        }
    }

    /// <summary>
    /// Needs a locomotor. A monster in its under-attack animation is switched to action 88 before
    /// the move is forwarded.
    /// </summary>
    public void HandleMonsterMove(s2c_move msg)
    {
        if (MonsterControllers.ContainsKey(msg.iid)
            && MonsterControllers[msg.iid].components != null
            && MonsterControllers[msg.iid].components.locomotor != null)
        {
            if (MonsterControllers[msg.iid].AnimState != null)
            {
                if (MonsterControllers[msg.iid].AnimState.IsInUnderAttack())
                {
                    MonsterControllers[msg.iid].AnimState.SetAction(88);
                }
            }
            MonsterControllers[msg.iid].components.locomotor.onMsgMoveTo(msg);
        }
    }

    /// <summary>
    /// Snaps the ready controller's transform to the stop point, with server units divided by 100,
    /// keeping its current height. Nothing happens when GetReadyBc returns null.
    /// </summary>
    public void HandleMonsterStopMove(s2c_stop msg)
    {
        if (MonsterControllers.ContainsKey(msg.iid) && MonsterControllers[msg.iid].CacheTrans != null)
        {
            var bc = MonsterControllers[msg.iid].GetReadyBc();
            if (bc == null) return;
            bc.CacheTrans.position = new Vector3(msg.x / 100.0f, bc.CacheTrans.position.y, msg.y / 100.0f);
        }
    }

    /// <summary>
    /// Damage from the local character whose skill has a damage-show config goes to
    /// SkillManager.InitialSkillDelayDamage; everything else is applied now through UpdateDamage.
    /// The death flag is set on either route, even when the monster is not visible.
    /// </summary>
    public void UpdateHpValues(s2c_attchange msg)
    {
        if (MonsterControllers.ContainsKey(msg.iid) && msg.hpchange != null)
        {
            if (msg.hpchange.frm_iid == PlayerManager.characterInfo.iid && msg.hpchange.sid != 0)
            {
                var skillConfig = SystemManager.database.GetSkillDamageShowConfig((int)msg.hpchange.sid);
                if (skillConfig != null)
                {
                    SkillManager.InitialSkillDelayDamage(msg);
                }
                else
                {
                    UpdateDamage(msg);
                }
            }
            else
            {
                UpdateDamage(msg);
            }

            if (msg.hpchange.die)
            {
                MonsterControllers[msg.iid].SetDeathFlag(true);
            }
        }
    }

    /// <summary>
    /// Applies the hp change only to a monster that IsValidToSee. The hit effect plays only for a
    /// loss (negative hpadd) caused by the local character.
    /// </summary>
    public void UpdateDamage(s2c_attchange msg)
    {
        if (MonsterControllers.ContainsKey(msg.iid) && msg.hpchange != null && MonsterControllers[msg.iid].IsValidToSee())
        {
            MonsterControllers[msg.iid].components.health.OnHpChange(msg.hpchange);
            if (msg.hpchange.hpadd < 0 && msg.hpchange.frm_iid == PlayerManager.characterInfo.iid)
                MonsterControllers[msg.iid].PlayHitSkillEffect((int)msg.hpchange.sid);
        }
    }

    /// <summary>
    /// Does the same work as UpdateDamage from separate arguments, and first plays the hit
    /// animation with zero positions and no dash.
    /// </summary>
    public void UpdateHpChange(uint iid, msg_hpchange hpchange)
    {
        if (MonsterControllers.ContainsKey(iid) && hpchange != null && MonsterControllers[iid].IsValidToSee())
        {
            if (MonsterControllers[iid].AnimState != null)
            {
                int actionType = 0;
                SkillTemplate st = null;
                if (hpchange.sid != 0 && SystemManager.database != null)
                {
                    st = SystemManager.database.GetSkill((int)hpchange.sid);
                }
                if (st != null) actionType = st.HitActionType;
                MonsterControllers[iid].AnimState.PlayHittedSkill(Vector3.zero, Vector3.zero, actionType, false);
            }
            MonsterControllers[iid].components.health.OnHpChange(hpchange);
            if (hpchange.hpadd < 0 && hpchange.frm_iid == PlayerManager.characterInfo.iid)
                MonsterControllers[iid].PlayHitSkillEffect((int)hpchange.sid);
        }
    }

    /// <summary>
    /// The hide list is cleared first so Update cannot destroy anything afterwards. Each stored
    /// monster is unregistered from Recipients and removed with RemoveFromScene(false); OnLeave is
    /// not called here. Only monsters with an info entry are visited before both dictionaries are
    /// cleared. The waiting lists are left as they are.
    /// </summary>
    public void Dispose()
    {
        monsterHideList.Clear();

        var enumerator = MonsterInfos.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (PlayerManager.Instance.Recipients.ContainsKey(enumerator.Current.Value.iid))
                PlayerManager.Instance.Recipients.Remove(enumerator.Current.Value.iid);
            if (MonsterControllers.ContainsKey(enumerator.Current.Value.iid))
            {
                MonsterControllers[enumerator.Current.Value.iid].RemoveFromScene(false);
            }
        }
        enumerator.Dispose();

        MonsterInfos.Clear();
        MonsterControllers.Clear();
    }

    /// <summary>
    /// Same count as GetAllEnemyMonsterNum compared with 0; with no valid enemy monsters it returns
    /// true.
    /// </summary>
    public bool IsAllEnemyMonsterKilled()
    {
        int num = 0;
        foreach (var item in MonsterControllers)
        {
            if (item.Value.IsValid())
            {
                if (item.Value.allianceType == AllianceType.EnemyMonster) num++;
            }
        }
        return num == 0;
    }

    public int GetAllEnemyMonsterNum()
    {
        int num = 0;
        foreach (var item in MonsterControllers)
        {
            if (item.Value.IsValid())
            {
                if (item.Value.allianceType == AllianceType.EnemyMonster) num++;
            }
        }
        return num;
    }


    /// <summary>
    /// Several instances can share a mid. This returns the first match in dictionary enumeration
    /// order, or null if there is none.
    /// </summary>
    public BaseController GetMonsterByMid(uint mid)
    {
        BaseController monsterController = null;
        foreach (var item in MonsterControllers)
        {
            MonsterController monster = item.Value;
            if (monster.mid == mid)
            {
                monsterController = monster;
                break;
            }
        }

        return monsterController;
    }

    /// <summary>
    /// Null until the first CanShowNameOnBorn call, then cached for the manager's lifetime.
    /// </summary>
    private List<uint> canShowNameMons;
    /// <summary>
    /// On the first call the config string is split on commas, so "101,102" gives 101 and 102. A
    /// missing config leaves an empty list and every mid returns false. Later config changes are
    /// not read. A non-numeric entry makes Convert throw, leaving a non-null, partly filled list
    /// that is not parsed again.
    /// </summary>
    public bool CanShowNameOnBorn(uint mid)
    {
        if (canShowNameMons == null)
        {
            canShowNameMons = new List<uint>();
            Cross.Variant tempstr = LoadConfigManager.clientGeneralConfig.GetCommonConf("shownamemonid");
            if (tempstr != null)
            {
                string[] mids = tempstr._str.split(",");
                for (int i = 0; i < mids.Length; i++)
                {
                    uint t = Convert.ToUInt32(mids[i]);
                    canShowNameMons.Add(t);
                }
            }
        }
        return canShowNameMons != null ? canShowNameMons.Contains(mid) : false;
    }

    private List<int> specialYellowColornameMons;
    private List<int> specialBlueColornameMons;
    /// <summary>
    /// Both lists are parsed on the first call, each in the same way as CanShowNameOnBorn. A mid
    /// listed in both gets yellow, because yellow is checked first; an unlisted mid gets none.
    /// </summary>
    public SpecialNameColorType CheckMonNameColorSpecial(int mid)
    {
        if (specialYellowColornameMons == null)
        {
            specialYellowColornameMons = new List<int>();
            Cross.Variant tempstr = LoadConfigManager.clientGeneralConfig.GetCommonConf("specialnamecolormon");
            if (tempstr != null)
            {
                string[] mids = tempstr._str.split(",");
                for (int i = 0; i < mids.Length; i++)
                {
                    int t = Convert.ToInt32(mids[i]);
                    specialYellowColornameMons.Add(t);
                }
            }
        }
        if (specialBlueColornameMons == null)
        {
            specialBlueColornameMons = new List<int>();
            Cross.Variant tempstr = LoadConfigManager.clientGeneralConfig.GetCommonConf("specialbluecolormon");
            if (tempstr != null)
            {
                string[] mids = tempstr._str.split(",");
                for (int i = 0; i < mids.Length; i++)
                {
                    int t = Convert.ToInt32(mids[i]);
                    specialBlueColornameMons.Add(t);
                }
            }
        }
        if (specialYellowColornameMons != null && specialYellowColornameMons.Contains(mid))
        {
            return SpecialNameColorType.yellow;
        }
        if (specialBlueColornameMons != null && specialBlueColornameMons.Contains(mid))
        {
            return SpecialNameColorType.blue;
        }
        return SpecialNameColorType.none;
    }

    private List<int> ownCameraMons;
    /// <summary>
    /// Keyed by model id, not mid; the list is parsed from config on the first call and then
    /// cached.
    /// </summary>
    public bool OwnCameraMon(int modelid)
    {
        if (ownCameraMons == null)
        {
            ownCameraMons = new List<int>();
            Cross.Variant tempstr = LoadConfigManager.clientGeneralConfig.GetCommonConf("ownCameraMonId");
            if (tempstr != null)
            {
                string[] mids = tempstr._str.split(",");
                for (int i = 0; i < mids.Length; i++)
                {
                    int t = Convert.ToInt32(mids[i]);
                    ownCameraMons.Add(t);
                }
            }
        }
        return ownCameraMons.Contains(modelid);
    }

    private List<uint> bossdropdownIdList;
    /// <summary>
    /// Tells whether a boss mid is in the "bossdropdown" config list, which is parsed on the first
    /// call and then cached.
    /// </summary>
    public bool IsDropDownBoss(uint mid)
    {
        if (bossdropdownIdList == null)
        {
            bossdropdownIdList = new List<uint>();
            Cross.Variant tempstr = LoadConfigManager.clientGeneralConfig.GetCommonConf("bossdropdown");
            if (tempstr != null)
            {
                string[] mids = tempstr._str.split(",");
                for (int i = 0; i < mids.Length; i++)
                {
                    uint t = Convert.ToUInt32(mids[i]);
                    bossdropdownIdList.Add(t);
                }
            }
        }
        return bossdropdownIdList.Contains(mid);
    }

    public bool CheckIsMonByIID(uint iid)
    {
        return MonsterControllers.ContainsKey(iid);
    }

    /// <summary>
    /// One-shot values per mid: the getter returns a value once and removes it, and returns -1 when
    /// none is stored, so a stored -1 reads the same as an absent one. A second add before a read
    /// overwrites the first.
    /// </summary>
    private Dictionary<uint, int> lockBossActions = new Dictionary<uint, int>();
    public void AddLockBossAction(uint mid, int param)
    {
        lockBossActions[mid] = param;
    }
    public int GetLockBossAction(uint mid)
    {
        if (lockBossActions.ContainsKey(mid))
        {
            int t = lockBossActions[mid];
            lockBossActions.Remove(mid);
            return t;
        }
        return -1;
    }

    /// <summary>
    /// Same one-shot rule as lockBossActions, for float values, with -1 when absent.
    /// </summary>
    private Dictionary<uint, float> bossShowcamActions = new Dictionary<uint, float>();
    public void AddBossshowcamAction(uint mid, float param)
    {
        bossShowcamActions[mid] = param;
    }
    public float GetBossShowCamAction(uint mid)
    {
        if (bossShowcamActions.ContainsKey(mid))
        {
            float t = bossShowcamActions[mid];
            bossShowcamActions.Remove(mid);
            return t;
        }
        return -1;
    }
}
