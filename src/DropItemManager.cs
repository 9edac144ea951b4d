/*
 * Spawns and tracks drop objects in the scene, keyed by each drop's dpid. Spawn starts a coroutine
 * that picks a model name. AddDropObj then turns that name into a model id, reuses a cached object
 * or waits for an asset bundle load, places the object, and attaches a DropItemController. While a
 * load runs, its dpid sits in _pendingDrops. RemoveDropobj clears the dpid from both collections,
 * so a load that finishes after removal throws its object away instead of registering it.
 */
using AssetBundles;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropItemManager : MonoBehaviour
{

    private static DropItemManager _instance;
    public static DropItemManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject dropItemParent;

    [HideInInspector]
    public Dictionary<uint, DropItemController> _dropItems = new Dictionary<uint, DropItemController>();

    /// <summary>
    /// Dpids whose load is in progress; a finished load checks this set to learn whether it was
    /// cancelled in the meantime.
    /// </summary>
    private HashSet<uint> _pendingDrops = new HashSet<uint>();

    void Awake()
    {
        _instance = GetComponent<DropItemManager>();

    }
    void OnDestroy()
    {
        _instance = null;

    }
    public void Spawn(dropItem item)
    {


        StartCoroutine(StartSpawn(item));


    }
    public IEnumerator StartSpawn(dropItem item)
    {


        // Only drops that are already registered are skipped; a dpid that is still loading is not
        // checked here.
        if (!_dropItems.ContainsKey(item.dpid))
        {
            string modelres = string.Empty;
            // Gold drops get the coin model; item, equipment and any other drop all use the
            // package model.
            if(item.gold!=null)
            {
                modelres = "rj_diaoluo_qian";
            }
            else if(item.itm!=null|| item.eqp!=null)
            {
                modelres = "rj_diaoluo_baoguo";
            }
            else
            {
                modelres = "rj_diaoluo_baoguo";
            }
            yield return StartCoroutine(AddDropObj(item, AssetBundleManagerNew.DirCharacter, modelres, new Vector3(item.x, 20, item.y), dropItemParent));
        }
    }
    public IEnumerator AddDropObj(dropItem item, string path, string objname, Vector3 pos, GameObject parent)
    {
        // The general config maps the model name to a numeric model id, which is also stored on
        // the controller.
        int modelid = LoadConfigManager.clientGeneralConfig.GetCommonConf(objname)._int;
        _pendingDrops.Add(item.dpid);

        GameObject dropobj = GameManager.objectCacheMgr.SpawnByModelID(CacheType.ResName_Model, modelid, true);

        if (dropobj == null)//查找公共缓存中游戏对象
        {
            //创建实例
            //回调函数返回：所需的AB以及实例gameobject
            ABLoadInfo info = GameManager.assetBundleNew.CreatAB(path + objname + AssetBundleManagerNew.PrefabSuffix,
             objname, false, true, AssetType.Normal, false, false, true);
            //加载完毕
            while (!info.IsDone)
            {
                // Polls once per frame until the bundle load completes.
                yield return null;
            }
            if (info.objInst == null)
            {
                Debug.LogError(" dropitem not exist ");
                _pendingDrops.Remove(item.dpid);
                yield break;
            }
            dropobj = info.objInst as GameObject;
        }
        if (dropobj != null)
        {
            NGUITools.SetLayer(dropobj, 19);
            dropobj.transform.position = TerrainWorldManager.RaycastPos(new Vector3(pos.x, 20, pos.z));
            dropobj.transform.parent = parent.transform;
           if (!dropobj.activeSelf) { dropobj.SetActive(true); }
            dropobj.name = "dp_" + item.dpid;
            DropItemController dropItemController = dropobj.AddComponent<DropItemController>();
            dropItemController.dpitem = item;
            dropItemController.modelId = modelid;
            dropItemController.UpdateData();
            // If RemoveDropobj ran during the load, the dpid is no longer pending, so the new
            // object is removed again and never added to _dropItems.
            if (!_pendingDrops.Remove(item.dpid))
            {
                dropItemController.RemoveDropItemFromScene();
                yield break;
            }
            _dropItems.Add(item.dpid, dropItemController);
        }
    }
    public void RemoveDropobj(uint dpid)
    {
        if (_dropItems.ContainsKey(dpid))
        {
            _dropItems[dpid].RemoveDropItemFromScene();
        }
        // Removing an absent key is harmless here, and clearing the pending entry cancels a load
        // still in flight.
        _dropItems.Remove(dpid);
        _pendingDrops.Remove(dpid);
    }
    public void Dispos()
    {
        foreach(KeyValuePair<uint,DropItemController> drop in _dropItems)
        {
            drop.Value.RemoveDropItemFromScene();
        }
        // Only registered drops are cleared; _pendingDrops is left as it is.
        _dropItems.Clear();
    }
}
