/*
 * Keeps hp-change messages whose display is held back in one shared static list. Add appends a
 * message and Release removes its first equal entry.
 */
using System.Collections.Generic;

//等待延迟表现的技能伤害
public class DelayDamageInfo
{
    public static List<msg_hpchange> pending = new List<msg_hpchange>();

    public static void Add(msg_hpchange hpchange)
    {
        pending.Add(hpchange);
    }

    public static void Release(msg_hpchange hpchange)
    {
        pending.Remove(hpchange);
    }
}
