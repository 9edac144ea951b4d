// Stand-in for the game's servers: what a character holds in the social part (team settings, the welcome mail).
using System.Collections.Generic;
using NetSocket.Request;

namespace GameServer
{
    public partial class ServerState
    {
        // the mail every new character finds in its box, with its attached item
        public string WelcomeTitle = "欢迎";
        public string WelcomeMsg = "欢迎来到江湖, 送上一份见面礼.";
        public uint WelcomeItem = 102;
        public uint WelcomeCnt = 2;

        // a room players gather in before a multi-player level
        public class Room
        {
            public uint room;
            public uint rid;
            public uint owner;
            public uint bpt;
            public string passwd;
            public List<uint> plys = new List<uint>();
            public List<uint> ready = new List<uint>();
        }

        public readonly Dictionary<uint, Room> Rooms = new Dictionary<uint, Room>();

        public partial class Role
        {
            // the welcome mail was sent
            public bool welcomed;
            // the team leader's setting: join requests enter at once
            public bool dirJoin;
        }

        // The character of that name, else null.
        public Role RoleByName(string name)
        {
            lock (m_Lock)
            {
                foreach (Role r in m_Roles.Values)
                {
                    if (r.info.name == name)
                    {
                        return r;
                    }
                }
                return null;
            }
        }

        // A character's mail box starts with the welcome mail.
        public void Welcome(Role r)
        {
            if (r.welcomed)
            {
                return;
            }
            r.welcomed = true;
            AddMail(r.cid, WelcomeTitle, WelcomeMsg, 0, new List<msg_itm> { new msg_itm { id = WelcomeItem, cnt = WelcomeCnt } });
        }
    }
}
