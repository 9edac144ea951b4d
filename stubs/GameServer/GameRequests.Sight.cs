// Stand-in for the game's TCP game server: which characters see each other, i.e. the characters on the same map and line and in no level.
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

namespace GameServer
{
    public partial class GameRequests
    {
        // the characters that come into view, as s2c_player_enter_zone reads them
        class PlayerEnterZone : s2c_player_enter_zone
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(plys == null ? 0u : (uint)plys.Count, 8);
                if (plys != null)
                {
                    foreach (RemotePlayerInfo p in plys)
                    {
                        b.write_uint(p.iid, 16);
                        b.write_uint(p.cid, 32);
                        b.write_str(p.name);
                        b.write_uint(p.carr, 4);
                        b.write_uint(p.sex, 2);
                        b.write_uint(p.camp, 4);
                        b.write_uint((uint)p.pos.x, 16);
                        b.write_uint((uint)p.pos.z, 16);
                        b.write_uint(p.vip, 8);
                        b.write_uint(p.clanid, 32);
                        b.write_str(p.clanname);
                    }
                }
                return Rpc(this, 54, b);
            }
        }

        static RemotePlayerInfo SightInfo(ServerState.Role r)
        {
            return new RemotePlayerInfo { iid = r.cid, cid = r.cid, name = r.info.name, carr = r.info.carr, sex = r.info.sex, camp = r.info.camp, pos = new Vector3(r.x, 0f, r.y) };
        }

        // The online characters that see r where it is now.
        List<ServerState.Role> InSightOf(ServerState.Role r)
        {
            List<ServerState.Role> seen = new List<ServerState.Role>();
            foreach (uint cid in m_State.Online())
            {
                ServerState.Role o = m_State.RoleOf(cid);
                if (o != null && o != r && o.level == 0 && r.level == 0 && o.mapid == r.mapid && o.line == r.line)
                {
                    seen.Add(o);
                }
            }
            return seen;
        }

        // r has come (or moved) into the others' view: they learn where it is; a newcomer also learns who is there.
        public void ComeIntoSight(ServerState.Role r, bool newcomer)
        {
            lock (m_State.Lock)
            {
                PlayerEnterZone others = new PlayerEnterZone { plys = new List<RemotePlayerInfo>() };
                PlayerEnterZone me = new PlayerEnterZone { plys = new List<RemotePlayerInfo> { SightInfo(r) } };
                foreach (ServerState.Role o in InSightOf(r))
                {
                    m_State.SendTo(o.cid, me);
                    others.plys.Add(SightInfo(o));
                }
                if (newcomer && others.plys.Count > 0)
                {
                    m_State.SendTo(r.cid, others);
                }
            }
        }

        // r leaves the others' view (it leaves the game or the map).
        public void LeaveSight(ServerState.Role r)
        {
            lock (m_State.Lock)
            {
                s2c_sprite_leave_zone leave = new SpriteLeaveZone { iidary = new List<uint> { r.cid } };
                foreach (ServerState.Role o in InSightOf(r))
                {
                    m_State.SendTo(o.cid, leave);
                }
            }
        }

        // ---- replies of this part, written the way the game's classes read them ----

        class SpriteLeaveZone : s2c_sprite_leave_zone
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(iidary == null ? 0u : (uint)iidary.Count, 16);
                if (iidary != null)
                    foreach (uint e in iidary)
                        bita.write_uint(e, 16);
                return Rpc(this, 56, bita);
            }
        }
    }
}
