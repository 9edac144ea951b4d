/*
 * Runs an AI act as a stack of sub-acts. process first lets _checkEnviroment adjust the stack,
 * then steps the top sub-act, activating it once, until that sub-act reports done. Only when the
 * stack is empty does the act's own _onProcess run, and it may push new sub-acts and return false
 * to keep going. Event hooks are forwarded to the top sub-act only.
 */
using System.Collections.Generic;

namespace Cross
{
    // 由多个子行为组成的AI行为：子行为后进先出，全部完成后才执行自身逻辑
    public class BaseMultiActAI : BaseAI
    {
        protected List<BaseAI> _subActs = new List<BaseAI>();
        protected BaseAI _curSubAct;

        /// <summary>
        /// The pushed act becomes current at once even if another sub-act was running; that one
        /// resumes after this one finishes.
        /// </summary>
        public void pushSubAct(BaseAI act)
        {
            _subActs.Add(act);
            _curSubAct = act;
        }

        // 中止当前子行为
        public void _stopCurAct()
        {
            // On an empty stack nothing is removed and current stays null; otherwise the new top
            // of the stack becomes current.
            if (_subActs.Count > 0)
            {
                _subActs.RemoveAt(_subActs.Count - 1);
            }
            _curSubAct = _subActs.Count > 0 ? _subActs[_subActs.Count - 1] : null;
        }

        public override bool process()
        {
            _checkEnviroment();
            if (_curSubAct != null)
            {
                BaseAI act = _curSubAct;
                if (!act.isActived)
                {
                    act.isActived = true;
                    act.active();
                }
                if (act.process())
                {
                    _subActs.Remove(act);
                    _curSubAct = _subActs.Count > 0 ? _subActs[_subActs.Count - 1] : null;
                    _onSubActFinish();
                }
                // While a sub-act exists this act never reports done, not even on the call where
                // its last sub-act finishes; _onProcess runs on the following call.
                return false;
            }
            return _onProcess();
        }

        // 执行前检查环境，可在此压入前置子行为
        public virtual void _checkEnviroment()
        {
        }

        // 没有子行为时执行，返回true表示结束
        public virtual bool _onProcess()
        {
            return true;
        }

        public virtual void _onSubActFinish()
        {
        }

        public override void onReachPos()
        {
            if (_curSubAct != null)
            {
                _curSubAct.onReachPos();
            }
        }

        public override void onKillMon(int monid)
        {
            if (_curSubAct != null)
            {
                _curSubAct.onKillMon(monid);
            }
        }

        public override void onAcceptMis(uint misid, bool suc)
        {
            if (_curSubAct != null)
            {
                _curSubAct.onAcceptMis(misid, suc);
            }
        }

        public override void onCommitMis(uint misid, bool suc)
        {
            if (_curSubAct != null)
            {
                _curSubAct.onCommitMis(misid, suc);
            }
        }

        public override void onLvlErr(int errCode)
        {
            if (_curSubAct != null)
            {
                _curSubAct.onLvlErr(errCode);
            }
        }
    }
}
