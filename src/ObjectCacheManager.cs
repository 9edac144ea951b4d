/*
 * Pools instantiated GameObjects by cache type and key: models are keyed by their model id as a
 * string, particles by name. Objects enter a pool through CacheExsistGOToCachePool or through
 * LoadToPool coroutines started by the Cache methods. Spawn dequeues an object, detaches it and
 * records its key in _spawned, so that DeSpawnGameobject can return it to the same pool. Idle
 * objects sit inactive under _poolRoot, and a pool never queues more than maxNum idle objects; any
 * extra object is destroyed. ClearCaches empties pools and can spare the ones flagged isPersist.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;

/// <summary>
/// 对象缓存池：模型按模型id、特效按名字缓存已实例化的对象，取用时激活，回收时隐藏放回池中
/// 常驻缓存在切换地图时保留，其余随地图清理
/// </summary>
public class ObjectCacheManager : MonoBehaviour
{
    /// <summary>
    /// maxNum caps the idle queue and only ever grows, because every caller takes Mathf.Max with
    /// the old value. isPersist is combined with OR, so once set it stays set.
    /// </summary>
    private class CachePool
    {
        public int maxNum;
        public bool isPersist;
        public Queue<GameObject> idle = new Queue<GameObject>();
    }

    // 每种缓存类型：键（模型id或特效名） -> 池
    private Dictionary<CacheType, Dictionary<string, CachePool>> _pools = new Dictionary<CacheType, Dictionary<string, CachePool>>();

    // 从池中取出、还在使用中的对象及其所属的池
    private Dictionary<GameObject, string> _spawned = new Dictionary<GameObject, string>();

    private Transform _poolRoot;

    /// <summary>
    /// 正在加载进缓存的对象个数
    /// </summary>
    public int cachingObjNum = 0;

    public void Init()
    {
        // Clears every pool, including persistent ones, before creating the root, so Init also
        // works as a full reset; the root object is created once and then reused.
        ClearAllCaches();
        if (_poolRoot == null)
        {
            GameObject root = new GameObject("CachePool");
            root.transform.parent = transform;
            _poolRoot = root.transform;
        }
        cachingObjNum = 0;
    }

    private static string KeyOf(int modelId, string name)
    {
        // A non-empty name takes precedence; otherwise the model id is used as text. For example,
        // model 1203 with a null name gives the key "1203".
        return string.IsNullOrEmpty(name) ? modelId.ToString() : name;
    }

    private CachePool GetPool(CacheType type, string key, bool create)
    {
        Dictionary<string, CachePool> pools;
        if (!_pools.TryGetValue(type, out pools))
        {
            if (!create)
            {
                return null;
            }
            pools = new Dictionary<string, CachePool>();
            _pools[type] = pools;
        }
        CachePool pool;
        // With create false, a missing key returns null instead of making an empty pool, so
        // lookups never add entries.
        if (!pools.TryGetValue(key, out pool) && create)
        {
            pool = new CachePool();
            pools[key] = pool;
        }
        return pool;
    }

    private GameObject Spawn(CacheType type, string key, bool active)
    {
        CachePool pool = GetPool(type, key, false);
        if (pool == null)
        {
            return null;
        }
        // Null entries (objects destroyed while idle) are discarded until a live one is found. An
        // empty or missing pool returns null.
        while (pool.idle.Count > 0)
        {
            GameObject go = pool.idle.Dequeue();
            if (go == null)
            {
                continue;
            }
            // Detaches the object from _poolRoot and records its key so DeSpawnGameobject can find
            // the pool again.
            go.transform.parent = null;
            go.SetActive(active);
            _spawned[go] = key;
            return go;
        }
        return null;
    }

    /// <summary>
    /// 按模型id取出缓存的模型，没有缓存时返回 null
    /// </summary>
    public GameObject SpawnByModelID(CacheType type, int modelId, bool active = false)
    {
        return Spawn(type, KeyOf(modelId, null), active);
    }

    /// <summary>
    /// 按名字取出缓存的对象（特效），没有缓存时返回 null
    /// </summary>
    public GameObject SpawnByName(CacheType type, string name, bool active)
    {
        return Spawn(type, name, active);
    }

    /// <summary>
    /// 回收从池中取出的对象；对象不属于缓存池时返回 false（destroyIfNotCached 为真时直接销毁）
    /// </summary>
    public bool DeSpawnGameobject(CacheType type, GameObject go, bool destroyIfNotCached = false)
    {
        // A null object counts as handled and returns true.
        if (go == null)
        {
            return true;
        }
        string key;
        CachePool pool = null;
        // The pool is found from the type passed in plus the key recorded at spawn. An object that
        // was never spawned, or whose pool a clear has removed, gets no pool.
        if (_spawned.TryGetValue(go, out key))
        {
            pool = GetPool(type, key, false);
        }
        if (pool == null)
        {
            if (destroyIfNotCached)
            {
                GameObject.Destroy(go);
                return true;
            }
            return false;
        }
        _spawned.Remove(go);
        PutToPool(pool, go);
        return true;
    }

    private void PutToPool(CachePool pool, GameObject go)
    {
        // A full pool destroys the object instead of queuing it; with maxNum 5 and five idle
        // objects, the next one returned is destroyed.
        if (pool.idle.Count >= pool.maxNum)
        {
            GameObject.Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.parent = _poolRoot;
        pool.idle.Enqueue(go);
    }

    /// <summary>
    /// 把一个已有的对象放入缓存池（模型按模型id，特效按名字），池满时销毁
    /// </summary>
    public void CacheExsistGOToCachePool(int maxNum, int modelId, string name, GameObject go, bool isParticle = false, bool isPersist = false)
    {
        if (go == null)
        {
            return;
        }
        CacheType type = isParticle ? CacheType.ResName_Particle : CacheType.ResName_Model;
        CachePool pool = GetPool(type, KeyOf(modelId, name), true);
        // maxNum is raised before PutToPool, so there is room for this object when the caller's
        // cap is larger than the pool's.
        pool.maxNum = Mathf.Max(pool.maxNum, maxNum);
        pool.isPersist |= isPersist;
        // The object is dropped from the spawned record because it now idles in the pool.
        _spawned.Remove(go);
        PutToPool(pool, go);
    }

    public void CacheExsistGOToCachePool(ResType resType, int modelId, string name, GameObject go)
    {
        // Drop resources get a cap of 10 and all other resource types 5; neither kind is marked
        // persistent.
        CacheExsistGOToCachePool(resType == ResType.Resource_Drop ? 10 : 5, modelId, name, go);
    }

    /// <summary>
    /// 预先加载 num 个怪物模型放入缓存；onlyOne 为真时池中已有对象就不再加载
    /// </summary>
    public void CacheMonster(int modelId, int num, bool isPersist, bool onlyOne)
    {
        CachePool pool = GetPool(CacheType.ResName_Model, KeyOf(modelId, null), true);
        pool.maxNum = Mathf.Max(pool.maxNum, num);
        pool.isPersist |= isPersist;
        // need is the number of loads to start. With onlyOne, one load starts only when the pool
        // is empty; otherwise the idle count is topped up to num. For example, num 4 with 1 idle
        // object starts 3 loads. Loads already in flight are not counted, so repeated calls can
        // start more loads, and PutToPool destroys any object that finds the pool full.
        int need = onlyOne ? (pool.idle.Count > 0 ? 0 : 1) : num - pool.idle.Count;
        for (int i = 0; i < need; i++)
        {
            StartCoroutine(LoadToPool(CacheType.ResName_Model, modelId, null, pool));
        }
    }

    public void CacheMonsterSkillRes(int skillId, int num, bool isPersist, bool onlyOne)
    {
        if (SystemManager.database == null)
        {
            return;
        }
        CacheSkillRes(SystemManager.database.GetMonsterSkillEff(skillId), num, isPersist, onlyOne);
    }

    public void CachePlayerSkillRes(int skillId, int num, bool isPersist, bool onlyOne)
    {
        if (SystemManager.database == null)
        {
            return;
        }
        CacheSkillRes(SystemManager.database.GetPlayerRealSkillEffBySkillid(skillId), num, isPersist, onlyOne);
    }

    /// <summary>
    /// 学会的技能：缓存它的特效
    /// </summary>
    public void CacheSkillEffBySkid(int skid)
    {
        CachePlayerSkillRes(skid, 1, true, true);
    }

    // 技能特效按技能资源id命名
    private void CacheSkillRes(Skill skill, int num, bool isPersist, bool onlyOne)
    {
        if (skill == null)
        {
            return;
        }
        // The particle key is the skill's id as text, and LoadToPool passes this same name to
        // CreatParticleAB.
        string name = skill.id.ToString();
        CachePool pool = GetPool(CacheType.ResName_Particle, name, true);
        pool.maxNum = Mathf.Max(pool.maxNum, num);
        pool.isPersist |= isPersist;
        int need = onlyOne ? (pool.idle.Count > 0 ? 0 : 1) : num - pool.idle.Count;
        for (int i = 0; i < need; i++)
        {
            StartCoroutine(LoadToPool(CacheType.ResName_Particle, 0, name, pool));
        }
    }

    /// <summary>
    /// 常驻的预制体：影子
    /// </summary>
    public void CachePesistPrefabs()
    {
        CachePool pool = GetPool(CacheType.ResName_Particle, "shadow", true);
        pool.maxNum = Mathf.Max(pool.maxNum, 20);
        // The shadow pool is always persistent, so map-change clears keep it, and at most one
        // shadow is loaded up front.
        pool.isPersist = true;
        if (pool.idle.Count == 0)
        {
            StartCoroutine(LoadToPool(CacheType.ResName_Particle, 0, "shadow", pool));
        }
    }

    private IEnumerator LoadToPool(CacheType type, int modelId, string name, CachePool pool)
    {
        AssetBundleManagerNew abMgr = GameManager.assetBundleNew;
        if (abMgr == null)
        {
            // Falls back to an AssetBundleManagerNew on this object. If there is neither, nothing
            // is loaded and cachingObjNum stays unchanged.
            abMgr = GetComponent<AssetBundleManagerNew>();
        }
        if (abMgr == null)
        {
            yield break;
        }
        // cachingObjNum stays raised for the whole load. A null info or a null instance still
        // reaches the decrement.
        cachingObjNum++;
        ABLoadInfo info = type == CacheType.ResName_Model ? abMgr.CreateModelAB(modelId) : abMgr.CreatParticleAB(name, false, true, false);
        if (info != null)
        {
            while (!info.IsDone)
            {
                // Polls once per frame until the bundle load reports done.
                yield return null;
            }
            GameObject go = info.objInst as GameObject;
            if (go != null)
            {
                // The loaded object goes through PutToPool, so it is hidden and parented under the
                // root, or destroyed if the pool is already full.
                PutToPool(pool, go);
            }
        }
        cachingObjNum--;
    }

    private void ClearCaches(bool keepPersist)
    {
        foreach (var pools in _pools.Values)
        {
            // Keys are collected and removed after the loop, because a Dictionary cannot be
            // changed while it is being enumerated.
            List<string> removed = new List<string>();
            foreach (var pair in pools)
            {
                if (keepPersist && pair.Value.isPersist)
                {
                    continue;
                }
                foreach (GameObject go in pair.Value.idle)
                {
                    if (go != null)
                    {
                        GameObject.Destroy(go);
                    }
                }
                pair.Value.idle.Clear();
                removed.Add(pair.Key);
            }
            for (int i = 0; i < removed.Count; i++)
            {
                pools.Remove(removed[i]);
            }
        }
        // A map-change clear keeps _spawned, so objects still in use can return to persistent
        // pools that survived. A full clear forgets them, and later DeSpawnGameobject calls for
        // them return false unless destroyIfNotCached is set.
        if (!keepPersist)
        {
            _spawned.Clear();
        }
    }

    /// <summary>
    /// 切换地图：清掉随地图的缓存，常驻缓存保留
    /// </summary>
    public void ClearMapReliedCaches()
    {
        ClearCaches(true);
    }

    public void ClearAllCaches()
    {
        ClearCaches(false);
    }
}
