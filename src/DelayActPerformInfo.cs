/*
 * Keeps released DelayActPerformInfo objects in a static list. Get hands back the last one
 * released, or a new object when the list is empty, and Release resets every field first.
 */
using System.Collections.Generic;

//延迟执行的表现(如技能伤害数字)，对象可回收重用
public class DelayActPerformInfo
{
    private static List<DelayActPerformInfo> _pool = new List<DelayActPerformInfo>();

    public int type;
    public uint iid;
    public float ActTime;
    public object Data;
    public bool IsSent;

    public static DelayActPerformInfo Get()
    {
        if (_pool.Count > 0)
        {
            DelayActPerformInfo info = _pool[_pool.Count - 1];
            _pool.RemoveAt(_pool.Count - 1);
            return info;
        }
        return new DelayActPerformInfo();
    }

    public static void Release(DelayActPerformInfo info)
    {
        // Null or already pooled objects are ignored, so a double release adds nothing.
        if (info == null || _pool.Contains(info))
        {
            return;
        }
        info.type = DelayActionType.None;
        info.iid = 0;
        info.ActTime = 0f;
        info.Data = null;
        info.IsSent = false;
        _pool.Add(info);
    }
}
