/*
 * Keeps one APP object alive across scenes and ticks a millisecond Timer from its Update every
 * frame. It also offers static helpers that turn server positions into scene positions, build
 * Variant groups from key/value arguments, read language strings and tag whole object trees. The
 * Instance getter makes a GameObject named APP, marked DontDestroyOnLoad, when none exists. Awake
 * only takes the slot if it is still empty, so a second APP placed in a scene does not replace the
 * first. Timer callbacks run from Tick, so they fire only while this component is active and
 * updating.
 */
using System;
using System.Collections.Generic;
using Cross;
using UnityEngine;

//全局入口：计时器、坐标换算与数据组装工具
public class APP : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy so the Instance getter can build a new object after this one is
    /// destroyed.
    /// </summary>
    private static APP _instance;

    public static APP Instance
    {
        get
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // destroyed instance is also replaced here.
            if (_instance == null)
            {
                GameObject go = new GameObject("APP");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<APP>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Shared timer; it only advances through Update below.
    /// </summary>
    public Timer timer = new Timer();

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Update()
    {
        timer.Tick();
    }

    //服务器坐标(厘米)转换为场景坐标(米)
    public static Vector3 GetGamePos(Vector3 pos)
    {
        // Server values are centimetres, so each axis is divided by 100: (250, 0, -1000) becomes
        // (2.5, 0, -10).
        return new Vector3(pos.x / 100f, pos.y / 100f, pos.z / 100f);
    }

    //键值对组装成一个Variant
    public static Variant createGroup(params object[] args)
    {
        Variant group = new Variant();
        // Arguments are read as alternating key and value; with an odd count the last key is
        // dropped, so ("a", 1, "b") gives only a = 1, and a repeated key overwrites the earlier
        // value.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            group[args[i].ToString()] = ToVariant(args[i + 1]);
        }
        return group;
    }

    /// <summary>
    /// Maps a boxed value to a Variant through its implicit conversions; short, ushort, byte and
    /// sbyte are widened to int, a null value gives a null Variant, and any other type falls back
    /// to its string form.
    /// </summary>
    private static Variant ToVariant(object val)
    {
        if (val == null) return null;
        if (val is Variant) return (Variant)val;
        if (val is string) return (string)val;
        if (val is bool) return (bool)val;
        if (val is int) return (int)val;
        if (val is uint) return (uint)val;
        if (val is long) return (long)val;
        if (val is float) return (float)val;
        if (val is double) return (double)val;
        if (val is short || val is ushort || val is byte || val is sbyte) return Convert.ToInt32(val);
        return val.ToString();
    }

    public static string GetPosName(Variant eqpchk)
    {
        // Looks up the slot name in the equip_pos language section, using the pos field of eqpchk
        // as the key.
        return SystemManager.database.GetLanguagePark("equip_pos", eqpchk["pos"]._str);
    }

    public static float Random()
    {
        return UnityEngine.Random.value;
    }

    public static int Random(int min, int max)
    {
        // The integer overload of Random.Range excludes max, so Random(1, 4) returns 1, 2 or 3.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Sets the tag on trans and then on every descendant, depth first.
    /// </summary>
    public static void SetChildTag(Transform trans, string tag)
    {
        trans.gameObject.tag = tag;
        for (int i = 0; i < trans.childCount; i++)
        {
            SetChildTag(trans.GetChild(i), tag);
        }
    }

    //奖励物品的文字描述
    public string GetAwardItemsText(Variant award, Variant option)
    {
        // tpid takes precedence over id as the key for the item name.
        string id = award.ContainsKey("tpid") ? award["tpid"]._str : award["id"]._str;
        string text = SystemManager.database.GetLanguagePark("itemname", id);
        // A count of 1, or no count, adds nothing; cnt 3 turns the name into name followed by x3.
        if (award.ContainsKey("cnt") && award["cnt"]._int > 1)
        {
            text += "x" + award["cnt"]._int;
        }
        // option may be null; its changeline string is appended unchanged.
        if (option != null && option.ContainsKey("changeline"))
        {
            text += option["changeline"]._str;
        }
        return text;
    }

    //毫秒计时器，由APP每帧驱动
    public class Timer
    {
        /// <summary>
        /// Pending handlers in the order they were added; one-shot handlers are removed when they
        /// fire, looping ones stay until clearTimer or ClearAll.
        /// </summary>
        private List<TimerHandler> _timers = new List<TimerHandler>();
        /// <summary>
        /// Unix epoch in UTC, the base for getTime and the timestamp conversions.
        /// </summary>
        private static readonly DateTime UnixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Fires fun once after ms milliseconds; realTime selects the clock that ignores time
        /// scale.
        /// </summary>
        public TimerHandler doOnce(int ms, Action fun, bool realTime = false)
        {
            return add(ms, fun, false, realTime);
        }

        public TimerHandler doLoop(int ms, Action fun, bool realTime = false)
        {
            return add(ms, fun, true, realTime);
        }

        /// <summary>
        /// The first due time is the chosen clock plus ms, e.g. Time.time 2.5 s and ms 500 give
        /// nextTm 3000.
        /// </summary>
        private TimerHandler add(int ms, Action fun, bool loop, bool realTime)
        {
            TimerHandler h = new TimerHandler();
            h.interval = ms;
            h.loop = loop;
            h.realTime = realTime;
            h.fun = fun;
            h.nextTm = now(realTime) + ms;
            _timers.Add(h);
            return h;
        }

        /// <summary>
        /// Takes any object so callers can keep the returned handle untyped; anything that is not a
        /// TimerHandler is ignored.
        /// </summary>
        public void clearTimer(object handle)
        {
            TimerHandler h = handle as TimerHandler;
            if (h != null)
            {
                _timers.Remove(h);
            }
        }

        public void ClearAll()
        {
            _timers.Clear();
        }

        private long now(bool realTime)
        {
            // Time.realtimeSinceStartup ignores Time.timeScale, while Time.time follows it, so
            // scaled timers slow down or stop with the game clock.
            return realTime ? (long)(Time.realtimeSinceStartup * 1000) : (long)(Time.time * 1000);
        }

        public void Tick()
        {
            // Due handlers are collected first so callbacks can add or clear timers without
            // disturbing this scan.
            List<TimerHandler> due = new List<TimerHandler>();
            for (int i = 0; i < _timers.Count; i++)
            {
                if (_timers[i].nextTm <= now(_timers[i].realTime))
                {
                    due.Add(_timers[i]);
                }
            }
            for (int i = 0; i < due.Count; i++)
            {
                TimerHandler h = due[i];
                if (h.loop)
                {
                    // A looping timer moves on one interval from its previous due time, not from
                    // now, so the schedule holds after a slow frame; after several missed
                    // intervals it fires once per Tick until it catches up, and an interval of 0
                    // counts as 1 ms so it cannot stay due for ever.
                    h.nextTm += Math.Max(1, h.interval);
                }
                else
                {
                    // A one-shot handler is removed before its callback runs, so the callback may
                    // schedule a new timer.
                    _timers.Remove(h);
                }
                if (h.fun != null)
                {
                    h.fun();
                }
            }
        }

        //自启动以来的毫秒数
        public int getTimer()
        {
            // Milliseconds since startup truncated to int, unaffected by time scale.
            return (int)(Time.realtimeSinceStartup * 1000);
        }

        //当前时间(毫秒)
        public long getTime()
        {
            // Milliseconds since the Unix epoch in UTC, from the device clock.
            return (long)(DateTime.UtcNow - UnixStart).TotalMilliseconds;
        }

        //秒级时间戳转本地时间
        public DateTime ConvertIntDateTime(double seconds)
        {
            // Treats seconds as a count since the Unix epoch and returns it in the device's local
            // time zone.
            return UnixStart.AddSeconds(seconds).ToLocalTime();
        }

        //本地时间转秒级时间戳
        public int createByYMDHMS(int year, int month, int day, int hour, int minute, int second, int millisecond)
        {
            // The parts are read as device-local time, moved to UTC and counted in whole seconds
            // since the epoch; the int cast drops the millisecond part.
            DateTime t = new DateTime(year, month, day, hour, minute, second, millisecond, DateTimeKind.Local);
            return (int)(t.ToUniversalTime() - UnixStart).TotalSeconds;
        }
    }
}
