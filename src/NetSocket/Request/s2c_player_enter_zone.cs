/*
 * Decodes a batch of other players entering view or updating position. It reads an 8-bit count,
 * then one record per player, each copied into a RemotePlayerInfo. Name and clan name are strings,
 * so records differ in length and each must be read completely before the next one starts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NetSocket.Request
{
    // 其他玩家进入视野(已在视野内的: 位置更新)
    [MessagePortalAttribute(50054)]
    public class s2c_player_enter_zone : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50054;

        public List<RemotePlayerInfo> plys;

        public s2c_player_enter_zone()
        {
            msg_type_ = 50054;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            plys = new List<RemotePlayerInfo>();
            uint cnt = buff.read_uint(8);
            for (uint i = 0; i < cnt; ++i)
            {
                RemotePlayerInfo p = new RemotePlayerInfo();
                p.iid = buff.read_uint(16);
                p.cid = buff.read_uint(32);
                p.name = buff.read_str();
                p.carr = buff.read_uint(4);
                p.sex = buff.read_uint(2);
                p.camp = buff.read_uint(4);
                // Map x and y arrive as 16-bit unsigned values and become a ground-plane Vector3:
                // y goes into the z component and height is 0. For example, x=120 and y=45 give
                // (120, 0, 45).
                float x = buff.read_uint(16);
                float y = buff.read_uint(16);
                p.pos = new Vector3(x, 0f, y);
                p.vip = buff.read_uint(8);
                p.clanid = buff.read_uint(32);
                p.clanname = buff.read_str();
                plys.Add(p);
            }
            return this;
        }
    }
}
