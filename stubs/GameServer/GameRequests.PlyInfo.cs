// Stand-in for the game's TCP game server: the character's own attributes (hp, exp, level, remote warehouse), from config/carr_lvl.cxml for its job and level.
using System.Xml;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        // Exp the server gives: added to the character's, which is told.
        public void GiveExp(ServerState.Role r, long exp)
        {
            r.exp += exp;
            SendPlyInfo(r);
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
                m_State.SendTo(r.cid, new s2c_ply_info { level = r.info.lvl, hp = hp, max_hp = hp, exp = r.exp, max_exp = row != null ? Attr(row, "exp") : 0, prepo = r.prepo });
            }
        }
    }
}
