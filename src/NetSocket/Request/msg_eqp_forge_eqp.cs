/*
 * Plain pair of an equipment id and its flvl, with no behaviour.
 */
namespace NetSocket.Request
{
    // 锻造前后的装备
    public class msg_eqp_forge_eqp
    {
        public uint id;
        public uint flvl;
    }
}
