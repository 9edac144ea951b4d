/*
 * Adds item identity, display and expiry fields on top of every field it inherits from the
 * failed-forge state. The class only holds data.
 */
namespace NetSocket.Request
{
    // 锻造成功后的装备状态
    public class msg_eqp_forge_succ : msg_eqp_forge_failed
    {
        public bool clr_expire;
        public int flag;
        public int exatt;
        public int id;
        public int tpid;
        public int idx;
        public bool is_active;
        public int t_lvl;
        public int avatar_id;
        public int avatar_expire;
    }
}
