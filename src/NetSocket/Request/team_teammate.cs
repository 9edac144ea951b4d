/*
 * Holds one team member. read fills only the first nine fields from the buffer; carrlvl, eqp, idx,
 * isFaraway and data are left for other code to set.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 队伍成员
    public class team_teammate
    {
        public uint cid;
        public string name;
        public uint carr;
        public uint sex;
        public uint camp;
        public uint level;
        public uint vip;
        public uint combat;
        public bool online;
        public uint carrlvl;
        public List<EquipInfo> eqp;
        public int idx;
        public bool isFaraway;
        /// <summary>
        /// Holds a full profile reply object that read never assigns.
        /// </summary>
        public s2c_query_ply_info_res data;

        public void read(BitsArray buff)
        {
            cid = buff.read_uint(32);
            name = buff.read_str();
            carr = buff.read_uint(8);
            sex = buff.read_uint(8);
            camp = buff.read_uint(8);
            level = buff.read_uint(16);
            vip = buff.read_uint(8);
            combat = buff.read_uint(32);
            online = buff.read_bool();
        }
    }
}
