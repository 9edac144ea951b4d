/*
 * Data holder pairing a forge attribute id with its level.
 */
namespace NetSocket.Request
{
    // 锻造附加属性
    public class msg_eqp_forge_addition_att
    {
        public uint att_id;
        public uint att_lvl;
    }
}
