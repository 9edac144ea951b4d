// Stand-in for the game's servers: the fight's state, i.e. the monsters on the maps, the drops on the ground and what each character has learned and earned.
using System.Collections.Generic;

namespace GameServer
{
    public partial class ServerState
    {
        public class Monster
        {
            public uint iid;
            public uint mid;
            public uint mapid;
            // where it stands (cm)
            public uint x;
            public uint y;
            public int hp;
            public int max_hp;
            // when a dead monster comes back (seconds); 0 while it lives
            public uint respawn_tm;
        }

        public class Drop
        {
            public uint dpid;
            public uint tpid;
            public uint cnt;
            // where it lies (m)
            public uint x;
            public uint y;
            // the character who may pick it up
            public uint owner;
        }

        // monster iid -> monster
        public readonly Dictionary<uint, Monster> Monsters = new Dictionary<uint, Monster>();
        // the maps whose monsters are out
        public readonly List<uint> MonsterMaps = new List<uint>();
        // drop id -> drop
        public readonly Dictionary<uint, Drop> Drops = new Dictionary<uint, Drop>();
        // monster iids start above the characters' ids; the client sends a target in 12 bits
        public uint NextMonsterIid = 3000;
        // drop ids go in 10 bits
        public uint NextDpid = 1;

        public partial class Role
        {
            // skill id -> learned skill (with its book)
            public Dictionary<uint, skillsInfo> skills = new Dictionary<uint, skillsInfo>();
            public List<skillbooks> books = new List<skillbooks>();
            public long exp;
        }
    }
}
