/*
 * Scene singleton that keeps one HeadTextDisplay per unit id, each on its own child GameObject
 * named after the id. Awake publishes the instance, and OnDestroy clears it only if it still
 * points to this object.
 */
using System.Collections.Generic;
using UnityEngine;

//管理每个角色的头顶文字对象
public class HeadTextEffectManager : MonoBehaviour
{
    private static HeadTextEffectManager _instance;

    public static HeadTextEffectManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Readers null-check the stored component, since Unity reports a destroyed component as null.
    /// </summary>
    public Dictionary<uint, HeadTextDisplay> HudTextDic = new Dictionary<uint, HeadTextDisplay>();

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void AddParticipant(uint guid)
    {
        // A duplicate id is ignored, so a second call never creates a second child.
        if (HudTextDic.ContainsKey(guid))
        {
            return;
        }
        GameObject go = new GameObject("hudtext_" + guid);
        go.transform.parent = transform;
        HudTextDic[guid] = go.AddComponent<HeadTextDisplay>();
    }

    public void RemoveParticipant(uint guid)
    {
        HeadTextDisplay display;
        if (HudTextDic.TryGetValue(guid, out display))
        {
            // The entry is dropped even if its component was already destroyed.
            HudTextDic.Remove(guid);
            if (display != null)
            {
                Destroy(display.gameObject);
            }
        }
    }

    public void SetHpShowState(uint guid, bool isShow)
    {
        HeadTextDisplay display;
        // An unknown id or a destroyed display is a silent no-op.
        if (HudTextDic.TryGetValue(guid, out display) && display != null)
        {
            display.showHp = isShow;
        }
    }
}
