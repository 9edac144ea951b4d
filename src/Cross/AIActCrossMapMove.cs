/*
 * Moves the player to an NPC or to a point on some map, crossing maps through link points. Each
 * _onProcess call either ends the act or pushes one AIActMoveTo sub-act. On the target map that
 * sub-act walks to the target position; on any other map it walks to the link on the current map
 * that leads to the next map on the path. _checkEnviroment drops the link walk once the current
 * map changes, so the next call plans again from the new map.
 */
using UnityEngine;

namespace Cross
{
    // AI行为：跨地图移动到npc或某地图的坐标点，经过地图的传送点
    public class AIActCrossMapMove : BaseMultiActAI
    {
        public AIActCrossMapMove(Variant par)
        {
            _par = par;
        }

        // 走向传送点时所在的地图
        protected uint _linkMap;

        // 经传送点换了地图: 走向传送点的子行为结束
        public override void _checkEnviroment()
        {
            // A zero _linkMap means no link walk is pending. Once the map id differs from the one
            // recorded when the link walk began, the teleport has happened, so the walk is popped
            // instead of continuing toward a point on the old map.
            if (_linkMap != 0 && MapManager.Instance.currentId != _linkMap)
            {
                _linkMap = 0;
                _stopCurAct();
            }
        }

        /// <summary>
        /// The target is the NPC's map if npcid is given, else mpid, else the current map, which
        /// makes it a plain same-map move to x and y; a config result of 0 ends the act.
        /// </summary>
        protected uint targetMap()
        {
            if (_par.ContainsKey("npcid"))
            {
                return LoadConfigManager.svrMapConfig.get_npc_map_id(_par["npcid"]._uint);
            }
            if (_par.ContainsKey("mpid"))
            {
                return _par["mpid"]._uint;
            }
            return MapManager.Instance.currentId;
        }

        public override bool _onProcess()
        {
            MapManager map = MapManager.Instance;
            uint mapid = targetMap();
            if (mapid == 0)
            {
                return true;
            }

            if (map.currentId == mapid)
            {
                Variant move = null;
                if (_par.ContainsKey("npcid"))
                {
                    Map_npcInfo npc = map.get_NPC(_par["npcid"]._int);
                    if (npc == null)
                        return true;
                    move = APP.createGroup("x", npc.x, "y", npc.y);
                }
                else if (_par.ContainsKey("x") && _par.ContainsKey("y"))
                {
                    move = APP.createGroup("x", _par["x"], "y", _par["y"]);
                }
                // The arrived flag makes the position move run only once: after the pushed
                // AIActMoveTo finishes, the next call sees arrived and ends the act. Having
                // neither npcid nor both x and y also ends it.
                if (move == null || (_par.ContainsKey("arrived") && _par["arrived"]._bool))
                {
                    return true;
                }
                if (_par.ContainsKey("stop"))
                {
                    move["stop"] = _par["stop"];
                }
                _par["arrived"] = true;
                pushSubAct(new AIActMoveTo(move));
                return false;
            }

            // 下一张要去的地图：路径从目标地图回溯到当前地图
            System.Collections.Generic.List<uint> path = map.get_map_path(mapid);
            // get_map_path lists the maps from the target back to the current one, so the
            // second-to-last entry is the first hop; for example, the path [9, 5, 2] taken from
            // map 2 gives next = 5. A path of fewer than two entries heads straight for mapid.
            uint next = path.Count >= 2 ? path[path.Count - 2] : mapid;
            if (map._mapInfo == null)
                return true;
            // Only the first link whose goto_pos is the next map is used; if no link matches, the
            // act ends without moving.
            for (int i = 0; i < map._mapInfo.Link.Count; i++)
            {
                LinkInfo link = map._mapInfo.Link[i];
                if (link.goto_pos == next)
                {
                    _linkMap = map.currentId;
                    pushSubAct(new AIActMoveTo(APP.createGroup("x", link.x, "y", link.y)));
                    return false;
                }
            }
            return true;
        }
    }
}
