/*
 * Tracks skill cooldowns per skill slot as end times against Time.time and plays an
 * end-of-cooldown marker. SkillCoolDownCom polls cdEndTime every frame and calls PlayCdOverEff
 * once a cooldown runs out. The marker is an empty child object that DelayDestroy removes after
 * cdOverEffTime; Initial clears all end times and markers.
 */
using System.Collections.Generic;
using UnityEngine;

//技能栏各技能位的冷却：重置冷却、冷却结束的提示特效
public class SkillCdController : MonoBehaviour
{
    private static SkillCdController _instance;

    public static SkillCdController Instance
    {
        get { return _instance; }
    }

    //技能位 -> 冷却结束时间
    public Dictionary<int, float> cdEndTime = new Dictionary<int, float>();
    //技能位 -> 冷却结束特效
    public Dictionary<int, GameObject> cdOverEffs = new Dictionary<int, GameObject>();
    public float cdOverEffTime = 1f;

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

    public void Initial()
    {
        cdEndTime.Clear();
        foreach (GameObject eff in cdOverEffs.Values)
        {
            if (eff != null)
            {
                Destroy(eff);
            }
        }
        cdOverEffs.Clear();
    }

    public bool IsInCd(int pos)
    {
        float end;
        // A slot with no entry is not in cooldown, and an end time equal to now counts as over.
        return cdEndTime.TryGetValue(pos, out end) && end > Time.time;
    }

    public void ResetSkillCd(int pos)
    {
        cdEndTime.Remove(pos);
    }

    public void PlayCdOverEff(int pos)
    {
        // Clears the end time first, so IsInCd is false from here on.
        ResetSkillCd(pos);
        GameObject eff;
        // An older marker for the slot is destroyed first, so each slot keeps at most one.
        if (cdOverEffs.TryGetValue(pos, out eff) && eff != null)
        {
            Destroy(eff);
        }
        eff = new GameObject("cdover_" + pos);
        eff.transform.parent = transform;
        eff.AddComponent<DelayDestroy>().delayTime = cdOverEffTime;
        cdOverEffs[pos] = eff;
    }
}
