/*
 * Loads a 3D model into a UI panel and keeps track of it. Both spawn methods start coroutines that
 * clear the target parent first, unless keepOld is set, and then wait across frames for the model
 * to load. Place then parents, positions, scales and layers the model, stores it in _model and
 * reapplies the saved grey state. done is called only after that. The forge effect loads on its
 * own and attaches to _model when a model is present.
 */
using System;
using System.Collections;
using UnityEngine;

// holder of the 3D model shown inside a panel (the player in the bag, a monster, a pet, an equipment's look)
public class GuiModelBag : MonoBehaviour
{
    private GameObject _model;

    private GameObject _wuxunEff;

    private bool _isGray;

    // the character: the body of its career and sex, dressed in its clothing, with its weapon
    public void SpawnGuiCharModel(Transform parent, int carr, int sex, int clothing, int weapon, float rotY, bool isEduCloth, bool isEduWeapon, Action done = null, int scale = 0, bool addDrag = false, bool keepOld = false)
    {
        StartCoroutine(DoSpawnChar(parent, carr, sex, clothing, weapon, rotY, done, scale, addDrag, keepOld));
    }

    private IEnumerator DoSpawnChar(Transform parent, int carr, int sex, int clothing, int weapon, float rotY, Action done, int scale, bool addDrag, bool keepOld)
    {
        // Clearing happens before the wait, so the old model is gone while the new one loads.
        parent = ClearParent(parent, keepOld);
        CharacterGene gene = new CharacterGene(ObjectType.ModelObj);
        gene.CreateCharByJobAndSex(carr, sex, true);
        // Checks once per frame until the gene reports that the body is built.
        while (!gene.isDone)
        {
            yield return null;
        }
        // Zero or negative clothing and weapon ids keep the default parts.
        if (clothing > 0)
        {
            gene.ChangeBodyCloth(clothing, true);
        }
        if (weapon > 0)
        {
            gene.ChangePartSimple(weapon, true);
        }
        GameObject model = gene.characterRoot;
        model.SetActive(true);
        Place(model, parent, scale, rotY, 0f, 0f, addDrag);
        if (done != null)
        {
            done();
        }
    }

    // a single model (monster, pet, mount) by its model id
    public void SpawnNuiModel(Transform parent, int modelId, float scale, float rotY, Action done = null, float offsetX = 0f, float offsetY = 0f, bool addDrag = false, bool keepOld = false)
    {
        StartCoroutine(DoSpawn(parent, modelId, scale, rotY, done, offsetX, offsetY, addDrag, keepOld));
    }

    private IEnumerator DoSpawn(Transform parent, int modelId, float scale, float rotY, Action done, float offsetX, float offsetY, bool addDrag, bool keepOld)
    {
        parent = ClearParent(parent, keepOld);
        GameObject model = null;
        // The callback writes the loaded object into model. A failed load ends the coroutine
        // without calling done and leaves the cleared parent empty.
        yield return StartCoroutine(LoadModel(modelId, go => model = go));
        if (model == null)
        {
            yield break;
        }
        Place(model, parent, scale, rotY, offsetX, offsetY, addDrag);
        if (done != null)
        {
            done();
        }
    }

    private Transform ClearParent(Transform parent, bool keepOld)
    {
        if (parent == null)
        {
            parent = transform;
        }
        // With keepOld the existing children stay and the new model is added beside them, but
        // Place still overwrites _model.
        if (!keepOld)
        {
            _wuxunEff = null;
            _model = null;
            NGUITools.DestroyChildren(parent);
        }
        return parent;
    }

    private void Place(GameObject model, Transform parent, float scale, float rotY, float offsetX, float offsetY, bool addDrag)
    {
        Transform t = model.transform;
        t.parent = parent;
        t.localPosition = new Vector3(offsetX, offsetY, 0f);
        t.localEulerAngles = new Vector3(0f, rotY, 0f);
        t.localScale = scale > 0f ? Vector3.one * scale : Vector3.one;
        // NGUITools.SetLayer applies the parent's layer to the model and all its children, so the
        // panel's camera renders them.
        NGUITools.SetLayer(model, parent.gameObject.layer);
        _model = model;
        if (addDrag && model.GetComponent<UIDragRotation>() == null)
        {
            model.AddComponent<UIDragRotation>();
        }
        // Reapplying the grey state means a model spawned after SetModeGray(true) also comes out
        // grey.
        SetModeGray(_isGray);
    }

    private IEnumerator LoadModel(int modelId, Action<GameObject> result)
    {
        // A cached instance is tried first. Only on a miss is the asset bundle created and checked
        // each frame until done.
        GameObject obj = GameManager.objectCacheMgr.SpawnByModelID(CacheType.ResName_Model, modelId, true);
        if (obj == null)
        {
            AssetBundles.ABLoadInfo info = GameManager.assetBundleNew.CreateModelAB(modelId, false, true, false, true);
            if (info == null)
            {
                yield break;
            }
            while (!info.IsDone)
            {
                yield return null;
            }
            obj = info.objInst as GameObject;
        }
        if (obj != null)
        {
            obj.SetActive(true);
        }
        // If CreateModelAB returned null, this line is never reached, and the caller's model stays
        // null.
        result(obj);
    }

    // the strengthen (forge) effect of the level all worn equipment has reached
    public void AddWuxunEffectToModel(int level, int camp)
    {
        DeleteWuXEff();
        // The key is built as eff_<level>_<camp>, so level 3 and camp 1 give eff_3_1. Its value
        // must split on '_' into exactly two parts, and the second part names the particle.
        string effname = SystemManager.database.GetLanguagePark("forge_name", "eff_" + level + "_" + camp);
        if (string.IsNullOrEmpty(effname))
        {
            return;
        }
        string[] strArr = effname.Split('_');
        if (strArr.Length == 2)
        {
            StartCoroutine(LoadWuxunEff(strArr[1]));
        }
    }

    private IEnumerator LoadWuxunEff(string particleName)
    {
        AssetBundles.ABLoadInfo info = GameManager.assetBundleNew.CreatParticleAB(particleName, false, true, false);
        if (info == null)
        {
            yield break;
        }
        while (!info.IsDone)
        {
            yield return null;
        }
        GameObject eff = info.objInst as GameObject;
        if (eff == null)
        {
            yield break;
        }
        // The effect attaches to the placed model if there is one, otherwise to this holder. It
        // takes this holder's layer.
        Transform parent = _model != null ? _model.transform : transform;
        eff.transform.parent = parent;
        eff.transform.localPosition = Vector3.zero;
        eff.transform.localScale = Vector3.one;
        NGUITools.SetLayer(eff, gameObject.layer);
        _wuxunEff = eff;
    }

    public void DeleteWuXEff()
    {
        if (_wuxunEff != null)
        {
            Destroy(_wuxunEff);
            _wuxunEff = null;
        }
    }

    // a grey model stands for a locked or unavailable one
    public void SetModeGray(bool isGray)
    {
        _isGray = isGray;
        Color c = isGray ? new Color(0.3f, 0.3f, 0.3f, 1f) : new Color(1f, 1f, 1f, 1f);
        // Includes inactive children, so every model and effect under this holder is tinted, not
        // only _model. Reading material gives each renderer its own material instance.
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].material != null)
            {
                renderers[i].material.SetColor("_Color", c);
            }
        }
    }
}
