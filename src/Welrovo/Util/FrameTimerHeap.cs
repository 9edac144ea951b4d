using System;

namespace Welrovo.Util
{
    /// <summary>
    /// 按游戏帧时间（UnityEngine.Time.time，毫秒）触发的计时器堆，由 GameManager 每帧 Tick。
    /// AddTimer(start, interval, handler)：start 毫秒后第一次触发，interval 大于 0 时之后每隔 interval 毫秒重复。
    /// 同一时刻到期的计时器按加入的先后触发。
    /// </summary>
    public class FrameTimerHeap
    {
        private static readonly TimerHeap.Heap m_timerHeap = new TimerHeap.Heap(() => (ulong)(UnityEngine.Time.time * 1000f), "FrameTimerHeap");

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
}
