/*
 * Data holder for equipment state after a failed forge, including an optional extra attribute.
 */
namespace NetSocket.Request
{
    // 锻造失败后的装备状态
    public class msg_eqp_forge_failed
    {
        public int flvl;
        public bool bnd;
        public int fp;
        public int fpt;
        public int fh;
        public msg_eqp_forge_addition_att addition_att;
    }
}
