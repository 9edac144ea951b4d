/*
 * Plays named effects by taking one from the object cache or, failing that, loading it from an
 * asset bundle over several frames, then hangs it on a target transform. Every played effect is
 * tracked in one list, and those with a parent go into a state list as well. The show switch and
 * the clear-all work on the state list, and the per-owner clear works on both lists. Requests are
 * dropped while the quality level is 0 or below, or once the tracked count reaches the cap.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;

/// <summary>
/// 特效管理：按名字播放特效（挂在目标上），记录技能特效与状态特效，按画质设置限制数量
/// </summary>
public class ParticleManager : MonoBehaviour
{
    // 画质设置中的特效等级（0 最低）与同时显示的特效上限
    private static int _particleLevel = 2;

    private static int _maxParticleNum = 30;

    private bool _stateParticleShow = true;

    private List<GameObject> _particles = new List<GameObject>();

    // 挂在角色身上的特效
    private List<GameObject> _stateParticles = new List<GameObject>();

    public static void SetParticleLevel(int level)
    {
        _particleLevel = level;
    }

    public static void SetMaxParticleNum(int num)
    {
        _maxParticleNum = num;
    }

    private int AliveCount()
    {
        // Destroyed effects compare equal to null in Unity, so they are pruned before counting.
        _particles.RemoveAll(go => go == null);
        return _particles.Count;
    }

    /// <summary>
    /// 在 parent 上播放名为 name 的特效
    /// </summary>
    public void PlayParticleWithName(string name, Transform parent)
    {
        // With the default cap of 30, a request made while 30 live effects are tracked is skipped.
        if (_particleLevel <= 0 || AliveCount() >= _maxParticleNum)
        {
            return;
        }
        StartCoroutine(Play(name, parent));
    }

    private IEnumerator Play(string name, Transform parent)
    {
        GameObject go = null;
        if (GameManager.objectCacheMgr != null)
        {
            go = GameManager.objectCacheMgr.SpawnByName(CacheType.ResName_Particle, name, true);
        }
        if (go == null && GameManager.assetBundleNew != null)
        {
            ABLoadInfo info = GameManager.assetBundleNew.CreatParticleAB(name, false, true, true);
            // Polls once per frame until the bundle load finishes.
            while (!info.IsDone)
            {
                yield return null;
            }
            go = info.objInst as GameObject;
        }
        if (go == null)
        {
            yield break;
        }
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        _particles.Add(go);
        // Effects without a parent stay where they spawned and are tracked only in the main list.
        if (parent != null)
        {
            // 挂在角色身上的特效随状态特效开关显示
            _stateParticles.Add(go);
            go.SetActive(_stateParticleShow);
        }
    }

    private void Recycle(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        _particles.Remove(go);
        // Handed back to the cache; if there is no cache or the cache refuses the object, it is
        // destroyed.
        if (GameManager.objectCacheMgr == null || !GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Particle, go, false))
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// 角色被移除：清掉挂在它身上的特效
    /// </summary>
    public void ClearSkillEffect(BaseController owner)
    {
        if (owner == null)
        {
            return;
        }
        _particles.RemoveAll(go => go == null);
        // IsChildOf is also true for the owner's own transform, so effects placed directly on it
        // are cleared too.
        List<GameObject> list = _particles.FindAll(go => go.transform.IsChildOf(owner.transform));
        for (int i = 0; i < list.Count; i++)
        {
            _stateParticles.Remove(list[i]);
            Recycle(list[i]);
        }
    }

    public void RemoveAllStateParticle()
    {
        for (int i = 0; i < _stateParticles.Count; i++)
        {
            Recycle(_stateParticles[i]);
        }
        // Recycle already took each one out of the main list; this empties the state list.
        _stateParticles.Clear();
    }

    /// <summary>
    /// 状态特效显示开关（系统设置）
    /// </summary>
    public void StateParticleControl(bool show)
    {
        _stateParticleShow = show;
        _stateParticles.RemoveAll(go => go == null);
        for (int i = 0; i < _stateParticles.Count; i++)
        {
            _stateParticles[i].SetActive(show);
        }
    }
}
