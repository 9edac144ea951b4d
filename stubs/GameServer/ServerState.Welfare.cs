// Stand-in for the game server's per-character state of welfare, shop, VIP, recharge and the running activities.
using System.Collections.Generic;

namespace GameServer
{
    public partial class ServerState
    {
        public partial class Role
        {
            // score (the score shop)
            public uint lotexpt;
            // yuanbao ever paid in (nothing pays in the stand-in)
            public uint tcyb;
            public bool fstChargeGot;
            // signed days of the month and the fetched sign-in counts
            public List<uint> signdays = new List<uint>();
            public List<uint> signFetched = new List<uint>();
            // daily missions finished, activity boxes fetched
            public List<uint> dmisFin = new List<uint>();
            public List<uint> dmisGot = new List<uint>();
            // offline time not yet taken (seconds); when the character last asked the server something
            public uint oflTm;
            public uint seen;
            // when the character came into the game this time
            public uint olStart;
            // the days (since 1970) the character was in the game; the give-back rows taken on undoDay
            public List<uint> inDays = new List<uint>();
            public uint undoDay;
            public List<uint> undoGot = new List<uint>();
            // cards taken (by tp), activation codes used
            public List<uint> cardsGot = new List<uint>();
            public List<string> codesUsed = new List<string>();
            // questionnaire answered
            public bool fbGot;
            // vip level and end
            public uint vip;
            public uint vipExpire;
            // activity id -> award ids taken
            public Dictionary<uint, List<uint>> ractGot = new Dictionary<uint, List<uint>>();
            // yuanbao spent (the yuanbao ranking)
            public uint ybUsed;
        }

        // activation codes used by any character (a code is good once)
        public readonly List<string> UsedCodes = new List<string>();

        // every character the server holds (the rankings)
        public List<Role> Roles()
        {
            lock (m_Lock)
            {
                return new List<Role>(m_Roles.Values);
            }
        }
    }
}
