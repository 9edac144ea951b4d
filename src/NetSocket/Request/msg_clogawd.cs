/*
 * Data holder for consecutive-login reward counters and the fetched state.
 */
namespace NetSocket.Request
{
    // 连续登录奖励
    public class msg_clogawd
    {
        public uint ccnt;
        public uint tccnt;
        public uint fetched;
    }
}
