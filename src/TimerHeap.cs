/*
 * Schedules callbacks on a millisecond clock using a binary min-heap ordered by due time, then by
 * id. Adding a timer stores it both in the heap and in an id dictionary. Deleting removes only the
 * dictionary entry, and Tick discards heap entries whose id is gone when they reach the top. The
 * static wrapper runs one shared heap on a Stopwatch started at class load, so times count from
 * then. Tick must be called regularly for anything to fire.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Mogo.Util;

/// <summary>
/// 按真实时间（毫秒）触发的计时器堆，由 GameManager 每帧 Tick。
/// AddTimer(start, interval, handler)：start 毫秒后第一次触发，interval 大于 0 时之后每隔 interval 毫秒重复。
/// 同一时刻到期的计时器按加入的先后触发。
/// </summary>
public class TimerHeap
{
    /// <summary>
    /// 计时器堆本身，按给定的时钟（毫秒）触发；TimerHeap 用真实时间，FrameTimerHeap 用游戏时间。
    /// </summary>
    public class Heap
    {
        private readonly Func<ulong> m_now;
        private readonly string m_name;

        public Heap(Func<ulong> now, string name)
        {
            m_now = now;
            m_name = name;
        }

        private class TimerData
        {
            public uint id;
            public ulong nextTick;
            public int interval;
            public Action handler;
        }

        /// <summary>
        /// Ids start at 1, so AddTimer never returns 0.
        /// </summary>
        private uint m_nextTimerId = 0;
        private readonly List<TimerData> m_heap = new List<TimerData>();
        private readonly Dictionary<uint, TimerData> m_timers = new Dictionary<uint, TimerData>();

        public uint AddTimer(uint start, int interval, Action handler)
        {
            TimerData data = new TimerData();
            data.id = ++m_nextTimerId;
            // The due time is relative to the clock at the moment the timer is added.
            data.nextTick = m_now() + start;
            data.interval = interval;
            data.handler = handler;
            m_timers[data.id] = data;
            push(data);
            return data.id;
        }

        public void DelTimer(uint timerId)
        {
            // Removal is lazy: the heap entry stays until popped. This means deleting from inside
            // a handler works, even for the running timer itself.
            m_timers.Remove(timerId);
        }

        public void Tick()
        {
            ulong tick = m_now();
            while (m_heap.Count > 0 && m_heap[0].nextTick <= tick)
            {
                TimerData data = pop();
                if (!m_timers.ContainsKey(data.id))
                {
                    continue;
                }
                // A repeating timer is rescheduled before its handler runs, so the handler can
                // delete it.
                if (data.interval > 0)
                {
                    // The interval is added to the previous due time, not the current clock, so a
                    // late Tick catches up. With interval 100, due time 1000 and clock 1350, one
                    // call fires it at 1000, 1100, 1200 and 1300.
                    data.nextTick += (ulong)data.interval;
                    push(data);
                }
                else
                {
                    m_timers.Remove(data.id);
                }
                try
                {
                    data.handler();
                }
                catch (Exception ex)
                {
                    // A throwing handler is logged, and the loop continues with the next due
                    // timer.
                    LoggerHelper.Except(ex, m_name + " timer " + data.id);
                }
            }
        }

        private static bool earlier(TimerData a, TimerData b)
        {
            // Ties on due time go to the lower id, which is the timer added earlier.
            return a.nextTick < b.nextTick || (a.nextTick == b.nextTick && a.id < b.id);
        }

        private void push(TimerData data)
        {
            m_heap.Add(data);
            int hole = m_heap.Count - 1;
            // Sift up: parents later than the new entry move down into the hole until the entry's
            // slot is found.
            while (hole > 0)
            {
                int parent = (hole - 1) / 2;
                if (!earlier(data, m_heap[parent]))
                {
                    break;
                }
                m_heap[hole] = m_heap[parent];
                hole = parent;
            }
            m_heap[hole] = data;
        }

        private TimerData pop()
        {
            TimerData top = m_heap[0];
            // The last element is removed and re-placed from the root downward, moving the earlier
            // child up at each step.
            TimerData last = m_heap[m_heap.Count - 1];
            m_heap.RemoveAt(m_heap.Count - 1);
            int count = m_heap.Count;
            if (count > 0)
            {
                int hole = 0;
                while (true)
                {
                    int child = hole * 2 + 1;
                    if (child >= count)
                    {
                        break;
                    }
                    if (child + 1 < count && earlier(m_heap[child + 1], m_heap[child]))
                    {
                        child++;
                    }
                    if (!earlier(m_heap[child], last))
                    {
                        break;
                    }
                    m_heap[hole] = m_heap[child];
                    hole = child;
                }
                m_heap[hole] = last;
            }
            return top;
        }
    }

    private static readonly Stopwatch m_stopWatch = Stopwatch.StartNew();
    private static readonly Heap m_timerHeap = new Heap(() => (ulong)m_stopWatch.ElapsedMilliseconds, "TimerHeap");

    public static uint AddTimer(uint start, int interval, Action handler)
    {
        return m_timerHeap.AddTimer(start, interval, handler);
    }

    public static void DelTimer(uint timerId)
    {
        m_timerHeap.DelTimer(timerId);
    }

    public static void Tick()
    {
        m_timerHeap.Tick();
    }
}
