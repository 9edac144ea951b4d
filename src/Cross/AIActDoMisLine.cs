/*
 * Works through one mission line: whenever no sub-act is running, it finds an accepted or
 * acceptable mission on that line and pushes an AIActDoMission for it.
 */
namespace Cross
{
    // AI行为：沿一条任务线自动做任务，当前任务完成后继续该线的下一个任务
    public class AIActDoMisLine : BaseMultiActAI
    {
        protected int _misline;
        protected uint _lastMis;

        public AIActDoMisLine(Variant par)
        {
            _par = par;
            _misline = par["misline"]._int;
        }

        // 该任务线上已接或可接的任务
        protected uint findMission()
        {
            // Accepted missions are searched before acceptable ones, so a mission already taken on
            // the line wins; the first match in each collection's iteration order is used.
            foreach (Variant mis in GameDataManager.missionData.misacept._uintdct.Values)
            {
                Variant conf = mis["configdata"];
                if (conf != null && conf.ContainsKey("misline") && conf["misline"]._int == _misline)
                {
                    return conf["id"]._uint;
                }
            }
            var acceptable = GameDataManager.missionData.acceptable_mis;
            for (int i = 0; i < acceptable.Count; i++)
            {
                Variant md = acceptable[i];
                if (md.ContainsKey("misline") && md["misline"]._int == _misline)
                {
                    return md["id"]._uint;
                }
            }
            return 0;
        }

        public override bool _onProcess()
        {
            uint misid = findMission();
            // Ending when the same mission id comes back stops the act from repeating it: if
            // mission 12 is still listed after its AIActDoMission returns, the line stops instead
            // of retrying 12.
            if (misid == 0 || misid == _lastMis)
            {
                return true;
            }
            _lastMis = misid;
            pushSubAct(new AIActDoMission(APP.createGroup("misid", misid)));
            return false;
        }
    }
}
