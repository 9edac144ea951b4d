/*
 * Data holder pairing a skill id with the extra level an equipment piece grants.
 */
namespace NetSocket.Request
{
    // 装备附加的技能等级
    public class eqp_add_skill_lvl
    {
        public uint skid;
        public uint sklvl;
    }
}
