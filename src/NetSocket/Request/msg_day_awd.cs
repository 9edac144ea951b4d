/*
 * Data holder for a daily reward: the day, plus the normal and VIP lists of fetched ids.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 每日奖励
    public class msg_day_awd
    {
        public uint day;
        public List<uint> fetched;
        public List<uint> fetched_vip;
    }
}
