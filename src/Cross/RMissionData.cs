/*
 * Keeps the daily ring-mission (rmis) config and the player's progress on each rmis, and sends the
 * client requests that change it. InitRmisData indexes the mission config's "rmis" array by id
 * into _rmisDesc, and it has to run before OnRmisRes, which reads that table to fill each record's
 * type and appgoal. OnRmisRes replaces one _playerRmis record per rmis in the server message, then
 * tells the player's mission object which rmis changed. The query methods read the two tables and
 * return null, 0 or false for ids missing from either one. AcceptRmis and RefreshQualRmis only
 * send c2s_rmis messages; the tables change only when the server replies.
 */
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;

namespace Cross
{
    /// <summary>
    /// 日常环任务(rmis)数据
    /// 配置 rmis: id, tp(类型), dalycnt(每日环数), addper(每完成一环奖励增加的百分比)
    /// 玩家数据: id(rmis), misid(当前品质的任务), qual, fincnt, freecnt ...
    /// </summary>
    public class RMissionData
    {
        /// <summary>
        /// Config row for each rmis id, rebuilt from scratch by InitRmisData.
        /// </summary>
        protected Dictionary<int, Variant> _rmisDesc = new Dictionary<int, Variant>();
        /// <summary>
        /// Player records keyed by rmis id, each a dictionary node built in OnRmisRes with id,
        /// misid, qual, fincnt, freecnt, type and appgoal.
        /// </summary>
        protected Dictionary<int, Variant> _playerRmis = new Dictionary<int, Variant>();

        /// <summary>
        /// Values for c2s_rmis.tp that tell the server which operation the message carries.
        /// </summary>
        public const uint TP_ACCEPT = 1;
        public const uint TP_REFRESH_QUAL = 2;

        /// <summary>
        /// 数组里是否有该日常任务
        /// </summary>
        public static bool IsArrayHasValue(List<Variant> array, int rmis)
        {
            if (array == null)
            {
                return false;
            }
            // Reading "id" from a plain value node yields null, so a bare id falls back to the
            // element itself, and a null element is skipped; e.g. [{id:5}, 7] matches both rmis 5
            // and rmis 7.
            for (int i = 0; i < array.Count; i++)
            {
                //已接的日常任务信息{id,...}或只是日常任务编号
                Variant id = array[i] != null && array[i]["id"] != null ? array[i]["id"] : array[i];
                if (id != null && id._int == rmis)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 任务配置加载后整理日常任务配置
        /// </summary>
        public void InitRmisData()
        {
            // Clearing first means a reload drops ids that left the config, and a missing config
            // leaves the table empty; a repeated id keeps its last row.
            _rmisDesc.Clear();
            Variant conf = LoadConfigManager.svrMissionConfig.conf;
            if (conf == null || !conf.ContainsKey("rmis"))
            {
                return;
            }
            List<Variant> arr = conf["rmis"]._arr;
            for (int i = 0; i < arr.Count; i++)
            {
                _rmisDesc[arr[i]["id"]._int] = arr[i];
            }
        }

        public Variant GetRmisDesc(int rmis)
        {
            Variant desc;
            _rmisDesc.TryGetValue(rmis, out desc);
            return desc;
        }

        public int GetRmisType(int rmis)
        {
            Variant desc = GetRmisDesc(rmis);
            return desc != null ? desc["tp"]._int : 0;
        }

        public Variant GetPlayerRmisInfo(int rmis)
        {
            Variant info;
            _playerRmis.TryGetValue(rmis, out info);
            return info;
        }

        /// <summary>
        /// 今天还能接(环数没做满)
        /// </summary>
        public bool IsRmisCanAccept(int rmis)
        {
            Variant desc = GetRmisDesc(rmis);
            if (desc == null)
            {
                return false;
            }
            Variant info = GetPlayerRmisInfo(rmis);
            int fincnt = info != null ? info["fincnt"]._int : 0;
            // A player with no record counts as 0 finished, so with dalycnt 10 the rmis can be
            // accepted until fincnt reaches 10.
            return fincnt < desc["dalycnt"]._int;
        }

        /// <summary>
        /// 当前品质对应的任务
        /// </summary>
        public uint GetPlayerRmisCurrQualMis(uint rmis)
        {
            Variant info = GetPlayerRmisInfo((int)rmis);
            return info != null ? info["misid"]._uint : 0;
        }

        /// <summary>
        /// 当前任务已接的日常任务
        /// </summary>
        public List<Variant> GetPlayerAcceptedRmis()
        {
            List<Variant> ret = new List<Variant>();
            // Keeps only records whose current misid the mission data reports as accepted; the
            // records are returned as shared references, not copies.
            foreach (Variant info in _playerRmis.Values)
            {
                if (GameDataManager.missionData.is_accepted_mis(info["misid"]._uint))
                {
                    ret.Add(info);
                }
            }
            return ret;
        }

        public Variant GetAppawdRmis(int misid)
        {
            return LoadConfigManager.svrMissionConfig.get_mis_appawd((uint)misid);
        }

        /// <summary>
        /// 环数带来的奖励加成(百分比)
        /// </summary>
        public int GetRmisAppwdExp(int rmis, uint misid)
        {
            Variant desc = GetRmisDesc(rmis);
            Variant info = GetPlayerRmisInfo(rmis);
            if (desc == null || info == null || !desc.ContainsKey("addper"))
            {
                return 0;
            }
            // The bonus grows linearly with finished rings, e.g. fincnt 3 and addper 5 give 15.
            return info["fincnt"]._int * desc["addper"]._int;
        }

        /// <summary>
        /// 按日常配置(dalyrep: rmis 列表)找出当前的日常任务
        /// </summary>
        public Variant getRmisData(Variant dalyrep)
        {
            if (dalyrep == null || !dalyrep.ContainsKey("rmis") || PlayerManager.Instance == null)
            {
                return null;
            }
            // The rmis field is split on commas, so "101,102" is passed on as ["101","102"] for
            // the mission object to resolve.
            return PlayerManager.Instance.mission.getRmisData(dalyrep["rmis"]._str.Split(','));
        }

        public void AcceptRmis(uint rmis)
        {
            c2s_rmis msg = new c2s_rmis();
            msg.tp = TP_ACCEPT;
            msg.rmis = rmis;
            // Only a request; local state changes when the server answers with s2c_rmis_res.
            NetworkManager.ClientHandle.Send(msg);
        }

        /// <summary>
        /// 刷新任务品质 misid: 当前任务, maxqual: 刷到的最高品质
        /// </summary>
        public void RefreshQualRmis(uint rmis, uint misid, uint maxqual)
        {
            c2s_rmis msg = new c2s_rmis();
            msg.tp = TP_REFRESH_QUAL;
            msg.rmis = rmis;
            msg.misid = misid;
            msg.qual = maxqual;
            NetworkManager.ClientHandle.Send(msg);
        }

        /// <summary>
        /// 当前品质的奖励配置(appawd: id, qual_grp, 刷新花费 ryb/rbndyb/rgld)和品质、免费刷新次数
        /// </summary>
        protected Variant GetAppgoal(int rmis, msg_rmis r)
        {
            Variant desc = GetRmisDesc(rmis);
            // The rmis row's appawd id picks the reward config; if either lookup fails, appgoal
            // holds only qual and freecnt.
            Variant awd = desc != null ? LoadConfigManager.svrMissionConfig.get_mis_appawd(desc["appawd"]._uint) : null;
            Variant appgoal = new Variant();
            if (awd != null)
            {
                foreach (string key in awd.StrKeys)
                {
                    // Child nodes are assigned, not cloned, so appgoal shares them with the
                    // mission config.
                    appgoal[key] = awd[key];
                }
            }
            appgoal["qual"] = r.qual;
            appgoal["freecnt"] = r.freecnt;
            return appgoal;
        }

        /// <summary>
        /// 日常任务信息改变
        /// </summary>
        public void OnRmisRes(s2c_rmis_res data)
        {
            if (data.rmis == null)
            {
                return;
            }
            for (int i = 0; i < data.rmis.Count; i++)
            {
                msg_rmis r = data.rmis[i];
                // Each update builds a fresh node and replaces the old record, so no field from an
                // earlier message carries over.
                Variant info = new Variant();
                info["id"] = r.id;
                info["misid"] = r.misid;
                info["qual"] = r.qual;
                info["fincnt"] = r.fincnt;
                info["freecnt"] = r.freecnt;
                // type and appgoal come from _rmisDesc when the message arrives; if InitRmisData
                // has not run yet, type is 0 and appgoal holds only qual and freecnt.
                info["type"] = GetRmisType((int)r.id);
                info["appgoal"] = GetAppgoal((int)r.id, r);
                _playerRmis[(int)r.id] = info;
                // Without a PlayerManager the record is still stored, but no change notification
                // goes out.
                if (PlayerManager.Instance != null)
                {
                    //按这个悬赏的种类(tp 3 日常环任务, 2 支线悬赏)
                    if (info["type"]._int == Mission.RJ_RMISSION)
                    {
                        PlayerManager.Instance.mission.PlayerRjRmisChanged(info["id"]._uint);
                    }
                    else
                    {
                        PlayerManager.Instance.mission.PlayerRmisChanged(info["id"]._uint);
                    }
                }
            }
        }
    }
}
