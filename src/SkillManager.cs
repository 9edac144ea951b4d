/*
 * Static helpers for skill and state effects, shadows, camera shake and delayed damage display.
 * Effects are empty GameObjects named by kind and id, attached to the controller's model or cached
 * transform and removed by DelayDestroy after a lifetime, unless that lifetime is 0. State effects
 * are tracked per unit iid and effect id in a static dictionary so they can be shown, hidden or
 * removed later. Delayed damage is queued into PlayerManager.DelayActList to be shown DAMAGE_DELAY
 * seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

//技能与状态的表现：特效、影子、镜头震动、延迟伤害
public static class SkillManager
{
    //特效存在的时间(秒)
    public const float EFFECT_TIME = 2f;
    //带伤害显示配置的技能，伤害延迟表现的时间(秒)
    public const float DAMAGE_DELAY = 0.4f;
    //镜头震动的时间与幅度
    public const float SHAKE_TIME = 0.3f;
    /// <summary>
    /// Shake amplitude per shake type step.
    /// </summary>
    public const float SHAKE_RANGE = 0.1f;

    //iid -> 特效id -> 状态特效物体
    private static Dictionary<uint, Dictionary<int, GameObject>> _stateParticles = new Dictionary<uint, Dictionary<int, GameObject>>();

    /// <summary>
    /// A lifetime of 0 or less adds no DelayDestroy, so the object stays until destroyed
    /// explicitly; with a null parent it stays at the scene root.
    /// </summary>
    private static GameObject createEffect(string name, Transform parent, float lifeTime)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        if (lifeTime > 0f)
        {
            go.AddComponent<DelayDestroy>().delayTime = lifeTime;
        }
        return go;
    }

    /// <summary>
    /// Prefers the model's transform and falls back to CacheTrans; a null controller gives a null
    /// parent.
    /// </summary>
    private static Transform bindRoot(BaseController bc)
    {
        if (bc == null)
        {
            return null;
        }
        if (bc.CoreModel != null)
        {
            return bc.CoreModel.transform;
        }
        return bc.CacheTrans;
    }

    public static void CreateShadow(GameObject model, float scale, Action<GameObject> done)
    {
        if (model == null)
        {
            return;
        }
        // Lifetime 0: the shadow lives as long as the model, scaled evenly.
        GameObject shadow = createEffect("shadow", model.transform, 0f);
        shadow.transform.localScale = Vector3.one * scale;
        if (done != null)
        {
            done(shadow);
        }
    }

    public static void PlaySkillEffect(BaseController bc, int skillid, Action done = null)
    {
        // done runs right after the effect is created, not when it ends.
        createEffect("skill_" + skillid, bindRoot(bc), EFFECT_TIME);
        if (done != null)
        {
            done();
        }
    }

    public static void PlayBCHittedEffect(BaseController bc, Skill skill)
    {
        // skill is used without a null check, so callers must pass one.
        createEffect("hit_" + skill.id, bindRoot(bc), EFFECT_TIME);
    }

    public static void PlayBCDieEffect(BaseController bc, Skill skill)
    {
        createEffect("die_" + skill.id, bindRoot(bc), EFFECT_TIME);
    }

    public static void PlayEffectWithName(string name, string bindparent, BaseController bc, int delay)
    {
        Transform parent = null;
        // Tries the named equipment bind point first and uses the model root if it is missing.
        if (bc != null && bc.cacheModelInfo != null && bc.cacheModelInfo.equipBindTransform != null && !string.IsNullOrEmpty(bindparent))
        {
            parent = bc.cacheModelInfo.equipBindTransform.GetBindParent(bindparent);
        }
        if (parent == null)
        {
            parent = bindRoot(bc);
        }
        // delay is in milliseconds and extends the lifetime: 500 gives 2.5 s.
        createEffect(name, parent, EFFECT_TIME + delay / 1000f);
    }

    public static void ShakeCamera(int shaketype)
    {
        // Type 0 means no shake; amplitude grows with the type, so type 2 gives 0.2.
        if (shaketype == 0 || FreeLookCam.Instance == null || FreeLookCam.Instance.CameraTrans == null)
        {
            return;
        }
        FreeLookCam.Instance.StartCoroutine(shake(FreeLookCam.Instance.CameraTrans, SHAKE_RANGE * shaketype));
    }

    private static IEnumerator shake(Transform cam, float range)
    {
        // The start position is kept and restored when the shake ends.
        Vector3 origin = cam.localPosition;
        float end = Time.time + SHAKE_TIME;
        // Jitters once per frame for SHAKE_TIME seconds and stops early if the camera is
        // destroyed.
        while (Time.time < end && cam != null)
        {
            cam.localPosition = origin + new Vector3(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range), 0f);
            yield return null;
        }
        if (cam != null)
        {
            cam.localPosition = origin;
        }
    }

    //变身泰坦时拉远镜头
    public static void ChangeTaiTanCamera(bool isTaitan)
    {
        FreeLookCam cam = FreeLookCam.Instance;
        if (cam == null)
        {
            return;
        }
        // Switches between the camera's titan distance and its original default distance.
        cam.UpdateCameraDisWithValue(isTaitan ? cam.ChangeToTaiTanDistance : cam.originalDefaultCameraDist);
    }

    #region 状态特效
    public static void AddStateParticle(int bindType, int particleId, uint iid)
    {
        Dictionary<int, GameObject> effs;
        // The map for each unit is created on first use.
        if (!_stateParticles.TryGetValue(iid, out effs))
        {
            effs = new Dictionary<int, GameObject>();
            _stateParticles[iid] = effs;
        }
        // A repeated add is ignored while the existing effect is alive; a destroyed one is
        // replaced.
        if (effs.ContainsKey(particleId) && effs[particleId] != null)
        {
            return;
        }
        Transform parent = null;
        if (PlayerManager.Instance != null)
        {
            // If the unit is not found, the parent is null and the effect stays at the scene root.
            parent = bindRoot(PlayerManager.Instance.get_Character_by_iid(iid));
        }
        effs[particleId] = createEffect("state_" + bindType + "_" + particleId, parent, 0f);
    }

    public static void RemoveStateParticle(int particleId, uint iid)
    {
        Dictionary<int, GameObject> effs;
        if (_stateParticles.TryGetValue(iid, out effs) && effs.ContainsKey(particleId))
        {
            if (effs[particleId] != null)
            {
                UnityEngine.Object.Destroy(effs[particleId]);
            }
            // The entry is removed even if its object was already destroyed.
            effs.Remove(particleId);
        }
    }

    public static void ShowStateParticle(int particleId, uint iid)
    {
        setStateParticleActive(particleId, iid, true);
    }

    public static void HideStateParticle(int particleId, uint iid)
    {
        setStateParticleActive(particleId, iid, false);
    }

    private static void setStateParticleActive(int particleId, uint iid, bool active)
    {
        Dictionary<int, GameObject> effs;
        // Unknown units or effects are ignored.
        if (_stateParticles.TryGetValue(iid, out effs) && effs.ContainsKey(particleId) && effs[particleId] != null)
        {
            effs[particleId].SetActive(active);
        }
    }

    //角色离开时移除它身上所有的状态特效
    public static void RemoveKeeperStateParticle(uint iid)
    {
        Dictionary<int, GameObject> effs;
        if (_stateParticles.TryGetValue(iid, out effs))
        {
            foreach (GameObject go in effs.Values)
            {
                if (go != null)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }
            // Drops the unit's whole map, so a later add starts fresh.
            _stateParticles.Remove(iid);
        }
    }
    #endregion

    //主角技能造成的伤害延迟表现
    public static void InitialSkillDelayDamage(s2c_attchange msg)
    {
        if (PlayerManager.Instance == null)
        {
            return;
        }
        DelayActPerformInfo info = DelayActPerformInfo.Get();
        info.type = DelayActionType.DamageAction;
        info.iid = msg.iid;
        info.Data = msg.hpchange;
        // Due DAMAGE_DELAY after now, e.g. at 12.0 s it is due at 12.4 s.
        info.ActTime = Time.time + DAMAGE_DELAY;
        info.IsSent = false;
        // The same hp change is also recorded in DelayDamageInfo.
        DelayDamageInfo.Add(msg.hpchange);
        PlayerManager.Instance.DelayActList.Add(info);
    }
}
