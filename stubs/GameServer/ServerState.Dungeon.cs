// Stand-in for the game's servers: the dungeons' state, i.e. the levels' monsters left, the tower floors a character passed, its dice board and the world bosses.
using System.Collections.Generic;

namespace GameServer
{
    public partial class ServerState
    {
        public partial class Role
        {
            // level template ids won
            public List<uint> passed = new List<uint>();
            // level template id -> the difficulty last entered
            public Dictionary<uint, uint> lvlDiffs = new Dictionary<uint, uint>();
            // level template id -> the most stars a win of it earned
            public Dictionary<uint, uint> lvlScores = new Dictionary<uint, uint>();
            // dice board: gate, step, step to move to, next throw time, bound-yb buys, throws left today
            public uint rmGate = 1;
            public uint rmStep = 1;
            public uint rmMoveTo;
            public uint rmNextThrow;
            public uint rmBndBuy;
            public uint rmLeft = 5;
            // players in the level last told to the battle guide
            public uint lvlPlys;
        }

        // level instance id -> monsters left in it
        public readonly Dictionary<uint, uint> LevelMons = new Dictionary<uint, uint>();
        // level instances that have ended
        public readonly List<uint> LevelsFin = new List<uint>();
        // world boss monster id -> respawn time (0 while it lives)
        public readonly Dictionary<uint, uint> Bosses = new Dictionary<uint, uint>();
        // world boss monster id -> the name of the character that gave it its last hit
        public readonly Dictionary<uint, string> BossKillers = new Dictionary<uint, string>();
    }
}
