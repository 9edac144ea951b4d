/*
 * Data holder for a forge's cost: the forge count, gold, changed item counts and removed ids.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 锻造消耗
    public class msg_eqp_forge_cost
    {
        public uint frgcnt;
        public uint gold;
        public List<msg_cost_itms> modcnts;
        public List<uint> rmvids;
    }
}
