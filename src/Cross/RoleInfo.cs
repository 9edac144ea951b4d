/*
 * Holds the main character's data as public fields on top of BaseAttrInfo, plus helpers that
 * derive values from them. GetCarrName builds a language-pack key, and getChecksData copies
 * selected fields into a Variant for condition checks. IsInRange measures from the live
 * PlayController transform, not from any stored position. UpdateEqp must be called after the
 * inherited eqp list changes: it resets and rebuilds the appearance ids and equipment totals from
 * that list, then refreshes the two edu flags.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cross
{
    /// <summary>
    /// 主角的全部数据
    /// </summary>
    public class RoleInfo : BaseAttrInfo
    {
        //基本信息
        public uint cid;
        public int carr;                    //职业
        public uint carrlvl;                //转职等级
        public uint sex;
        public uint camp;                   //阵营
        public uint level;
        public uint level_;                 //显示用等级
        public int joblvl;
        public uint line;                   //线路
        public uint map_id;
        public int lvlsideid;               //副本中的阵营
        public uint worldlvl;               //世界等级
        public long serverTime;             //收到数据时的服务器时间(毫秒)

        //经验与货币
        public long exp;
        public long max_exp_;
        public uint gold;
        public int yb;
        public int bndyb;
        public int skexp;                   //技能经验
        public int lotexpt;
        public uint batpt;
        public uint combpt;                 //战斗力
        public int agry;                    //怒气

        //帮派/婚姻/vip
        public uint clanid;
        /// <summary>
        /// Starts empty rather than null, so reading the name needs no null check.
        /// </summary>
        public string clanname = string.Empty;
        public uint mate_cid;
        public uint vip;
        public bool isVip;
        public bool prepo;                  //可以远程打开仓库

        //爵位/成就/任务
        public uint noblv;
        public bool nobshow;                //显示爵位
        public List<uint> achs;
        public Variant misacept;            //已接任务
        public uint cur_mission_id;
        public List<msg_rmis_tar> rmistar;
        public uint cdol_tm;                //今日累计在线(秒)
        public uint cdol_tm_old;
        public uint pk_state;
        public uint shield;

        //外观
        public int clothing;
        public int weapon_right_;
        public int BaoBao_id;
        public bool isEduCloth;
        public bool isEduWeapon;
        public bool isPanda;                //宝宝变身状态

        //装备统计
        public uint eqp_flvl_total_lvl;
        public uint eqp_fh_total_lvl;
        public uint eqp_stone_total_lvl;

        //一级属性
        public int str;
        public int agi;
        public int con;
        public int inte;

        //二级属性
        public int atk;
        public int atk_min;
        public int atk_max;
        public int atk_add;
        public int atk_mul;
        public int atk_min_mul;
        public int atk_max_mul;
        public int atk_rate;
        public int matk;
        public int matk_mul;
        public int matk_rate;
        public int matk_rate_add;
        public int def;
        public int def_mul;
        public int mdef;
        public int mdef_mul;
        public int hp_mul;
        public int exatk;
        public int mexatk;
        public int miss_rate;
        public int mmiss_rate;
        public int mmiss_rate_add;
        public int exper_add;
        public int mexper_add;
        public int direct_add_all_atk;
        public int direct_sub_all_atk_bak;
        public int direct_sub_atker_atk;
        public int direct_sub_def;
        public int extra_add_all_atk_val;

        /// <summary>
        /// 职业名: 语言包 carr_阵营_职业_转职等级
        /// </summary>
        public string GetCarrName(uint camp, uint carr, uint carrlvl)
        {
            // The parameters shadow the fields of the same names, so any role's values can be
            // passed; camp 1, carr 2, carrlvl 0 look up key "carr_1_2_0" in the "carr" group.
            return SystemManager.database.GetLanguagePark("carr", "carr_" + camp + "_" + carr + "_" + carrlvl);
        }

        /// <summary>
        /// 条件检查(attchk)用的属性
        /// </summary>
        public Variant getChecksData()
        {
            // Builds a new node on each call, so callers may change it; each field becomes a value
            // node through Variant's implicit conversions.
            Variant data = new Variant();
            data["level"] = level;
            data["carr"] = carr;
            data["carrlvl"] = carrlvl;
            data["camp"] = camp;
            data["sex"] = sex;
            data["vip"] = vip;
            data["noblv"] = noblv;
            data["joblvl"] = joblvl;
            data["clanid"] = clanid;
            data["combpt"] = combpt;
            return data;
        }

        /// <summary>
        /// 主角是否在目标点附近
        /// </summary>
        public bool IsInRange(Vector3 pos, float range)
        {
            // With no PlayController instance the role counts as out of range.
            if (PlayController.Instance == null)
            {
                return false;
            }
            Vector3 cur = PlayController.Instance.transform.position;
            float dx = cur.x - pos.x;
            float dz = cur.z - pos.z;
            // Compares squared distances on the x/z plane only, so height is ignored and no square
            // root is needed; dx 3, dz 4 and range 5 give 25 <= 25, which is in range.
            return dx * dx + dz * dz <= range * range;
        }

        public void SetPandaState(bool panda)
        {
            isPanda = panda;
        }

        /// <summary>
        /// 身上装备变化后, 重算外观和装备统计
        /// </summary>
        public void UpdateEqp()
        {
            // Resetting before the loop stops an emptied slot from keeping its old id or adding to
            // the totals.
            weapon_right_ = 0;
            clothing = 0;
            BaoBao_id = 0;
            eqp_flvl_total_lvl = 0;
            eqp_fh_total_lvl = 0;
            eqp_stone_total_lvl = 0;
            if (eqp == null)
            {
                // Returning here leaves isEduCloth and isEduWeapon at their previous values.
                return;
            }
            for (int i = 0; i < eqp.Count; i++)
            {
                EquipInfo item = eqp[i];
                int pos = LoadConfigManager.svrItemConfig.getEqpPosByTpid(item.tpid);
                // A nonzero avatar_id replaces the template id for display; e.g. tpid 1001 with
                // avatar_id 0 shows 1001, and avatar_id 2002 would show 2002.
                int show = item.avatar_id > 0 ? (int)item.avatar_id : (int)item.tpid;
                //武器
                if (pos == 6)
                {
                    weapon_right_ = show;
                }
                //衣服
                else if (pos == 3)
                {
                    clothing = show;
                }
                else if (pos == 12)
                {
                    // This slot stores the raw tpid and ignores avatar_id.
                    BaoBao_id = (int)item.tpid;
                }
                // The flvl and fh of every worn item are summed, whatever its slot.
                eqp_flvl_total_lvl += item.flvl;
                eqp_fh_total_lvl += item.fh;
                if (item.stn != null)
                {
                    for (int j = 0; j < item.stn.Count; j++)
                    {
                        // Each inlaid stone adds the lvl from its config's conf entry; a stone
                        // whose config lacks that entry adds nothing.
                        Variant stnConf = LoadConfigManager.svrItemConfig.get_item_conf(item.stn[j].tpid);
                        if (stnConf != null && stnConf.ContainsKey("conf") && stnConf["conf"].ContainsKey("lvl"))
                        {
                            eqp_stone_total_lvl += stnConf["conf"]["lvl"]._uint;
                        }
                    }
                }
            }
            // Each flag is false when the inherited edu object is absent or not active.
            isEduCloth = edu_equip != null && edu_equip.is_active;
            isEduWeapon = edu_weapon != null && edu_weapon.is_active;
        }
    }
}
