/*
 * Plain container for a page of published teams; no code here reads or fills it.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 已发布队伍列表的缓存
    public class team_published
    {
        public int res;
        public uint total_cnt;
        public uint idx_begin;
        public uint ltpid;
        public List<team_info> teaminfo;
    }
}
