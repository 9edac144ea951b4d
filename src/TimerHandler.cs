/*
 * Plain field holder with no behaviour of its own.
 */
using System;

//APP计时器的一个计时任务，作为清除计时器时的句柄
public class TimerHandler
{
    public int interval;
    public long nextTm;
    public bool loop;
    public bool realTime;
    public Action fun;
}
