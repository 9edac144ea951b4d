/*
 * Builds a character model asynchronously and swaps its equipment: a body mesh is rebound onto the
 * base model's skeleton, and part models are parented to named bind points. Every create or change
 * call starts a coroutine on the asset bundle manager. The coroutine waits for the load, then
 * checks the destroy flag or the equipsModelCache entry for its slot, so a result that a newer
 * request or a removal has replaced is thrown away. The bones, bone names and skin of the base
 * model are gathered once after creation and reused by every body change. Shaders and layers are
 * then set by whether the character is the major or a remote one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AssetBundles;

/// <summary>
/// equipments change in here
/// </summary>
public class CharacterGene   {

    /// <summary>
    /// Created at the end of _Create. While it is null, parts cannot be shown, changed or found,
    /// because GetPartObject returns null.
    /// </summary>
    public PartBindTransform partBindTransform;

    public GameObject characterRoot;
    /// <summary>
    /// Only assigned in _Create when it is null. It is the source of bones, skins and bind points,
    /// and the parent of every body cloth mesh.
    /// </summary>
    public GameObject normalRoot;
    public GameObject nguiRoot;

    GameObject showBody;
    /// <summary>
    /// destroy is set by DestroyCha and never cleared. A base model or body cloth load that
    /// finishes after that point stops without attaching its result.
    /// </summary>
    bool destroy, hide;
    public int baseModelId = 0;
    
    ObjectType charobtype;

    /// <summary>
    /// Maps a slot ("body" or a bind point name) to the model id most recently requested for it; 0
    /// means removed. For example, after ChangeBodyCloth(5) and then ChangeBodyCloth(6), the load
    /// for 5 finishes, sees 6 stored here and destroys its instance.
    /// </summary>
    Dictionary<string, int> equipsModelCache = new Dictionary<string, int>();

    public CharacterGene(ObjectType type)
    {
        charobtype = type;
    }

    /// <summary>
    /// Sets destroy first so that coroutines still loading drop their results. With destroyObject
    /// false the scene object stays alive, but this class still lets go of all its references to
    /// it.
    /// </summary>
    public void DestroyCha(bool destroyObject = true)
    {
        destroy = true;

        if (destroyObject && characterRoot != null)
        {
            UnityEngine.Object.Destroy(characterRoot);
            characterRoot = null;
        }

        bonetrans = null;

        partBindTransform = null;
        normalRoot = null;
        nguiRoot = null;
        showBody = null;
    }

    public bool isDone
    {
        get { return characterRoot != null; }
    }

    /// <summary>
    /// Example: for a major character with job 3 and sex 2, the model id is 10000 + 6 + 2 - 1 =
    /// 10007. The model appears later; poll isDone to know when.
    /// </summary>
    public int CreateCharByJobAndSex(int job, int sex,bool isNGUI,bool isMajor = false)
    {
        baseModelId = GetModelByJobAndSex(job, sex);
        CreateCharByModelID(baseModelId,isNGUI,isMajor);

        return baseModelId;
    }

    /// <summary>
    /// Returns at once. characterRoot is only set once the coroutine finishes.
    /// </summary>
    public void CreateCharByModelID(int modelid,bool isNGUI,bool isMajor)
    {
        baseModelId = modelid;

        GameManager.assetBundleNew.StartCoroutine( _Create(baseModelId,isNGUI,isMajor));
    }

    /// <summary>
    /// Exits early if a root already exists, so repeated create calls do not stack models. Lighting
    /// is turned off only for the major character. A model taken from the object cache skips both
    /// the bundle load and the destroy check.
    /// </summary>
    IEnumerator _Create(int modelid,bool isNGUI,bool isMajor)
    {
        if (characterRoot != null)
        {
            Debug.Log("!!! character root is exist");
            yield break;
        }

        /// 当前角色模型不受光照影响 人物头上如果写字不会 受光模型影响 高亮 看不清字
        bool byLight = true;
        if (isMajor)
        {
            byLight = false;
        }

        var assetMgr = GameManager.assetBundleNew;

        //优先从缓存池中拿
        GameObject obj = GameManager.objectCacheMgr.SpawnByModelID(CacheType.ResName_Model,baseModelId, true);
        if (obj == null)
        {
            ABLoadInfo loaderinfo = assetMgr.CreateModelAB(modelid,false,true, byLight,isNGUI);

            // When no loader is returned, characterRoot stays null and isDone stays false.
            if (null == loaderinfo)  yield break;

            while (!loaderinfo.IsDone)
            {
                yield return null;
            }

            // Returns before characterRoot is assigned, so a destroyed character never gets a root
            // again.
            if (destroy)
            {
                yield break;
            }

            obj = loaderinfo.objInst as GameObject;

            if (obj == null)
            {
                /// 主角每次进入场景都要创建一次角色外形，加载外形资源，如果当前场景存在相同主角对象，说明本次要销毁
                Debug.Log("!!! generate char base model error " + baseModelId);
                yield break;
            }
        }

        if (obj == null) yield break;


        obj.SetActive(false);

        Transform transform = obj.transform;
        int childcount = transform.childCount;

        // DestroyCha nulls normalRoot, so the next creation sets it to the new object.
        if (normalRoot == null)
        {
            normalRoot = obj;
        }
        

        characterRoot = obj;


        //初始化身体
        GetbonesAndBaseSkin();
        // Order matters: GetbonesAndBaseSkin must fill baseSkinMesh before ChangeSkinShader reads
        // it. Bind points are then built from the same normalRoot.
        ChangeSkinShader();

        //初始化挂载点列表
        partBindTransform = new PartBindTransform();
        partBindTransform.StartBindTransform(normalRoot.transform);
    }

    public SkinnedMeshRenderer baseMesh
    {
        get { return baseSkinMesh; }
    }

    public SkinnedMeshRenderer newMesh
    {
        get { return newSkinMesh; }
    }

    #region body

    /// <summary>
    /// Collects every Transform under normalRoot into bonetrans and stores its name in boneNames at
    /// the same index. _ChangeBodyCloth uses these two lists to look up bones by name. They are
    /// rebuilt only while bonetrans is empty, and skins is fetched only once per instance.
    /// </summary>
    void GetbonesAndBaseSkin()
    {
        if (normalRoot == null)
        {
            return;
        }
        if (bonetrans == null || bonetrans.Length == 0)
        {
            bonetrans = normalRoot.transform.GetComponentsInChildren<Transform>();
            if (boneNames == null)
                boneNames = new List<string>();
            boneNames.Clear();

            for (int i = 0; i < bonetrans.Length; ++i)
            {
                boneNames.Add(bonetrans[i].name);
            }
        }

        //skin
        if (skins == null)
        {
            skins = normalRoot.GetComponentsInChildren<SkinnedMeshRenderer>();
        }
		
		// Extra skins only cause an error log. baseSkinMesh is the first SkinnedMeshRenderer that
		// GetComponentInChildren finds.
		if(skins.Length>1)
		{
			Debug.LogError("there are 2 more skin in body");
		}
		
        baseSkinMesh = normalRoot.GetComponentInChildren<SkinnedMeshRenderer>();

        if (baseSkinMesh == null)
        {
            Debug.LogError("can not find base skin mesh");
        }
    }

    SkinnedMeshRenderer baseSkinMesh;

    SkinnedMeshRenderer newSkinMesh;

    /// <summary>
    /// Records clothid before the load starts, so a later change or removal wins over this one when
    /// it finishes.
    /// </summary>
    public void ChangeBodyCloth(int clothid,bool isNgui = false)
    {
        equipsModelCache["body"] = clothid;

        var assetMgr = GameManager.assetBundleNew;
        assetMgr.StartCoroutine(_ChangeBodyCloth(clothid,isNgui));
    }

    /// <summary>
    /// Sets the slot to 0 so that any pending cloth load discards its result. The current cloth is
    /// hidden, not destroyed, and newSkinMesh keeps pointing at it until the next change replaces
    /// it.
    /// </summary>
    public void RemoveBodyCloth(int clothid)
    {
        if (characterRoot == null)
        {
            Debug.Log("!!! character root is not exist");
            return;
        }

        equipsModelCache["body"] = 0;

        if (newSkinMesh != null)
        {
            newSkinMesh.gameObject.SetActive(false);
            baseSkinMesh.gameObject.SetActive(true);
        }
    }

    IEnumerator _ChangeBodyCloth(int clothid, bool isNgui)
    {
        if (characterRoot == null)
        {
            Debug.Log("!!! character root is not exist");
            yield break;
        }

        var assetMgr = GameManager.assetBundleNew;

		bool byLight = true;
		if(isNgui)
		{
		  byLight = true;
		}

        ABLoadInfo loaderinfo = assetMgr.CreateModelAB(clothid, false, true,byLight, isNgui);
        if (null == loaderinfo) yield break;

        while (!loaderinfo.IsDone)
        {

			yield return null;
        }

        GameObject obj = loaderinfo.objInst as GameObject;

        if (obj == null)
        {
            Debug.Log("!!! generate char base model error " + clothid);
            yield break;
        }

        if (destroy)
        {
            UnityEngine.Object.Destroy(obj);
            yield break;
        }

        // Discards the instance when another cloth, or a removal, was requested while this one was
        // loading.
        if (equipsModelCache.ContainsKey("body") == false || equipsModelCache["body"] != clothid)
        {
            UnityEngine.Object.Destroy(obj);
            yield break;
        }

        if (skins == null)
        {
            Debug.LogError("no skin");
            yield break;
        }


        // This local hides the field of the same name; the field is written as this.newSkinMesh
        // below.
        var newSkinMesh = obj.GetComponent<SkinnedMeshRenderer>();
        var record = obj.GetComponent<SkinBonesRecord>();

        if (newSkinMesh == null)
        {
            Debug.LogError("new skin obj no skinnedmeshrender " + obj.name);
            UnityEngine.Object.Destroy(obj);
            yield break;
        }

        if (record == null)
        {
            Debug.LogError("new skin obj no SkinBonesRecord " + obj.name);
            UnityEngine.Object.Destroy(obj);
            yield break;
        }

        // For each bone name in the record, in the record's order, takes the first base-skeleton
        // Transform with that name. A name with no match adds no entry. For example, record names
        // [Pelvis, Spine] give the Pelvis and Spine transforms of the base model, so the cloth
        // deforms with the body.
        List<Transform> bones = new List<Transform>(40);
        for (int i = 0; i < record.BoneNames.Count; ++i)
        {
            for (int j = 0; j < bonetrans.Length; ++j)
            {
                if (boneNames[j] == record.BoneNames[i])
                {
                    bones.Add(bonetrans[j]);
                    break;
                }
            }
        }

        if (normalRoot == null)
        {
            UnityEngine.Object.Destroy(obj);
            yield break;
        }

        // On the first cloth only the base skin is hidden. On later changes the new cloth is set
        // up and shown before the old one is removed.
        if (this.newSkinMesh == null)
        {
            this.newSkinMesh = newSkinMesh;
            newSkinMesh.bones = bones.ToArray();

            obj.transform.SetParent(normalRoot.transform);
            obj.transform.localPosition = Vector3.zero;
            // The same placement, with a -90 degree X rotation, is applied in both branches.
            obj.transform.localEulerAngles = new Vector3(-90, 0, 0);
            obj.transform.localScale = Vector3.one;

            this.baseSkinMesh.gameObject.SetActive(false);
            obj.SetActive(true);
        }
        else
        {
            newSkinMesh.bones = bones.ToArray();

            obj.transform.SetParent(normalRoot.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = new Vector3(-90, 0, 0);
            obj.transform.localScale = Vector3.one;

            this.baseSkinMesh.gameObject.SetActive(false);
            obj.SetActive(true);

            // DestroyImmediate removes the previous cloth in the same frame, and the field then
            // points at the new renderer.
            UnityEngine.Object.DestroyImmediate(this.newSkinMesh.gameObject);
            this.newSkinMesh = newSkinMesh;
        }
		

		// ChangeSkinShader runs after this. For major or remote characters it sets the cloth's
		// layer to Player or RemotePlayer, which replaces the UI layer set here.
		if(isNgui)
		{
			NGUITools.SetLayer(this.newSkinMesh.gameObject, (int)SceneLayer.UI);
		}
        ChangeSkinShader();
    }

    #endregion

    /// <summary>
    /// Sex is used 1-based: with job 0, sex 1 gives 10000 and sex 2 gives 10001 for the major
    /// character, and 20000 and 20001 for any other type.
    /// </summary>
    public int GetModelByJobAndSex(int job, int sex)
    {
        if (charobtype == ObjectType.MajorCharacter)
        {
            return 10000 + 2 * job + sex - 1;
        }
        return 20000 + 2 * job + sex - 1;
    }

    int GetModelByClothID(int clothid)
    {
        return 0;
    }


    /// <summary>
    /// hide is recorded even before the root exists. Only objects under partBindTransform are
    /// toggled.
    /// </summary>
    public void Show(bool flag)
    {
        hide = !flag;
        if (characterRoot == null)
        {
            return;
        }

        if (partBindTransform != null)
        {
            this.partBindTransform.ShowAll(flag);
        }
    }
    
    #region part

    public void ShowPart(string partName, bool flag)
    {
        if (partBindTransform != null)
        {
            partBindTransform.Show(partName, flag);
        }
    }

    public void ShowPartChild(string partName, bool flag)
    {
        if (partBindTransform != null)
        {
            partBindTransform.ShowChild(partName, flag);
        }
    }

    public void ChangePartSimple(int modelId, bool isNgui = false)
    {
        ChangePart(modelId, isNgui, null);
    }

    /// <summary>
    /// Looks up the model template, resolves its bind point, clears the old part and records
    /// modelId before loading. The bind point "Bip001 Spine1" is not cleared, so objects already
    /// there stay in place.
    /// </summary>
    public void ChangePart(int modelId, bool isNgui, System.Action<int, GameObject, string> action, bool byLight = true)
    {
        BaseModelTemplate modelTemplate = SystemManager.database.GetModle(modelId);
        if (modelTemplate == null)
        {
            Debug.Log("!!! ChangePart error - no model " + modelId);
            return;
        }

        GameObject partObj = GetPartObject(modelTemplate.bindPoint);
        if (partObj == null)
        {
            Debug.Log("!!! ChangePart error - no part " + modelTemplate.bindPoint);
            return;
        }
        Transform newObjParent = partObj.transform;
        if (newObjParent == null)
        {
            Debug.Log("!!! ChangePart error - no part " + modelTemplate.bindPoint);
            return;
        }

        if (partBindTransform != null && modelTemplate.bindPoint != "Bip001 Spine1")  //暂时吧他们写死
        {
            DestroyPartObject(modelTemplate.bindPoint);
        }
		
		
		equipsModelCache[modelTemplate.bindPoint] = modelId;
		
        var assetMgr = GameManager.assetBundleNew;
        assetMgr.StartCoroutine( _CreatePartModel(modelId, newObjParent, isNgui, action, byLight, modelTemplate.bindPoint));
    }

    /// <summary>
    /// tmByLight is what goes to the loader. The byLight argument only decides whether renderers
    /// are moved to the Item layer.
    /// </summary>
    IEnumerator _CreatePartModel(int modelId, Transform parent, bool isNgui, System.Action<int, GameObject, string> action = null, bool byLight = true, string bindPoint = "")
    {
       
		bool tmByLight = true;
		if(isNgui)
		{
		 tmByLight = true;
		}

        ABLoadInfo loaderinfo = GameManager.assetBundleNew.CreateModelAB(modelId, false, true, tmByLight, isNgui);
        if (loaderinfo == null)  yield break;

        while (!loaderinfo.IsDone)
        {

			yield return null;
        }

        GameObject go = loaderinfo.objInst as GameObject;

        if (go == null)
        {
            Debug.Log("!!! change char model error " + modelId);
            yield break;
        }

        if (parent == null)
        {
            GameObject.Destroy(go);
            yield break;
        }

        // Discards the instance when DestroyPartObject or a newer ChangePart for this bind point
        // ran during the load.
        if (equipsModelCache.ContainsKey(bindPoint) == false || equipsModelCache[bindPoint] != modelId)
        {
            GameObject.Destroy(go);
            yield break;
        }

        Transform newObjTransform = go.transform;
        newObjTransform.parent = parent;
        newObjTransform.localPosition = Vector3.zero;
        newObjTransform.localRotation = Quaternion.identity;

        if (isNgui)
        {
            // Only UI models get their scale reset; scene models keep the scale they were loaded
            // with.
            newObjTransform.localScale = Vector3.one;
        }

        if (byLight)
        {
            MeshRenderer[] meshrenders = newObjTransform.GetComponentsInChildren<MeshRenderer>(true);
            foreach (MeshRenderer curmesh in meshrenders)
            {
                CheckEnvironment.SetLayer(curmesh.gameObject, SceneLayer.Item);
            }

            SkinnedMeshRenderer[] skinrenders = newObjTransform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            foreach (SkinnedMeshRenderer curskindmesh in skinrenders)
            {
                CheckEnvironment.SetLayer(curskindmesh.gameObject, SceneLayer.Item);
            }
        }

        // For UI models the UI layer is set after the Item layer, so UI wins.
        if (isNgui)
        {
            NGUITools.SetLayer(go, (int)SceneLayer.UI);
            NGUITools.SetChildLayer(go.transform, (int)SceneLayer.UI);
        }


        // Only models on this bind point get the weapon shader treatment.
        if (bindPoint == "addon_lefthand")
        {
            ChangeWeaponShader(newObjTransform);
        }

        go.SetActive(true);

        // The callback runs after the model is parented, placed and activated.
        if (action != null && go != null)
        {
            action(modelId, go, bindPoint);
        }



    }

    /// <summary>
    /// The slot is reset to 0 even when partBindTransform is null, so pending loads for this bind
    /// point still discard their results.
    /// </summary>
    public void DestroyPartObject(string bindpoint, string bundlename = null)
    {
        equipsModelCache[bindpoint] = 0;

        if (partBindTransform != null)
        {
            partBindTransform.DestroyPartObject(bindpoint, bundlename);
        }
    }

    /// <summary>
    /// The name given here is the one RmvGoInPartObj later uses to find the object. The local
    /// rotation is reset, but the scale is kept.
    /// </summary>
    public void AddGoToPartObj(Transform go, string partname, string goname)
    {
        if (go == null)
        {
            return;
        }
        GameObject partObj = GetPartObject(partname);
        if (partObj == null)
        {
            return;
        }

        go.name = goname;
        go.SetParent(partObj.transform);
        go.localPosition = Vector3.zero;
        go.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Looks up the child by the name given in AddGoToPartObj. When isDestroy is false and
    /// targetParent is null, the object is left where it is.
    /// </summary>
    public void RmvGoInPartObj(string partname, string goname, bool isDestroy, Transform targetParent, Vector3 targetPos, Vector3 angle)
    {
        GameObject partObj = GetPartObject(partname);
        if (partObj == null)
        {
            return;
        }
        Transform go = partObj.transform.FindChild(goname);
        if (go == null)
        {
            return;
        }

        if (isDestroy)
        {
            UnityEngine.Object.Destroy(go.gameObject);
        }
        else if (targetParent != null)
        {
            go.SetParent(targetParent);
            go.position = targetPos;
            go.eulerAngles = angle;
        }
    }

    /// <summary>
    /// "body" maps to characterRoot, but only once partBindTransform exists.
    /// </summary>
    GameObject GetPartObject(string partName)
    {
        if (partBindTransform == null)
        {
            return null;
        }

        if (partName == "body")
        {
            return characterRoot;
        }

        return partBindTransform.GetPartObject(partName);
    }
    #endregion
    #region equipCache

    /// <summary>
    /// Reading renderer.materials gives this renderer its own material instances, so shaders on
    /// shared materials are not changed. For the major character, each material whose shader name
    /// does not contain "main" is switched. For a remote character, a material is switched only
    /// when "main" appears after the first character of the name. Any other object type is left
    /// unchanged.
    /// </summary>
    void ChangeSkinShader()
    {
        if (charobtype == ObjectType.MajorCharacter)
        {
            if (baseSkinMesh != null)
            {

                for (int i = baseSkinMesh.materials.Length - 1; i >= 0; i--)
                {
                    string shadername = baseSkinMesh.materials[i].shader.name;
                    if (shadername.IndexOf("main") < 0)
                    {
                        baseSkinMesh.materials[i].shader = PlayerManager.Instance.mainRoleSkinShader;
                    }

                }
                baseSkinMesh.gameObject.layer = LayerMask.NameToLayer("Player");

            }

            if (newSkinMesh != null)
            {
                for (int i = newSkinMesh.materials.Length - 1; i >= 0; i--)
                {
                    string shadername = newSkinMesh.materials[i].shader.name;
                    if (shadername.IndexOf("main") < 0)
                    {
                        newSkinMesh.materials[i].shader = PlayerManager.Instance.mainRoleSkinShader;
                    }


                }

                newSkinMesh.gameObject.layer = LayerMask.NameToLayer("Player");

            }
        }
        else if (charobtype == ObjectType.RemoteCharacter)
        {
            if (baseSkinMesh != null)
            {

                for (int i = baseSkinMesh.materials.Length - 1; i >= 0; i--)
                {
                    string shadername = baseSkinMesh.materials[i].shader.name;
                    if (shadername.IndexOf("main") > 0)
                    {
                        baseSkinMesh.materials[i].shader = PlayerManager.Instance.remotePlayerSkinShader;
                    }

                }
                baseSkinMesh.gameObject.layer = LayerMask.NameToLayer("RemotePlayer");

            }

            if (newSkinMesh != null)
            {
                for (int i = newSkinMesh.materials.Length - 1; i >= 0; i--)
                {
                    string shadername = newSkinMesh.materials[i].shader.name;
                    if (shadername.IndexOf("main") > 0)
                    {
                        newSkinMesh.materials[i].shader = PlayerManager.Instance.remotePlayerSkinShader;
                    }


                }

                newSkinMesh.gameObject.layer = LayerMask.NameToLayer("RemotePlayer");

            }
        }

    }

    /// <summary>
    /// Only the MeshRenderer on the weapon root is changed; child renderers are not. The name test
    /// uses "weapon" in the same way that ChangeSkinShader uses "main".
    /// </summary>
    void ChangeWeaponShader(Transform weapon)
    {

        if (charobtype == ObjectType.MajorCharacter)
        {
            if (weapon != null)
            {
                MeshRenderer meshRenderer = weapon.GetComponent<MeshRenderer>();
                for (int i = meshRenderer.materials.Length - 1; i >= 0; i--)
                {
                    string shadername = meshRenderer.materials[i].shader.name;
                    if (shadername.IndexOf("weapon") < 0)
                    {
                        meshRenderer.materials[i].shader = PlayerManager.Instance.mainRoleWeaponShader;
                    }

                }
                weapon.gameObject.layer = LayerMask.NameToLayer("Player");

            }
        }
        else if (charobtype == ObjectType.RemoteCharacter)
        {
            if (weapon != null)
            {
                MeshRenderer meshRenderer = weapon.GetComponent<MeshRenderer>();
                for (int i = meshRenderer.materials.Length - 1; i >= 0; i--)
                {
                    string shadername = meshRenderer.materials[i].shader.name;
                    if (shadername.IndexOf("weapon") > 0)
                    {
                        meshRenderer.materials[i].shader = PlayerManager.Instance.remotePlayerWeaponShader;
                    }

                }
                weapon.gameObject.layer = LayerMask.NameToLayer("RemotePlayer");

            }
        }

    }

    #endregion

    /// <summary>
    /// Filled by GetbonesAndBaseSkin. bonetrans and boneNames are parallel: boneNames[i] is the
    /// name of bonetrans[i].
    /// </summary>
    SkinnedMeshRenderer[] skins;
    List<string> boneNames;

    Transform[] bonetrans;
}
