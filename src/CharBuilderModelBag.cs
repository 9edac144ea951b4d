/*
 * Shows one character model at a time on the character select screen and caches one CharacterGene
 * per career and sex under the key carr*10+sex. SpawnCharModel hides every cached model, records
 * the requested key and starts a coroutine. The coroutine creates the gene if needed, waits until
 * it is done, then dresses and places the model only if its key is still the selected one.
 * UnloadModelAssetExcepSelected destroys the cached genes, keeping at most the selected one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选角场景的展示区：按职业和性别保留已生成的角色模型，切换角色时只显示选中的那个
/// </summary>
public class CharBuilderModelBag : MonoBehaviour
{
    // 职业*10+性别 -> 生成的角色
    private Dictionary<int, CharacterGene> _genes = new Dictionary<int, CharacterGene>();

    // 最近一次请求显示的角色
    private int _selectedKey = -1;

    /// <summary>
    /// For example, carr 2 and sex 1 give key 21.
    /// </summary>
    private static int KeyOf(int carr, int sex)
    {
        return carr * 10 + sex;
    }

    /// <summary>
    /// 在 parent 下显示职业 carr、性别 sex 的角色，穿着 clothing、拿着 weapon，按 scale 缩放
    /// </summary>
    public void SpawnCharModel(Transform parent, int carr, int sex, int clothing, int weapon, float scale, bool isEduCloth, bool isEduWeapon)
    {
        foreach (CharacterGene other in _genes.Values)
        {
            if (other.characterRoot != null)
            {
                other.characterRoot.SetActive(false);
            }
        }
        _selectedKey = KeyOf(carr, sex);
        // Falls back to this object's transform when no parent is given.
        StartCoroutine(DoSpawn(parent != null ? parent : transform, carr, sex, clothing, weapon, scale));
    }

    private IEnumerator DoSpawn(Transform parent, int carr, int sex, int clothing, int weapon, float scale)
    {
        int key = KeyOf(carr, sex);
        CharacterGene gene;
        if (!_genes.TryGetValue(key, out gene))
        {
            gene = new CharacterGene(ObjectType.ModelObj);
            _genes[key] = gene;
            gene.CreateCharByJobAndSex(carr, sex, false);
        }
        while (!gene.isDone)
        {
            yield return null;
        }
        // A later request may have changed the selection while this one was waiting; the stale
        // coroutine then stops without showing its model.
        if (key != _selectedKey)
        {
            yield break;
        }
        // Ids of zero or less leave the current clothing or weapon unchanged.
        if (clothing > 0)
        {
            gene.ChangeBodyCloth(clothing);
        }
        if (weapon > 0)
        {
            gene.ChangePartSimple(weapon);
        }
        GameObject model = gene.characterRoot;
        if (model == null)
        {
            yield break;
        }
        Transform t = model.transform;
        t.parent = parent;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        // A scale of zero or less is treated as 1.
        t.localScale = scale > 0f ? Vector3.one * scale : Vector3.one;
        NGUITools.SetLayer(model, parent.gameObject.layer);
        model.SetActive(true);
    }

    /// <summary>
    /// 进入游戏前卸掉其他角色的模型；isCreate 为真（新建的角色）时全部卸掉，否则留下选中的职业、性别
    /// </summary>
    public void UnloadModelAssetExcepSelected(bool isCreate, int carr = 0, int sex = 0)
    {
        // -1 never matches a key built from non-negative carr and sex, so after creating a
        // character every model is unloaded.
        int keep = isCreate ? -1 : KeyOf(carr, sex);
        // The keys are copied first because entries are removed during the loop.
        List<int> keys = new List<int>(_genes.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (keys[i] == keep)
            {
                continue;
            }
            _genes[keys[i]].DestroyCha();
            _genes.Remove(keys[i]);
        }
    }
}
