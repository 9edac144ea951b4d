// Stand-in for the game's servers: where each character is in the world (map, line, position), the map change the server began for it, and its missions' counts.
using System.Collections.Generic;
using NetSocket.Request;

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
            // after a change of map: where the character left the old map (x, y), until its first stop on the new map; null when none
            public uint[] left;
            // mission id -> collected count per colmon goal
            public Dictionary<uint, uint[]> colm = new Dictionary<uint, uint[]>();
            // mission id -> killed count per kilmon goal
            public Dictionary<uint, uint[]> km = new Dictionary<uint, uint[]>();
            // repeat mission (rmis) id -> its mission, quality, rounds done today and free quality refreshes left
            public Dictionary<uint, msg_rmis> rmis = new Dictionary<uint, msg_rmis>();
            // repeat missions handed in today (the daily activity goals count them)
            public uint rmisFin;
        }
    }
}
