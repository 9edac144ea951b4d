/*
 * Shows a boss grave model with a head label that counts down to the boss's respawn. Spawn runs
 * _Spawn, which takes the model from the object cache or loads its asset bundle, parents it under
 * this object and registers the head label. UpdateBossGraveData runs its work at most once per
 * second. It hides the model when the player is more than 10 units away and refreshes the label
 * through GetUpdateContent. When the countdown reaches zero, GetUpdateContent either sets a fixed
 * text or calls RemoveGraveFromScene.
 */
using UnityEngine;
using System.Collections;
using Cross;
using AssetBundles;

public class BossGraveController : BaseController
{
    /// <summary>
    /// Respawn time, compared against cur_server_tm divided by 1000, so both are in whole seconds.
    /// </summary>
    long respawntm = 0;

    int mid;

    /// <summary>
    /// UpdateBossGraveData returns early while Time.time is below this value, so its first refresh
    /// cannot come before one second of game time.
    /// </summary>
    float updatetimer = 1f;

    int lefttm;

    string bossrelivetm = string.Empty;


    public BossGraveController()
    {
        
    }

    public void Spawn(Variant bossinfo)
    {
        ObType = ObjectType.ModelObj;

        // The coroutine runs on the asset bundle manager, so its lifetime follows that object
        // rather than this one.
        GameManager.assetBundleNew.StartCoroutine(_Spawn(bossinfo));

    }

    public IEnumerator _Spawn(Variant bossinfo)
    {
        
        mid = bossinfo["mid"]._int;
        modelId = BossGraveManager.Instance.gravemodelID;
        respawntm = bossinfo["respawntm"]._uint;
        
        BaseModelTemplate btmp = SystemManager.database.GetModle(modelId);

        if (btmp != null)
        {
			MainObject = gameObject;
            // It tries the cache first and falls back to a bundle load that is polled once per
            // frame. If either step fails, the coroutine ends with isModelSpawnedOver still false
            // and no head label.
            CoreModel = GameManager.objectCacheMgr.SpawnByModelID(CacheType.ResName_Model, modelId);
			if (CoreModel == null) {
				AssetBundleManagerNew aBManager = GameManager.assetBundleNew;
				ABLoadInfo itemInfo = aBManager.CreateModelAB (modelId);
				if (itemInfo == null)
					yield break;
                while (!itemInfo.IsDone)
                {
                    yield return null;
                }
				GameObject modelObj = itemInfo.objInst as GameObject;
				if(modelObj==null)
					yield break;
				CoreModel = modelObj;
			}
            if (CoreModel == null)
                yield break;
            // RemoveGraveFromScene destroys this gameObject only when this flag is set.
            isModelSpawnedOver = true;
            CacheTrans = MainObject.transform;
            CoreModel.transform.parent = this.transform;
            CoreModel.transform.localPosition = Vector3.zero;
            CoreModel.transform.localEulerAngles = Vector3.zero;

            if (!CoreModel.activeSelf)
                CoreModel.SetActive(true);

            InitialCoreModel();

            mHeadInfoIndex = GUIManager.headsDisplay.AddHeadInfo_bossgrave(CoreModel, bossinfo["name"], null);
        }

        yield break;
    }

    public void RemoveGraveFromScene()
    {
        IsRemoved = true;

        Destroy(AnimState);
        Destroy(animevents);
        if (cacheModelInfo != null)
        {
            cacheModelInfo.ClearAllSkin();
            cacheModelInfo.ClearBindingEffects();
            cacheModelInfo.ClearAllWeapon();
        }
        // If the cache manager does not take the model back, it is pooled under modelId.
        if (!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Model, CoreModel))
        {
            GameManager.objectCacheMgr.CacheExsistGOToCachePool(ResType.Resource_Model, modelId, string.Empty, CoreModel);
        }

        GUIManager.headsDisplay.RemoveHeadInfo_bossgrave(mHeadInfoIndex);
        // A value of -1 means there is no label, so UpdateBossGraveData stops before refreshing
        // content.
        mHeadInfoIndex = -1;
        if (isModelSpawnedOver)
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
            isModelSpawnedOver = false;
        }
    }

    public void UpdateBossInfo(Variant newinfo)
    {
        respawntm = newinfo["respawntm"]._uint;
    }

    public void UpdateBossGraveData()
    {
        if(Time.time < updatetimer)
        {
            return;
        }
        updatetimer = Time.time + 1f;

        if(CoreModel != null && PlayController.Instance != null && PlayController.Instance.CoreModel != null)
        {
            float dis = Vector3.Distance( CoreModel.transform.position,PlayController.Instance.CacheTrans.position);
            // The distance is to the player's CacheTrans. At 12 units the model is hidden; at 8 it
            // is shown again.
            if(dis > 10f)
            {
                if(CoreModel.activeSelf)
                {
                    CoreModel.SetActive(false);
                }
            }
            else
            {
                if(!CoreModel.activeSelf)
                {
                    CoreModel.SetActive(true);
                }
            }

        }
        
        // The label is not refreshed while the model is hidden for distance.
        if (mHeadInfoIndex < 0)
            return;
        if(CoreModel != null)
        {
            if (!CoreModel.activeSelf)
            {
                return;
            }
        }


        GetUpdateContent();

        GUIManager.headsDisplay.UpdateHeadinfoContent_bossgrave(mHeadInfoIndex, bossrelivetm);

    }

    void GetUpdateContent()
    {
        // The difference is cast to int. For example, respawntm 1000 and cur_server_tm 990500 ms
        // give 990 s, so lefttm is 10.
        lefttm =(int)(respawntm - NetSocket.Connection.cur_server_tm / 1000);
        if(lefttm>0)
        {
            bossrelivetm = UIUtility.get_time((uint)lefttm);
        }

        if (lefttm <= 0)
        {
            // line is zero-based, so this branch runs on any line other than the first while not
            // in a level. There the grave stays and shows the fixed text; otherwise it is removed.
            if(PlayerManager.characterInfo.line+1 != 1 && !GameDataManager.levelData.in_level)
            {
                
                this.bossrelivetm = "Boss已在一线";
            }
           
            else
            {
                RemoveGraveFromScene();
            }
            

        }
    }
}
