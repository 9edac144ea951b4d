// Stand-in for the game's servers: what a character has in marriage and clans, and the clans.
using System.Collections.Generic;

namespace GameServer
{
    public partial class ServerState
    {
        public partial class Role
        {
            // marriage: the mate, proposals received (proposer cid -> ring), the mate asked for a divorce, the log
            public uint mate;
            public Dictionary<uint, uint> proposals = new Dictionary<uint, uint>();
            public bool divorceAsked;
            public List<msg_marry_dlglog> marryLog = new List<msg_marry_dlglog>();
            // clan: the clan, the clans that invited this character, contribution, today's donations and salary
            public uint clan;
            public List<uint> clanInvites = new List<uint>();
            public uint clang;
            public uint clana;
            public uint cur_clanagld;
            public uint cur_clanayb;
            public bool salary_got;
            public uint donateDay;
            // clan shop: item -> bought today
            public Dictionary<uint, uint> clanBought = new Dictionary<uint, uint>();
        }

        public class Clan
        {
            public uint id;
            public string name;
            public uint camp;
            public uint lvl = 1;
            public uint clan_pt;
            public uint gold;
            public uint leader;
            public List<uint> members = new List<uint>();
            public List<uint> reqs = new List<uint>();
        }

        // the clans of the server (config/general.cxml <newclan>); the first character to join one leads it
        public readonly Dictionary<uint, Clan> Clans = new Dictionary<uint, Clan>();
    }
}
