/*
 * Base for AI states; subclasses set _par and override process.
 */
using UnityEngine;
using Cross;

// AI任务基类
public class AIStateBase
{
    protected Variant _par;		// 动作参数

    public AIStateBase()
    {
    }

    // 每帧调用
    public virtual void process()
    {
    }
}
