/*
 * Builds an NPC in the scene. Spawn stores the info, derives IID and modelId from the NPC number
 * and starts _Spawn on the asset bundle manager's coroutine runner. _Spawn takes the model from
 * the object cache or waits for its bundle to load, then parents the model under this object. It
 * places the object on the ground at info.pos and turns it, builds attributes from the NPC
 * template, registers the NPC with the player manager unless it is fake, adds a head label and
 * finally calls doneAction.
 */
using System;
using System.Collections;
using AssetBundles;
using UnityEngine;

//场景中的npc
public class NPCController : BaseController
{
    //npc的iid在npc编号上加上这个偏移
    public const uint IID_OFFSET = 100000000;

    public bool IsFakeNpc;
    public NPCInfo info;

    void Awake()
    {
        ObType = ObjectType.Npc;
    }

    public void Spawn(NPCInfo npcInfo, Action<NPCController> doneAction, bool isfake)
    {
        info = npcInfo;
        IsFakeNpc = isfake;
        // Example: NPC number 25 gets IID 100000025.
        IID = npcInfo.nid + IID_OFFSET;
        modelId = (int)npcInfo.nid;
        GameManager.assetBundleNew.StartCoroutine(_Spawn(doneAction));
    }

    private IEnumerator _Spawn(Action<NPCController> doneAction)
    {
        GameObject model = GameManager.objectCacheMgr.SpawnByModelID(CacheType.ResName_Model, modelId, true);
        if (model == null)
        {
            ABLoadInfo abInfo = GameManager.assetBundleNew.CreateModelAB(modelId);
            // If no bundle can be created, the coroutine ends without calling doneAction and
            // without destroying this object.
            if (abInfo == null)
                yield break;
            while (!abInfo.IsDone)
                yield return null;
            model = abInfo.objInst as GameObject;
        }
        // The NPC may have been removed while loading. In that case the model and this object are
        // destroyed and doneAction is never called.
        if (model == null || IsRemoved)
        {
            if (model != null)
                Destroy(model);
            Destroy(gameObject);
            yield break;
        }

        isModelSpawnedOver = true;
        MainObject = gameObject;
        CoreModel = model;
        CacheTrans = MainObject.transform;
        CoreModel.transform.parent = transform;
        CoreModel.transform.localPosition = Vector3.zero;
        CoreModel.transform.localEulerAngles = Vector3.zero;
        if (!CoreModel.activeSelf)
            CoreModel.SetActive(true);

        MainObject.layer = LayerMask.NameToLayer("npc");
        MainObject.transform.position = TerrainWorldManager.RaycastPos(info.pos);
        // nr counts 45-degree steps, so nr 2 faces 90 degrees.
        MainObject.transform.localEulerAngles = new Vector3(0f, info.nr * 45f, 0f);

        IsInitial = true;
        components.attr = new Nordarix.AttributeInfo(this);
        NpcData npcData = SystemManager.database.GetNpcDataByType((int)info.nid);
        components.attr.SetNpcTemplate(npcData);
        ModelReadyInit(false);

        if (!IsFakeNpc && PlayerManager.Instance != null)
        {
            PlayerManager.Instance.Recipients[IID] = this;
        }
        if (GUIManager.headsDisplay && npcData != null)
        {
            mHeadInfoIndex = GUIManager.headsDisplay.AddHeadInfo(CoreModel, (int)ObType, npcData.name);
        }
        IsLeaveHide = false;

        if (doneAction != null)
        {
            doneAction(this);
        }
    }
}
