// Stand-in for the game's servers: the accounts, login tokens and characters they hold, and what each character has in the game (in memory).
using System;
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;

namespace GameServer
{
    public partial class ServerState
    {
        public class Account
        {
            public uint uid;
            public string name;
            public string password;
            public string token;
            public List<CharInfo> chars = new List<CharInfo>();
            // map and position per character id
            public Dictionary<int, uint[]> places = new Dictionary<int, uint[]>();
        }

        // A character's game data: bag, mail, buddies, missions, team and level.
        public partial class Role
        {
            public CharInfo info;
            public List<EquipInfo> bag = new List<EquipInfo>();
            public List<mails> mails = new List<mails>();
            // buddy type (1 friend, 2 enemy, 3 blacklist) -> cids
            public Dictionary<uint, List<uint>> buddies = new Dictionary<uint, List<uint>>();
            public List<uint> accepted = new List<uint>();
            public List<uint> fined = new List<uint>();
            public uint team;
            // the team leaders who invited this character
            public List<uint> invitedBy = new List<uint>();
            public uint level;
            // level template id -> times entered
            public Dictionary<uint, uint> lvlCnts = new Dictionary<uint, uint>();

            public uint cid { get { return (uint)info.cid; } }
        }

        public class Team
        {
            public uint tid;
            public uint leader;
            public List<uint> members = new List<uint>();
            // characters asking to join
            public List<uint> reqs = new List<uint>();
            public bool published;
            public uint ltpid;
            public uint ldiff;
            public string info;
            // while the leader asks to enter the level: member -> agreed (null when nobody is asked)
            public Dictionary<uint, bool> asked;
        }

        public class Level
        {
            public uint llid;
            public uint ltpid;
            public uint diff;
            public uint end_tm;
        }

        readonly object m_Lock = new object();
        readonly Dictionary<string, Account> m_Accounts = new Dictionary<string, Account>();
        readonly Dictionary<uint, Role> m_Roles = new Dictionary<uint, Role>();
        readonly Dictionary<uint, Action<Protocol_base>> m_Online = new Dictionary<uint, Action<Protocol_base>>();
        uint m_NextUid = 1000;
        int m_NextCid = 1;
        uint m_NextId = 1;

        public readonly Dictionary<uint, Team> Teams = new Dictionary<uint, Team>();
        public readonly Dictionary<uint, Level> Levels = new Dictionary<uint, Level>();

        public object Lock { get { return m_Lock; } }

        public static uint Now { get { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        // A new account; null when the name is taken or empty.
        public Account Register(string name, string password)
        {
            lock (m_Lock)
            {
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password) || m_Accounts.ContainsKey(name))
                {
                    return null;
                }
                Account a = new Account { uid = m_NextUid++, name = name, password = password };
                m_Accounts[name] = a;
                return a;
            }
        }

        // The account when name and password match, else null.
        public Account Login(string name, string password)
        {
            lock (m_Lock)
            {
                Account a;
                return name != null && m_Accounts.TryGetValue(name, out a) && a.password == password ? a : null;
            }
        }

        public Account ByName(string name)
        {
            lock (m_Lock)
            {
                Account a;
                return name != null && m_Accounts.TryGetValue(name, out a) ? a : null;
            }
        }

        // A fresh token for entering the game server.
        public string NewToken(Account a)
        {
            lock (m_Lock)
            {
                a.token = Guid.NewGuid().ToString("N");
                return a.token;
            }
        }

        // The account that was handed this uid and token, else null.
        public Account ByToken(uint uid, string token)
        {
            lock (m_Lock)
            {
                foreach (Account a in m_Accounts.Values)
                {
                    if (a.uid == uid && a.token != null && a.token == token)
                    {
                        return a;
                    }
                }
                return null;
            }
        }

        public CharInfo CreateChar(Account a, string name, ushort carr, ushort sex, uint camp, uint map, uint x, uint y)
        {
            lock (m_Lock)
            {
                CharInfo c = new CharInfo();
                c.cid = m_NextCid++;
                c.name = name;
                c.carr = carr;
                c.sex = sex;
                // a character created without a camp joins the camp (1 or 2) that has fewer characters
                if (camp == 0)
                {
                    int[] counts = new int[3];
                    foreach (Role r in m_Roles.Values)
                    {
                        if (r.info.camp == 1 || r.info.camp == 2)
                        {
                            counts[r.info.camp]++;
                        }
                    }
                    camp = counts[2] < counts[1] ? 2u : 1u;
                }
                c.camp = camp;
                c.lvl = 1;
                c.clvl = 0;
                c.crtm = Now;
                c.last = Now;
                a.chars.Add(c);
                a.places[c.cid] = new uint[] { map, x, y };
                m_Roles[(uint)c.cid] = new Role { info = c };
                return c;
            }
        }

        public bool DeleteChar(Account a, int cid)
        {
            lock (m_Lock)
            {
                a.places.Remove(cid);
                if (a.chars.RemoveAll(c => c.cid == cid) == 0)
                {
                    return false;
                }
                m_Roles.Remove((uint)cid);
                return true;
            }
        }

        public CharInfo FindChar(Account a, int cid)
        {
            lock (m_Lock)
            {
                return a.chars.Find(c => c.cid == cid);
            }
        }

        public List<CharInfo> Chars(Account a)
        {
            lock (m_Lock)
            {
                return new List<CharInfo>(a.chars);
            }
        }

        public Account OwnerOf(int cid)
        {
            lock (m_Lock)
            {
                foreach (Account a in m_Accounts.Values)
                {
                    if (a.chars.Exists(c => c.cid == cid))
                    {
                        return a;
                    }
                }
                return null;
            }
        }

        public Role RoleOf(uint cid)
        {
            lock (m_Lock)
            {
                Role r;
                return m_Roles.TryGetValue(cid, out r) ? r : null;
            }
        }

        // A new id for items, mails, teams and level instances.
        public uint NewId()
        {
            lock (m_Lock)
            {
                return m_NextId++;
            }
        }

        // The character is in the game and gets its messages through send; null takes it out.
        public void SetOnline(uint cid, Action<Protocol_base> send)
        {
            lock (m_Lock)
            {
                if (send == null)
                {
                    m_Online.Remove(cid);
                }
                else
                {
                    m_Online[cid] = send;
                }
            }
        }

        public bool IsOnline(uint cid)
        {
            lock (m_Lock)
            {
                return m_Online.ContainsKey(cid);
            }
        }

        public List<uint> Online()
        {
            lock (m_Lock)
            {
                return new List<uint>(m_Online.Keys);
            }
        }

        // Sends to the character when it is in the game.
        public void SendTo(uint cid, Protocol_base msg)
        {
            Action<Protocol_base> send;
            lock (m_Lock)
            {
                m_Online.TryGetValue(cid, out send);
            }
            if (send != null)
            {
                send(msg);
            }
        }

        // A mail into the character's box; it is told at once when in the game.
        public mails AddMail(uint cid, string title, string msg, uint frmcid, List<msg_itm> itms)
        {
            Role r = RoleOf(cid);
            if (r == null)
            {
                return null;
            }
            mails m = new mails();
            m.id = NewId();
            m.title = title;
            m.msg = msg;
            m.frmcid = frmcid;
            m.tm = Now;
            if (itms != null && itms.Count > 0)
            {
                m.itms_cnt = (uint)itms.Count;
                m.itm = new mails.itmC();
                m.itm.itm = itms;
            }
            lock (m_Lock)
            {
                r.mails.Add(m);
            }
            s2c_got_new_mail got = new GotNewMail();
            got.mail = m;
            SendTo(cid, got);
            return m;
        }

        // ---- the replies it sends, written the way the game's classes read them ----

        class GotNewMail : s2c_got_new_mail
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_bool(mail != null);
                if (mail != null)
                    GameRequests.Write(bita, mail);
                return GameRequests.Rpc(this, 154, bita);
            }
        }
    }
}
