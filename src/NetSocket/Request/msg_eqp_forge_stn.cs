/*
 * Plain field holder for one stone entry, with no behaviour.
 */
namespace NetSocket.Request
{
    // 镶嵌的宝石
    public class msg_eqp_forge_stn
    {
        public uint id;
        public uint tpid;
        public uint idx;
        public bool bnd;
        public bool is_active;
    }
}
