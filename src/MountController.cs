/*
 * Attaches a mount model to a rider controller. SpawnMount copies the master's position and
 * returns a GUID at once, while _SpawnMount waits for the master's components, then loads the
 * model from the object cache or an asset bundle. After loading it discards the result if this
 * mount or its master was removed, or if the master has since switched to a different mount id.
 * Otherwise it parents the model, sets layer and tag, initialises it, swaps shaders by whose mount
 * it is, and re-applies the master's shield state. OnLeave returns the model to the cache pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using System;
using Mogo.Util;
using Cross;


public class MountController : BaseController {

    public bool isDestroy = false;

    int modelId;
    GameObject mountModelObj = null;

    /// <summary>
    /// The loader coroutine runs on GameManager.assetBundleNew, so StopAllCoroutines here does not
    /// stop it; isDestroy is the flag it checks to notice destruction.
    /// </summary>
    void OnDestroy()
    {
        isDestroy = true;
        StopAllCoroutines();
        this.mountModelObj = null;
    }

    void DestroyAction()
    {
        // Destroys only this component, not the GameObject or model.
        UnityEngine.Object.Destroy(this);
        
    }

    public uint SpawnMount(BaseController master, int modelID)
    {
        ObType = ObjectType.Mount;
        GUID = GetGUID();
        this.modelId = modelID;
        transform.position = master.CacheTrans.position;
        components.master = master;
        GameManager.assetBundleNew.StartCoroutine(_SpawnMount(modelID));
        return this.GUID;
    }

    IEnumerator _SpawnMount(int thismodelid)
    {
        yield return null;
        // Waits until a master is attached and reports its components initialised, which may take
        // several frames.
        while (this.components == null || this.components.master == null || this.components.master.IsCompInitialed_get == false)
        {
            yield return null;
        }
        if (this.isDestroy == true || IsRemoved == true)
        {
            Destroy(this.gameObject);
            yield break;
        }
        this.mountModelObj = GameManager.objectCacheMgr.SpawnByModelID(CacheType.ResName_Model, thismodelid, true);

        if (this.mountModelObj == null)
        {
            // 从AB包中加载
            AssetBundleManagerNew assetBundles = GameManager.assetBundleNew;
            ABLoadInfo info = assetBundles.CreateModelAB(thismodelid);
            if (info == null)
                yield break;
            while (info.IsDone == false)
                yield return null;
            this.mountModelObj = info.objInst as GameObject;
        }
        if (this.mountModelObj == null)
        {
            Destroy(this.gameObject);
            yield break;
        }
         // Loading takes time, so this rechecks that neither the mount nor its master has been
         // removed or invalidated, and destroys the new model if either has.
         if (isDestroy == true || IsRemoved == true || this.components.master == null || this.components.master.IsValid() == false || this.components.master.isRemoved == true)
         {
             Destroy(this.gameObject);
             Destroy(this.mountModelObj);
             yield break;
         }

        // A slow load can finish after the rider changed mounts; if the master's current mount id
        // no longer matches, this model is stale and discarded.
        if (this.components != null && components.master != null && components.master.components != null 
            && this.components.master.components.mount != null && this.components.master.components.mount.currentmountid != this.modelId)
        {
            Destroy(this.gameObject);
            Destroy(this.mountModelObj);
            yield break;
        }

        this.isModelSpawnedOver = true;

        this.mountModelObj.name = "mount";
        this.mountModelObj.transform.parent = transform;
        this.mountModelObj.transform.localPosition = Vector3.zero;
        this.mountModelObj.transform.localEulerAngles = Vector3.zero;


        MainObject = this.gameObject;
        CoreModel = mountModelObj;

        CacheTrans = MainObject.transform;
        MainObject.tag = "Untagged";
        // The mount object is untagged and put on the "npc" layer.
        MainObject.layer = LayerMask.NameToLayer("npc");

        IsInitial = true;


        if (CoreModel.activeSelf == false)
        {
            CoreModel.SetActive(true);
        }

        ModelReadyInit(false);

        ChangeMountShader();

        // Re-enters the shield state on the master so the shield display also covers the newly
        // attached mount.
        if (this.components.master.IsShield() == true)
            this.components.master.OnShiedStateEnter();
    }
	
	public void OnLeave()
	{
		if (AnimState != null) Destroy(AnimState);
		if (animevents != null) Destroy(animevents);
		if (components != null && components.locomotor != null) Destroy(components.locomotor);
		
		// If the cache manager cannot despawn the model, it goes into cache pool 10 under its
		// modelId.
		if (GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Model, CoreModel) == false)
		{
			GameManager.objectCacheMgr.CacheExsistGOToCachePool(10, modelId, string.Empty, CoreModel);
		}
        RemoveFromScene(false);
	}

    /// <summary>
    /// Needs both a master and cacheModelInfo; it returns without changes if either is missing.
    /// </summary>
    private void ChangeMountShader()
    {

        BaseController master = null;
        if (components != null && components.master != null)
        {
            master = components.master;
        }
        else
        {
            return;
        }

        if (master == null || cacheModelInfo == null)
        {
            return;
        }
        // For the player's own mount, each material whose shader name lacks "mount" gets the
        // main-role mount shader.
        if (master.ObType == ObjectType.MajorCharacter) //自己
        {
            SkinnedMeshRenderer[] skinnedMeshRenders = cacheModelInfo.skinnedMeshRenders;
            foreach (SkinnedMeshRenderer item in skinnedMeshRenders)
            {
                if (item != null)
                {
                    Material[] mm = item.materials;
                    for (int i = mm.Length - 1; i >= 0; i--)
                    {
                        string str = mm[i].shader.name;
                        if (str.IndexOf("mount") < 0)
                        {
                            item.materials[i].shader = PlayerManager.Instance.mainRoleMountShader;
                        }
                    }
                }
            }
        }
        else if (master.ObType == ObjectType.RemoteCharacter) //他人
        {
            SkinnedMeshRenderer[] skinnedMeshRenders = cacheModelInfo.skinnedMeshRenders;
            foreach (SkinnedMeshRenderer item in skinnedMeshRenders)
            {
                if (item != null)
                {
                    Material[] mm = item.materials;
                    for (int i = mm.Length - 1; i >= 0; i--)
                    {
                        string str = mm[i].shader.name;
                        if (str.IndexOf("mount") > 0)
                        {
                            mm[i].shader = PlayerManager.Instance.remotePlayerMountShader;
                        }
                    }
                }
            }
        }
    }
}
