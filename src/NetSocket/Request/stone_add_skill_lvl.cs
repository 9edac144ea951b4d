/*
 * Holds one skill id and level pair and has no read logic.
 */
namespace NetSocket.Request
{
    // 宝石附加的技能等级
    public class stone_add_skill_lvl
    {
        public uint skid;
        public uint sklvl;
    }
}
