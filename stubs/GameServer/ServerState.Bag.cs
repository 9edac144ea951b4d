// Stand-in for the game's servers: what a character holds besides its bag items (worn equipment, money, warehouse, achievements).
using System.Collections.Generic;
using Cross;

namespace GameServer
{
    public partial class ServerState
    {
        public partial class Role
        {
            // the starting items and money were given
            public bool started;
            public int gold;
            public int yb;
            public int bndyb;
            // the items worn, one per body place (conf pos)
            public List<EquipInfo> eqp = new List<EquipInfo>();
            public List<EquipInfo> repo = new List<EquipInfo>();
            public uint repoMax = 24;
            // the remote warehouse (a used token) opens from the bag
            public bool prepo;
            // achievements reached, and the titles worn
            public List<msg_achives> achives = new List<msg_achives>();
            public List<uint> acts = new List<uint>();
        }

        // what the player shop sells (null until it is read from the config)
        public List<auc_itm> Aucs;
    }
}
