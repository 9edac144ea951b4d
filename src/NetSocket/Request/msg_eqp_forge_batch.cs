/*
 * Data holder for a batch forge result, holding its cost as a separate object.
 */
namespace NetSocket.Request
{
    // 批量锻造结果
    public class msg_eqp_forge_batch
    {
        public int flvl;
        public bool bnd;
        public bool clr_expire;
        public msg_eqp_forge_cost cost;
    }
}
