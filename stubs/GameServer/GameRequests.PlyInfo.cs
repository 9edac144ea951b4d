// Stand-in for the game's TCP game server: the character's own attributes (hp, exp, level, remote warehouse), from config/carr_lvl.cxml for its job and level.
using System.Xml;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        // the character's own attributes, as s2c_player_detail_info reads them
        class PlayerDetailInfo : s2c_player_detail_info
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(level, 16);
                b.write_int(hp, 32);
                b.write_int(max_hp, 32);
                b.write_uint((uint)exp, 32);
                b.write_uint((uint)max_exp, 32);
                b.write_bool(prepo);
                return Rpc(this, 52, b);
            }
        }

        // The character's hp is full (nothing hurts a character here); the exp a level needs is the row's exp.
        public void SendPlyInfo(ServerState.Role r)
        {
            lock (m_State.Lock)
            {
                XmlElement row = null;
                LoadFight();
                XmlDocument carr = m_CarrLvl;
                if (carr != null)
                {
                    foreach (XmlElement e in carr.DocumentElement.GetElementsByTagName("carr"))
                    {
                        if (Attr(e, "id") == r.info.carr && Attr(e, "lvl") <= r.info.lvl && e.HasAttribute("hp") && (row == null || Attr(e, "lvl") > Attr(row, "lvl")))
                        {
                            row = e;
                        }
                    }
                }
                int hp = row != null ? (int)Attr(row, "hp") : 0;
                m_State.SendTo(r.cid, new PlayerDetailInfo { level = r.info.lvl, hp = hp, max_hp = hp, exp = r.exp, max_exp = row != null ? Attr(row, "exp") : 0, prepo = r.prepo });
            }
        }

        // The character gains exp: every exp the server gives comes here.
        public void GiveExp(ServerState.Role r, long exp)
        {
            r.exp += exp;
            SendPlyInfo(r);
        }
    }
}
