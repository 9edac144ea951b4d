// Stand-in for the game's servers: where each character is in the world (map, line, position) and the map change the server began for it.
using System.Collections.Generic;

namespace GameServer
{
    public partial class ServerState
    {
        public partial class Role
        {
            // the map, line and position (centimetres) the character is at
            public uint mapid;
            public uint line = 1;
            public uint x;
            public uint y;
            // the map change begun and not yet ended: map, x, y, line; null when none
            public uint[] changeTo;
            // mission id -> collected count per colmon goal
            public Dictionary<uint, uint[]> colm = new Dictionary<uint, uint[]>();
        }
    }
}
