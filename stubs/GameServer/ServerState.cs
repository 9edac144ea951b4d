// Stand-in for the game's servers: the accounts, login tokens and characters they hold (in memory).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class ServerState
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

        readonly object m_Lock = new object();
        readonly Dictionary<string, Account> m_Accounts = new Dictionary<string, Account>();
        uint m_NextUid = 1000;
        int m_NextCid = 1;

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
                c.camp = camp;
                c.lvl = 1;
                c.clvl = 0;
                c.crtm = Now;
                c.last = Now;
                a.chars.Add(c);
                a.places[c.cid] = new uint[] { map, x, y };
                return c;
            }
        }

        public bool DeleteChar(Account a, int cid)
        {
            lock (m_Lock)
            {
                a.places.Remove(cid);
                return a.chars.RemoveAll(c => c.cid == cid) > 0;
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
    }
}
