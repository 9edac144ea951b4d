/*
 * Base for AI acts. process finishes immediately by default, and every event hook is an empty
 * virtual method for subclasses to override.
 */
namespace Cross
{
    // AI行为基类：由AImgr逐帧驱动，process返回true表示行为结束
    public class BaseAI
    {
        protected Variant _par;     // 动作参数
        /// <summary>
        /// BaseMultiActAI sets this before calling active on a sub-act, so active runs only once
        /// per act.
        /// </summary>
        public bool isActived;

        // 行为开始执行时调用一次
        public virtual void active()
        {
        }

        // 每帧调用，返回true表示结束
        public virtual bool process()
        {
            return true;
        }

        // 寻路到达目标点
        public virtual void onReachPos()
        {
        }

        // 击杀了怪物
        public virtual void onKillMon(int monid)
        {
        }

        public virtual void ChangeTarget(int iid = 0)
        {
        }

        public virtual void onAcceptMis(uint misid, bool suc)
        {
        }

        public virtual void onCommitMis(uint misid, bool suc)
        {
        }

        public virtual void onLvlErr(int errCode)
        {
        }
    }
}
