/*
 * Decodes a map update made of optional sections in fixed order: NPCs, links, block zones,
 * tmtrigs, kmtrigs, km_mid, then map state additions and removals. Each section starts with a
 * presence bit. A section is only read while more than one bit remains in the buffer, so a message
 * that ends early leaves the later sections unset. Block zones are read by read_zones twice, once
 * for additions and once for removals. All fields are positional, so the order of the blocks in
 * readbyte must match the sender exactly.
 */
using System.Collections.Generic;
using Cross;

namespace NetSocket.Request
{
    // 地图临时物件：NPC、传送点、阻挡区、副本触发器、地图状态。各部分有存在位
    [MessagePortalAttribute(50006)]
    public class s2c_add_npcs : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50006;

        /// <summary>
        /// Each list field stays null when its section is absent, so users must test for null and
        /// not only for an empty list.
        /// </summary>
        public List<NpcsInfo> npcs;
        public List<LinkInfo> links;
        public uint blockzone;
        public List<MapManager.BlockZone> bzadd;
        public List<MapManager.BlockZone> bzrmv;
        public List<Cross.tmtrigs> tmtrigs;
        public List<global::kmtrigs> kmtrigs;
        public uint km_mid;
        public List<NetSocket.Request.mapstatadd> mapstatadd;
        public List<NetSocket.Request.mapstatrmv> mapstatrmv;

        public s2c_add_npcs()
        {
            msg_type_ = 50006;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            // The && short-circuits, so when one bit or fewer remains the presence bit is not
            // consumed. Every following section meets the same guard and is skipped as well.
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                npcs = new List<NpcsInfo>();
                cnt = buff.read_uint(8);
                for (i = 0; i < cnt; ++i)
                {
                    NpcsInfo n = new NpcsInfo();
                    // Each NPC entry takes 56 bits: a 16-bit npc_id, an 8-bit nr, and 16 bits each
                    // for npc_x and npc_y.
                    n.npc_id = buff.read_uint(16);
                    n.nr = buff.read_uint(8);
                    n.npc_x = buff.read_uint(16);
                    n.npc_y = buff.read_uint(16);
                    npcs.Add(n);
                }
            }
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                links = new List<LinkInfo>();
                cnt = buff.read_uint(8);
                for (i = 0; i < cnt; ++i)
                {
                    LinkInfo l = new LinkInfo();
                    // Each link entry is three 16-bit fields, 48 bits in all.
                    l.x = buff.read_uint(16);
                    l.y = buff.read_uint(16);
                    l.goto_pos = buff.read_uint(16);
                    links.Add(l);
                }
            }
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                // The blockzone byte is followed by two zone lists in fixed order, additions first
                // and then removals. Swapping the two calls would swap bzadd and bzrmv.
                blockzone = buff.read_uint(8);
                bzadd = read_zones(buff);
                bzrmv = read_zones(buff);
            }
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                tmtrigs = new List<Cross.tmtrigs>();
                cnt = buff.read_uint(8);
                for (i = 0; i < cnt; ++i)
                {
                    Cross.tmtrigs t = new Cross.tmtrigs();
                    t.read(buff);
                    tmtrigs.Add(t);
                }
            }
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                kmtrigs = new List<global::kmtrigs>();
                cnt = buff.read_uint(8);
                for (i = 0; i < cnt; ++i)
                {
                    global::kmtrigs k = new global::kmtrigs();
                    k.read(buff);
                    kmtrigs.Add(k);
                }
            }
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                // On a fresh instance km_mid stays 0 when this section is absent.
                km_mid = buff.read_uint(16);
            }
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                mapstatadd = new List<NetSocket.Request.mapstatadd>();
                cnt = buff.read_uint(8);
                for (i = 0; i < cnt; ++i)
                {
                    NetSocket.Request.mapstatadd a = new NetSocket.Request.mapstatadd();
                    a.read(buff);
                    mapstatadd.Add(a);
                }
            }
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                mapstatrmv = new List<NetSocket.Request.mapstatrmv>();
                cnt = buff.read_uint(8);
                for (i = 0; i < cnt; ++i)
                {
                    NetSocket.Request.mapstatrmv r = new NetSocket.Request.mapstatrmv();
                    r.read(buff);
                    mapstatrmv.Add(r);
                }
            }
            return this;
        }

        /// <summary>
        /// Reads an 8-bit count and then that many zones of five 16-bit fields (80 bits each). For
        /// example, a count of 2 consumes 8 + 160 = 168 bits. The int casts cannot overflow,
        /// because each value is at most 65535. A count of zero returns an empty list.
        /// </summary>
        private static List<MapManager.BlockZone> read_zones(BitsArray buff)
        {
            List<MapManager.BlockZone> zones = new List<MapManager.BlockZone>();
            uint cnt = buff.read_uint(8);
            for (uint i = 0; i < cnt; ++i)
            {
                MapManager.BlockZone z = new MapManager.BlockZone();
                z.id = (int)buff.read_uint(16);
                z.left = (int)buff.read_uint(16);
                z.right = (int)buff.read_uint(16);
                z.top = (int)buff.read_uint(16);
                z.bottom = (int)buff.read_uint(16);
                zones.Add(z);
            }
            return zones;
        }
    }
}
