/*
 * Spawns an elf or BaoBao follower model beside its master. SpawnElf records the type, master and
 * a GUID, places the object near the master and starts _Spawn. _Spawn waits for the master to
 * finish initialising, then takes the model from the cache or loads it. It discards the model if
 * this object was removed or the master's pet manager now expects a different model id. Otherwise
 * it parents and initialises the model, gives it a shadow, and may hide it. OnLeave returns the
 * model to the cache and removes this object.
 */
using UnityEngine;
using System.Collections;
using Cross;
using System.Collections.Generic;
using AssetBundles;

public class ElfController : FollowCharController
{
    /// <summary>
    /// Set in OnDestroy; _Spawn checks it after each wait so it does not finish on a destroyed
    /// object.
    /// </summary>
    public bool isDestroy;
    public enum ElfType
    {
        Elf,
        BaoBao,
    }
    private int modelId;

    private GameObject mountModelObj;

    ElfType type = ElfType.Elf;

    public ElfController()
    {
    }

    void OnDestroy()
    {
        isDestroy = true;

        StopAllCoroutines();
        mountModelObj = null;
    }
    void DestroyAction()
    {
        Destroy(this);
    }


    public uint SpawnElf(ObjectType obtype, BaseController master, int modelID, ElfType type)
    {
        this.type = type;
        this.ObType = obtype;
        GUID = GetGUID();
        modelId = modelID;
        components.master = master;
        
        Vector3 ownerPos = master.CacheTrans.position;
        // Each axis offset lies within -2 to 2. The two values come from two separate random
        // points, so the spawn spot falls in a square around the master rather than a disc.
        base.transform.position = new Vector3(ownerPos.x + UnityEngine.Random.insideUnitCircle.x * 2, ownerPos.y, ownerPos.z + UnityEngine.Random.insideUnitCircle.y * 2);

        GameManager.assetBundleNew.StartCoroutine(_Spawn(modelID));
        // The GUID is returned at once, before the model exists.
        return GUID;
    }
   
    IEnumerator _Spawn(int thismodelid)
    {
        // Waiting one frame lets components be set up before it is checked.
        yield return null;
        if (components == null)
        {
            Destroy(gameObject);
            yield break;
        }
        // This waits frame by frame until a master exists and reports its components initialised.
        while(components.master == null || components.master.IsCompInitialed_get == false)
        {
            yield return null;
        }

        if (isDestroy || IsRemoved)
        {
            Destroy(gameObject);

            yield break;
        }
        
        mountModelObj = GameManager.objectCacheMgr.SpawnByModelID(CacheType.ResName_Model, modelId);
		if (mountModelObj == null) {
			AssetBundleManagerNew aBManager = GameManager.assetBundleNew;
			ABLoadInfo itemInfo = aBManager.CreateModelAB (modelId);
			if (itemInfo == null) {
				yield break;
			}
			while (!itemInfo.IsDone) {
				yield return null;
			}
			mountModelObj = itemInfo.objInst as GameObject;
		}

        // The load can span many frames, so removal is checked again here.
        if (IsRemoved || isDestroy)//防止创建过程中对象已经离开视野
        {
            Destroy(gameObject);
            Destroy(mountModelObj);
        }
        else if (mountModelObj == null)
        {
            Destroy(gameObject);
            Debug.Log("generate monster model " + modelId + " error");
        }
        else
        {
			if(components!=null && components.master != null && components.master.components != null && components.master.components.petMgr!=null)
			{
				 bool flag = false;
				 // A differing current model id means the master switched pets during the load, so
				 // this spawn is stale and is discarded.
				 if (type == ElfType.Elf && components.master.components.petMgr.currentElfModelId != thismodelid)
					{
						flag = true;
					}
					else if (type == ElfType.BaoBao && components.master.components.petMgr.currentBaobaoModelId != thismodelid)
					{
						flag = true;
					}
					if(flag == true)
					{
						Destroy(gameObject);
						Destroy(mountModelObj);
                        yield break;
                    }
			
			}
			isModelSpawnedOver = true;
			mountModelObj.name = "elf";
			mountModelObj.transform.parent = this.transform;
			mountModelObj.transform.localPosition = Vector3.zero;
			mountModelObj.transform.localEulerAngles = Vector3.zero;
			
			MainObject = gameObject;
			CoreModel = mountModelObj;
			CacheTrans = MainObject.transform;
			
			// The object is untagged and put on the "npc" layer.
			MainObject.tag = "Untagged";
			MainObject.layer = LayerMask.NameToLayer("npc");
			
			if (!CoreModel.activeSelf)
				CoreModel.SetActive(true);
			ModelReadyInit(false);
			components.attr = new Nordarix.AttributeInfo(this);
			components.attr.mBaseAttrib = new BaseAttrInfo();
			// A fresh base attribute set with a fixed speed of 500.
			components.attr.mBaseAttrib._speed = 500f;
			IsInitial = true;

			//初始化影子---begin
			SkillManager.CreateShadow (CoreModel, 1f, (GameObject go) => { shadow = go.transform; });
    
         	//初始化影子---end

            if (components.master.IsShield() || (MapManager.Instance != null && MapManager.Instance.IsCurMapHidePets()))
            {
                ShowHide(false);
            }
		}
       
	}


    //------acting------//
    public void ShowHide(bool isShow)
    {
        // Before initialisation or without MainObject, this call does nothing.
        if (!IsCompInitialed_get || MainObject == null)
            return;
        if (MainObject.activeSelf != isShow)
        {
            MainObject.SetActive(isShow);
        }
    }

    //---other spawned  model destory
    public void OnLeave()
    {
        if (AnimState != null)
            Destroy(AnimState);
        if (animevents != null)
            Destroy(animevents);

        if (components.locomotor != null)
            Destroy(components.locomotor);

		// If the cache manager does not take the model back, it is pooled under modelId before
		// RemoveFromScene runs.
		if (!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Model, CoreModel))
        {
            GameManager.objectCacheMgr.CacheExsistGOToCachePool(ResType.Resource_Model, modelId, string.Empty, CoreModel);
        }

        RemoveFromScene(false);
    }
}
