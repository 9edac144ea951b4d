/*
 * Holds the client's state for the map the player is on and answers spatial queries against it.
 * Tile flags decoded from the map's grid data and the rectangular block zones sent by the server
 * are kept in dictionaries keyed by (y << 8) | (x & 0xFF). IsWalkAble, the A* search in _findPath
 * and the line-of-sight test behind GetSmoothPath all read those tables, so they need to be filled
 * before a search gives meaningful results. Map-to-map routes come from a depth-first walk over
 * the server map config that writes parent ids into it, and get_map_path then follows those ids
 * back. Server packets add temporary NPCs, links, zones and triggers, and the teardown methods
 * release the map's objects and resources when the player leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using NetSocket;
using NetSocket.Request;
using XLua;


[Hotfix]
public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Rectangle of blocked cells in grid units, identified by id. _calcBlockZoneInfo treats left
    /// and top as inclusive and right and bottom as exclusive, so left 2, right 4, top 5, bottom 6
    /// blocks cells (2,5) and (3,5).
    /// </summary>
    public class BlockZone
    {
        public int id;
        public int top;
        public int bottom;
        public int left;
        public int right;
    }

    /// <summary>
    /// Wraps a temporary link sent by the server; AddTempLinks fills ctm from the server
    /// millisecond clock divided by 1000, so it holds whole seconds.
    /// </summary>
    public class linkData
    {
        public LinkInfo data;
        public uint ctm;//创建时间
    }

    /// <summary>
    /// Loaded map data; while it is null most queries here return a default such as false, 0, (0,0)
    /// or null.
    /// </summary>
    public mapInfo _mapInfo = null;
    /// <summary>
    /// Id of the map the player is on. It is set by OnChangeMap and _onPrepareMapConfFin, and read
    /// by the cut-scene checks, the per-map config lookups, the cross-point lookups and the map
    /// route search.
    /// </summary>
    public uint currentId = 0;
    public uint currentGpid = 0;
    /// <summary>
    /// Collision flag per cell: 1 blocks movement and 0 is free. The key is (y &lt;&lt; 8) | (x
    /// &amp; 0xFF), so cell (3,2) is 515; a cell absent from the dictionary counts as free.
    /// </summary>
    private Dictionary<int, int> _CollideInfoEx = new Dictionary<int, int>(25000);
    /// <summary>
    /// Bit 1 of each tile's top four bits, stored as 0 or 2 under the same packed key as the
    /// collision flags.
    /// </summary>
    private Dictionary<int, int> _CoverInfoEx = new Dictionary<int, int>(25000);
    /// <summary>
    /// Cells covered by at least one block zone, always stored with value 1; rebuilt from
    /// _BlockZones after every add, remove or clear.
    /// </summary>
    private Dictionary<int, int> _BlockZoneInfo = new Dictionary<int, int>(25000);
    /// <summary>
    /// Active block zones keyed by their id, so a zone sent with an existing id replaces the old
    /// rectangle.
    /// </summary>
    private Dictionary<int, BlockZone> _BlockZones = new Dictionary<int, BlockZone>(25000);
    /// <summary>
    /// Temporary links for the current map. get_map_link searches them after the static links, DFS
    /// adds them as neighbours of the current map, and _clearCurMap empties the list.
    /// </summary>
    private List<linkData> _tmpLinks = new List<linkData>();

    public int _change_map_id;
    protected Cross.Variant _clientMapObj;
    /// <summary>
    /// Set by addMapsTempObjImpl when it receives the all-zero zone signal; nothing in this class
    /// resets it.
    /// </summary>
    public bool SkillMonsterTrigger;

    /// <summary>
    /// Pool of MapNode objects reused by _findPath, so a search does not allocate a node for every
    /// cell it reaches.
    /// </summary>
    private List<MapNode> cacheNode = new List<MapNode>();
    /// <summary>
    /// Returns pooled node number count. The first call fills the pool with 6000 nodes, and a count
    /// beyond the pool grows it by 200 and recurses until the index fits. _findPath passes its
    /// running index and resets it to 0 after each search, so the same nodes are handed out again;
    /// each node goes through Dispos before it is returned.
    /// </summary>
    private MapNode getNode(int count)
    {
        if (cacheNode.Count == 0)
        {
            for (int i = 0; i < 6000; i ++)
            {
                cacheNode.Add(new MapNode());
            }
        }
        if (count >= cacheNode.Count)
        {
            for (int i = 0;i < 200;i ++)
            {
                cacheNode.Add(new MapNode());
            }
            return getNode(count);
        } 
        else
        {
            return cacheNode[count].Dispos();
        }  
    }

    private static MapManager _instance = null;
    /// <summary>
    /// Returns the component last assigned in Awake; it is null until some Awake has run.
    /// </summary>
    public static MapManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    //平滑处理
    public List<MapNode> GetSmoothPath(List<MapNode> path_ary)
    {
        // Paths of two or fewer nodes are returned as they are. Longer lists are edited in place
        // and the same instance is returned.
        if (null == path_ary || path_ary.Count <= 2)
        {
            return path_ary;
        }

        int pathN = path_ary.Count;
        MapNode p0;
        // For each node i, scans from the last node backwards for the first j with a clear line to
        // node i and removes every node strictly between them. Example: with five nodes where node
        // 4 has a clear line to node 0, only nodes 0 and 4 remain and the loop ends.
        for (int i = 0; i <= pathN - 2; i++)
        {
            p0 = path_ary[i];
            for (int j = pathN - 1; j >= 0; j--)
            {
                if (floydCrossAble(path_ary[j], p0))
                {
                    // Removes from the highest index down so the indices still to be removed do
                    // not shift.
                    for (int z = j - 1; z > i; z--)
                    {
                        path_ary.RemoveRange(z, 1);
                    }
                    // Refreshing pathN keeps the outer bound and the next backward scan on the
                    // shortened list.
                    pathN = path_ary.Count;
                    break;
                }
            }
        }
        return path_ary;
    }
    
    /// <summary>
    /// True when every traced cell between n1 and n2 is walkable. The first and last entries of the
    /// traced list, which are the endpoints themselves, are not checked, so an endpoint on a
    /// blocked cell does not fail the test.
    /// </summary>
    private bool floydCrossAble(MapNode n1, MapNode n2)
    {
        Point p1 = new Point(n1.x, n1.y);
        Point p2 = new Point(n2.x, n2.y);
        List<Point> checkNodes = bresenhamNodes(p1, p2);
        for (int j = checkNodes.Count - 2; j > 0; j--)
        {
            if (!IsWalkAble(checkNodes[j].x, checkNodes[j].y))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Lists the cells a segment from p1 to p2 touches, erring towards more cells. It steps one
    /// unit along the longer axis and adds both the floor and the ceiling of the exact coordinate
    /// on the other axis; when that coordinate is a whole number and the slope is not zero, it also
    /// adds the cells one above and one below. p1 comes first and p2 last. Example (0,0) to (4,2):
    /// (0,0), (1,0), (1,1), (2,1), (2,2), (2,0), (3,1), (3,2), (4,2).
    /// </summary>
    private List<Point> bresenhamNodes(Point p1, Point p2)
    {
        // When the line is steeper than 45 degrees, x and y of both points are swapped so the loop
        // always walks the longer axis; each point is swapped back as it is added to the result.
        Boolean steep = Math.Abs(p2.y - p1.y) > Math.Abs(p2.x - p1.x);
        int caclTemper;
        if (steep)
        {
            caclTemper = p1.x;
            p1.x = p1.y;
            p1.y = caclTemper;
            caclTemper = p2.x;
            p2.x = p2.y;
            p2.y = caclTemper;
        }
        // dx is the unit step (+1, 0 or -1) along the long axis and dy the change on the short
        // axis per step. When p1 equals p2 both differences are 0 and dy becomes NaN, but inter_x
        // already equals p2.x, so the loop never runs and only the two endpoints are returned.
        float dx = p2.x >= p1.x ? p2.x > p1.x ? 1 : 0 : -1;
        float dy = (float)(p2.y - p1.y) / Math.Abs(p2.x - p1.x);
        List<Point> resultNodes = new List<Point>();
        float inter_x = p1.x + dx;
        float inter_y = p1.y + dy;
        //插入开始点：p1，结束点：p2
        if (steep)
        {
            resultNodes.Add(new Point(p1.y, p1.x));
        }
        else
        {
            resultNodes.Add(new Point(p1.x, p1.y));
        }
        // For exact 45-degree lines, adds the cell orthogonally next to each endpoint, on the side
        // towards the other end, so corners the diagonal brushes are also checked. For (0,0) to
        // (3,3) this adds (0,1) and (3,2), and the loop then adds (1,0), (1,2), (2,1) and (2,3)
        // beside the diagonal cells.
        if (Math.Abs(p1.x - p2.x) == Math.Abs(p1.y - p2.y))
        {
            if (p1.x < p2.x && p1.y < p2.y)
            {
                resultNodes.Add(new Point(p1.x, p1.y + 1));
                resultNodes.Add(new Point(p2.x, p2.y - 1));
            }
            else if (p1.x > p2.x && p1.y > p2.y)
            {
                resultNodes.Add(new Point(p1.x, p1.y - 1));
                resultNodes.Add(new Point(p2.x, p2.y + 1));
            }
            else if (p1.x < p2.x && p1.y > p2.y)
            {
                resultNodes.Add(new Point(p1.x, p1.y - 1));
                resultNodes.Add(new Point(p2.x, p2.y + 1));
            }
            else if (p1.x > p2.x && p1.y < p2.y)
            {
                resultNodes.Add(new Point(p1.x, p1.y + 1));
                resultNodes.Add(new Point(p2.x, p2.y - 1));
            }
        }
        // inter_x starts at a whole number and moves by exactly ±1 each step, so the float
        // comparison with p2.x does end at the far point.
        while (inter_x != p2.x)
        {
            int y0 = (int)Math.Floor(inter_y);
            int y1 = (int)Math.Ceiling(inter_y);
            if (steep)
            {
                resultNodes.Add(new Point(y0, inter_x));
            }
            else
            {
                resultNodes.Add(new Point(inter_x, y0));
            }
            // A fractional short-axis coordinate makes y0 and y1 differ, so both straddled cells
            // are added. A whole-number coordinate on a sloped line instead adds that cell and its
            // two neighbours across the line.
            if (y0 != y1)
            {
                if (steep) { resultNodes.Add(new Point(y1, inter_x)); }
                else { resultNodes.Add(new Point(inter_x, y1)); }
            }
            else if (dy != 0)
            {
                if (steep)
                {
                    resultNodes.Add(new Point(y1 + 1, inter_x));
                    resultNodes.Add(new Point(y1 - 1, inter_x));
                }
                else 
                {
                    resultNodes.Add(new Point(inter_x, y1 + 1));
                    resultNodes.Add(new Point(inter_x, y1 - 1));
                }
            }
            inter_x += dx;
            inter_y += dy;
        }
        if (steep)
        {
            resultNodes.Add(new Point(p2.y, p2.x));
        }
        else
        {
            resultNodes.Add(new Point(p2.x, p2.y));
        }
        return resultNodes;
    }

    /// <summary>
    /// True on the skill and ride cut-scene maps, and on the force and taitan cut-scene maps unless
    /// the matching PlayerPrefs flag stores this character's cid. The keys are built from
    /// SystemManager.sid, a label and the cid. Passing forName = true ignores both flags, so those
    /// two maps then count as well.
    /// </summary>
    private bool isCurmapCutSceneMap(bool forName = false)
    {
        string testKey = SystemManager.sid + "cloakCutScene" + PlayerManager.characterInfo.cid;
        bool canPlayCseCloak = forName == false && PlayerPrefs.HasKey(testKey) && PlayerPrefs.GetInt(testKey) == PlayerManager.characterInfo.cid;

        string testKeyofPlayer1 = SystemManager.sid + "forceCutScene" + PlayerManager.characterInfo.cid;
        bool isplayer1climed = forName == false && PlayerPrefs.HasKey(testKeyofPlayer1) && PlayerPrefs.GetInt(testKeyofPlayer1) == PlayerManager.characterInfo.cid;

        return currentId == Const.skillCseMapid || (currentId == Const.ForceCseMapid && !isplayer1climed) || currentId == Const.RideCseMapid || (currentId == Const.taitanCseMapid && !canPlayCseCloak);
    }
    /// <summary>
    /// Also true whenever the cut-scene manager exists and reports a cut scene playing, even on an
    /// ordinary map.
    /// </summary>
    public bool IsCurmapCutSceneMap(bool forName = false)
    {
        return isCurmapCutSceneMap(forName) || (GameManager.Cutscenemgr != null && GameManager.Cutscenemgr.CutscenePlaying());
    }
    /// <summary>
    /// Compares only the id with the four cut-scene map constants, without the PlayerPrefs flags or
    /// the playing check.
    /// </summary>
    public bool isCurmapIDCutSceneMap(uint id)
    {
        return id == Const.skillCseMapid || id == Const.ForceCseMapid || id == Const.RideCseMapid || id == Const.taitanCseMapid;
    }

    private List<int> dirs = null;
    /// <summary>
    /// Returns -1 except on the map configured as forcewarmapid. There, camp is a 1-based index
    /// into the comma-separated campdir list, so camp 1 reads the first entry. The list is parsed
    /// on the first call and kept for the life of this component, so later config edits are not
    /// seen.
    /// </summary>
    public int GetCurMapDir(int camp)
    {
        int mapid = LoadConfigManager.clientGeneralConfig.GetCommonConf("forcewarmapid")._int;
        if (currentId == mapid)
        {
            if (dirs == null)
            {
                dirs = new List<int>();
                var configValue = LoadConfigManager.clientGeneralConfig.GetCommonConf("campdir");
                if (configValue != null)
                {
                    foreach (string dirStr in configValue._str.split(","))
                    {
                        int dir = Convert.ToInt32(dirStr);
                        dirs.Add(dir);
                    }
                }   
            }
            return dirs[camp - 1];
        }
        return -1;
    }

    private List<uint> clanwarids = null;
    /// <summary>
    /// Ids come from the comma-separated clanwarId config, parsed once on the first call. An absent
    /// config leaves an empty list, so every id gives false. A non-numeric entry makes
    /// Convert.ToUInt32 throw part-way, leaving the list non-null and holding only the ids before
    /// it.
    /// </summary>
    public bool isClanWarid(uint mapid)
    {
        if (clanwarids == null)
        {
            clanwarids = new List<uint>();
            var configValue = LoadConfigManager.clientGeneralConfig.GetCommonConf("clanwarId");
            if (configValue != null)
            {
                foreach (string idStr in configValue._str.split(","))
                {
                    uint id = Convert.ToUInt32(idStr);
                    clanwarids.Add(id);
                }   
            }
        }
        return clanwarids.Contains(mapid);
    }
    private List<uint> CloseWuxunMapIds = null;
    /// <summary>
    /// Same lazily parsed list pattern, read from closeOtherWuxunMapid and tested against currentId
    /// rather than a passed id.
    /// </summary>
    public bool CloseWuxunMap()
    {
        if (CloseWuxunMapIds == null)
        {
            CloseWuxunMapIds = new List<uint>();
            var configValue = LoadConfigManager.clientGeneralConfig.GetCommonConf("closeOtherWuxunMapid");
            if (configValue != null)
            {
                foreach (string idStr in configValue._str.split(","))
                {
                    uint id = Convert.ToUInt32(idStr);
                    CloseWuxunMapIds.Add(id);
                }
            }
        }
        return CloseWuxunMapIds.Contains(currentId);
    }
    
    private List<uint> autoCheckFpsMapIds = null;
    /// <summary>
    /// Same lazily parsed list pattern, read from autoCheckFpsMapId.
    /// </summary>
    public bool AutoCheckFps(uint mapId)
    {
        if (autoCheckFpsMapIds == null)
        {
            autoCheckFpsMapIds = new List<uint>();
            var configValue = LoadConfigManager.clientGeneralConfig.GetCommonConf("autoCheckFpsMapId");
            if (configValue != null)
            {
                foreach (string idStr in configValue._str.split(","))
                {
                    uint id = Convert.ToUInt32(idStr);
                    autoCheckFpsMapIds.Add(id);
                }
            }
        }
        return autoCheckFpsMapIds.Contains(mapId);
    }
    
    private List<uint> hidepetsmapids = null;
    /// <summary>
    /// Same lazily parsed list pattern, read from hidepetmaps; IsCurMapHidePets applies it to
    /// currentId.
    /// </summary>
    public bool MapHidePets(uint mapId)
    {
        if (hidepetsmapids == null)
        {
            hidepetsmapids = new List<uint>();
            var configValue = LoadConfigManager.clientGeneralConfig.GetCommonConf("hidepetmaps");
            if (configValue != null)
            {
                foreach (string idStr in configValue._str.split(","))
                {
                    uint id = Convert.ToUInt32(idStr);
                    hidepetsmapids.Add(id);
                }
            }

        }
        return hidepetsmapids.Contains(mapId);
    }
    
    public bool IsCurMapHidePets()
    {
        return MapHidePets(currentId);
    }
    
    //当换地图成功  
    public void OnChangeMap(s2c_ret_map_change msg)
    {
        // Only updates the ids. The cross-point table for the new map is rebuilt separately by
        // _onPrepareMapConfFin.
        currentId = msg.mapid;
        currentGpid = msg.gpid;
        PlayerManager.characterInfo.map_id = msg.mapid;
    }

    /// <summary>
    /// Holds cells recorded during the last search whose column appears in the cross-point table,
    /// plus the points appended by _onPrepareMapConfFin. GetPathPoint hands out this same list.
    /// </summary>
    private List<Point> _crossPointArr = new List<Point>(1000);
    /// <summary>
    /// Returns 0 while no map is loaded.
    /// </summary>
    public ushort getTileSize()
    {
        ushort tile_size = 0;
        if (_mapInfo != null)
        {
            tile_size = _mapInfo.param.tile_size;

        }
        return tile_size;
    }
    /// <summary>
    /// 根据格子大小得到像素坐标
    /// </summary>
    /// <param name="gridX"></param>
    /// <param name="gridY"></param>
    /// <returns></returns>
    public Point getPPosByGPos(int gridX, int gridY)
    {
        // Returns the pixel centre of the cell: with tile_size 32, cell (3,5) maps to (3*32+16,
        // 5*32+16) = (112,176). tile_size / 2 uses integer division. Without a map the result is
        // (0,0).
        if (_mapInfo != null)
        {
            return new Point(gridX * _mapInfo.param.tile_size + _mapInfo.param.tile_size / 2, gridY * _mapInfo.param.tile_size + _mapInfo.param.tile_size / 2);
        }
        return new Point(0f, 0f);
    }

    /// <summary>
    /// 根据像素坐标得到格子大小
    /// </summary>
    /// <param name="pixelX"></param>
    /// <param name="pixelY"></param>
    /// <returns></returns>
    public Point getGPosByPPos(int pixelX, int pixelY)
    {
        // Integer division truncates, so with tile_size 32 pixel (112,176) gives (3,5) and every x
        // from 96 to 127 gives column 3. There is no null check here, so _mapInfo must be set
        // before calling.
        return new Point(pixelX / _mapInfo.param.tile_size, pixelY / _mapInfo.param.tile_size);
    }

    /// <summary>
    /// Removes the best entry of a binary min-heap ordered by _OpenGrids_compfunc (lowest F, ties
    /// broken by lower H). With more than two entries, the root is parked in the last slot and the
    /// hole at the top is refilled by repeatedly promoting the better of its two children (child -
    /// 1 and child). The displaced last entry is then sifted up from where the hole stopped, and
    /// only after that is queue.Pop called. Entries are cast to MapNode for comparison, so the list
    /// must hold MapNode values.
    /// </summary>
    public static T pop_priority_queue<T>(List<T> queue)
    {
        int endIdx = queue.Count - 1;
        if (endIdx > 1)
        {
            int hole = 0;
            int child = 2 * hole + 2;
            var last = queue[endIdx];
            queue[endIdx] = queue[0];
            while (child < endIdx)
            {
                if (_OpenGrids_compfunc(queue[child] as MapNode, queue[child - 1] as MapNode))
                {
                    child--;
                }
                queue[hole] = queue[child];
                hole = child;
                child = 2 * child + 2;
            }
            // child equal to endIdx means only the left child, endIdx - 1, lies before the parked
            // slot, so that child is promoted directly.
            if (child == endIdx)
            {
                queue[hole] = queue[endIdx - 1];
                hole = endIdx - 1;
            }
            _push_heap(queue, hole, last);
        }
        return queue.Pop();
    }

    /// <summary>
    /// After queue.Push, sifts val up from the last index; a list with a single entry needs no
    /// sifting.
    /// </summary>
    public static void push_priority_queue<T>(List<T> queue, T val)
    {
        queue.Push(val);
        int len = queue.Count - 1;
        if (len <= 0)
        {
            return;
        }
        _push_heap(queue, len, val);

    }

    /// <summary>
    /// Moves hole towards the root while the parent at (hole - 1) / 2 compares worse than val,
    /// shifting each such parent down one level, then stores val in the final hole. For example,
    /// from hole 5 the parents checked are index 2 and then index 0.
    /// </summary>
    private static void _push_heap<T>(List<T> queue, int hole, T val)
    {
        for (int master = (hole - 1) / 2; 0 < hole && _OpenGrids_compfunc(queue[master] as MapNode, val as MapNode); master = (hole - 1) / 2)
        {
            queue[hole] = queue[master];
            hole = master;
        }
        queue[hole] = val;
    }

    /// <summary>
    /// Returns null while no map is loaded. Otherwise it searches with the cross-point table built
    /// by _onPrepareMapConfFin.
    /// </summary>
    public List<MapNode> findPath(Point start, Point end, List<MapNode> cachePath = null) 
    {
        if (_mapInfo != null)
        {
            return _findPath(start, end, _crossPointObj, cachePath);
        }
        return null;
    }

    //A*寻路算法
    private List<MapNode> Open_Grids = new List<MapNode>(5000);
    /// <summary>
    /// Open_Grids is the heap of nodes waiting to be expanded. Open_Grids_map indexes the same
    /// nodes by packed cell key, so a cell reached again can be found and given a cheaper route.
    /// </summary>
    private Dictionary<int, MapNode> Open_Grids_map = new Dictionary<int, MapNode>(5000);
    /// <summary>
    /// Closed set: cells already expanded, and blocked cells met as neighbours, each mapped to 1.
    /// </summary>
    private Dictionary<int, int> Grids_hex_mark = new Dictionary<int, int>(5000);//判占位置Grids_hex_mark[index]

    /// <summary>
    /// A* search over the 8-neighbour grid. Every search table is cleared first, so only one search
    /// can use them at a time. The returned list runs from the end cell back to the start cell,
    /// with the start included. An empty list means start and end are the same cell; null means no
    /// walkable end could be chosen or the open list ran out.
    /// </summary>
    public List<MapNode> _findPath(Point start, Point end, Cross.Variant crossPointObj, List<MapNode> cachePath = null)
    {
        Open_Grids.Clear();
        Open_Grids_map.Clear();
        Grids_hex_mark.Clear();
        _crossPointArr.Clear();

        // An unwalkable end is replaced by the first walkable cell on the straight line from end
        // towards start. The start cell is never checked for walkability.
        if (!IsWalkAble(end.x, end.y, false))
        {
            end = _getWalkabelEnd(start, end);
            if (end == null)
            {
                return null;
            }
        }

        if (start.x == end.x && start.y == end.y)
        {
            return new List<MapNode>();
        }

        uint width = _mapInfo.param.width;
        uint height = _mapInfo.param.height;
        // The start node is allocated fresh rather than taken from the pool; its null parent ends
        // the walk back along the path.
        MapNode startNode = new MapNode();
        startNode.x = start.x;
        startNode.y = start.y;
        startNode.parent = null;
        startNode.G = 0;
        startNode.H = 0;
        startNode.F = 0;
        startNode.isCorner = false;
        startNode.tile_idx = 0;
        Open_Grids.Add(startNode);
        MapNode pathFindEnd = null;
        int ydx;
        int uxd;
        while (Open_Grids.Count > 0) 
        {
            MapNode mainParent = pop_priority_queue(Open_Grids);
            // Closes the popped cell under its packed key (y << 8) | (x & 0xFF).
            int curIndex = mainParent.y << 8 | mainParent.x & 0xFF;
            if (Grids_hex_mark.ContainsKey(curIndex))
            {
                Grids_hex_mark[curIndex] = 1;
            }
            else 
            {
                Grids_hex_mark.Add(curIndex, 1);
            }           
            // Visits the 3x3 block around the popped cell and skips rows and columns outside the
            // map. The centre is the popped cell itself, which was just closed, so it is skipped.
            for (ydx = 0; ydx < 3; ydx++)
            {
                int crossY = mainParent.y + ydx - 1;
                if (crossY < 0 || crossY >= height)
                {
                    continue;
                }
                int testY = crossY << 8;
                for (uxd = 0; uxd < 3; uxd++)
                {
                    int crossX = mainParent.x + uxd - 1;
                    if (crossX < 0 || crossX >= width)
                    {
                        continue;
                    }
                    int tilesIndex = testY | (crossX & 0xFF);
                    if (Grids_hex_mark.ContainsKey(tilesIndex))
                    {
                        continue;
                    }
                    //检查两种障碍物情况
                    if ((_CollideInfoEx.ContainsKey(tilesIndex) && _CollideInfoEx[tilesIndex] == 1) ||
                                (_BlockZoneInfo.ContainsKey(tilesIndex) && _BlockZoneInfo[tilesIndex] > 0))
                    {
                        if (Grids_hex_mark.ContainsKey(tilesIndex))
                        {
                            Grids_hex_mark[curIndex] = 1;
                        }
                        else
                        {
                            // A blocked neighbour is closed here, so later expansions skip it at
                            // the earlier ContainsKey check.
                            Grids_hex_mark.Add(tilesIndex, 1);
                        }
                        continue;
                    }
                    // Step cost is 1 for a straight move and 2 for a diagonal one, plus 1 whenever
                    // the direction from the parent differs from the direction the parent was
                    // entered, which favours straight runs. H is the Manhattan distance to end.
                    // Example: a parent with G 3, entered moving right, then a diagonal move gives
                    // G = 3 + 2 + 1 = 6; a cell 4 columns and 2 rows from end has H 6, so F is 12.
                    uint curG = mainParent.G + 1;
                    Boolean isCornerW = false;
                    if (mainParent.x != crossX && mainParent.y != crossY)
                    {
                        curG = mainParent.G + 2;
                        isCornerW = true;
                    }
                    if (mainParent.parent != null)
                    {
                        int f = getDirection(mainParent.parent.x, mainParent.parent.y, mainParent.x, mainParent.y);
                        int nowF = getDirection(mainParent.x, mainParent.y, crossX, crossY);
                        if (f != nowF)
                        {
                            curG += 1;
                        }
                    }
                    uint curH = (uint)Math.Abs(crossY - end.y) + (uint)Math.Abs(crossX - end.x);
                    uint curF = curG + curH;
                    // A cell already in the open list takes the new values and parent only when
                    // the new F is lower, or equal with a lower H.
                    if (Open_Grids_map.ContainsKey(tilesIndex))
                    {
                        MapNode exsitNode = Open_Grids_map[tilesIndex];
                        if (curF < exsitNode.F || (curF == exsitNode.F && curH < exsitNode.H))
                        {
                            //更新节点为比较近的subs
                            exsitNode.F = curF;
                            exsitNode.H = curH;
                            exsitNode.G = curG;
                            exsitNode.parent = mainParent;
                            exsitNode.isCorner = isCornerW;
                            exsitNode.tile_idx = (uint)tilesIndex;
                        }
                    }
                    else
                    {
                        // Each new cell takes the next pooled node. index counts the nodes used in
                        // this search and is reset to 0 on every exit from this point on.
                        MapNode nWalked = getNode(index);
                        index++;
                        nWalked.x = crossX;
                        nWalked.y = crossY;
                        nWalked.parent = mainParent;
                        nWalked.G = curG;
                        nWalked.H = curH;
                        nWalked.F = curF;
                        nWalked.isCorner = isCornerW;
                        nWalked.tile_idx = (uint)tilesIndex;
                        Open_Grids_map.Add(tilesIndex, nWalked);
                        push_priority_queue(Open_Grids, Open_Grids_map[tilesIndex]);
                        // Records the cell in _crossPointArr when its column is a key of
                        // crossPointObj; the row is not compared here.
                        if (crossPointObj != null && crossPointObj.ContainsKey(crossX))
                        {
                            _crossPointArr.Add(new Point(crossX, crossY));
                        }
                        // The search stops as soon as end is generated as a neighbour, rather than
                        // when it is popped from the heap.
                        if (crossX == end.x && crossY == end.y)
                        {
                            //目标点--终止
                            pathFindEnd = Open_Grids_map[tilesIndex];
                            break;
                        }
                    }
                }
                // Leaves the row loop and then the main loop once end has been found.
                if (pathFindEnd != null)
                {
                    break;
                }
            }
            if (pathFindEnd != null)
            {
                break;
            }
        }
        if (pathFindEnd == null)
        {
            index = 0;
            return null;
        }
        else
        {
            // Walks the parent chain from the end node, copying x, y, parent and isCorner into new
            // MapNode objects, because the next search hands the pooled nodes out again. The
            // copied parent fields still refer to the search's own nodes. When cachePath is given,
            // that list is cleared, filled and returned instead of a new one.
            if(cachePath == null)  {
                List<MapNode> resultTemp_0 = new List<MapNode>();
                while (pathFindEnd != null)
                {
                    MapNode n = new MapNode();
                    n.x = pathFindEnd.x;
                    n.y = pathFindEnd.y;
                    n.parent = pathFindEnd.parent;
                    n.isCorner = pathFindEnd.isCorner;
                    pathFindEnd = pathFindEnd.parent;
                    resultTemp_0.Add(n);
                }
                index = 0;
                return resultTemp_0;
            }else{
                cachePath.Clear();
                while (pathFindEnd != null)
                {
                    MapNode n = new MapNode();
                    n.x = pathFindEnd.x;
                    n.y = pathFindEnd.y;
                    n.parent = pathFindEnd.parent;
                    n.isCorner = pathFindEnd.isCorner;
                    pathFindEnd = pathFindEnd.parent;
                    cachePath.Add(n);
                }
                index = 0;
                return cachePath;
            }
        }
    }
    /// <summary>
    /// Next free slot in cacheNode during the current search.
    /// </summary>
    private int index = 0;
    //中间队列
    private static bool _OpenGrids_compfunc(MapNode g1, MapNode g2)
    {
        // Returns true when g1 ranks after g2: it has a higher F, or an equal F with an H that is
        // not lower. For example, F 10 / H 4 against F 10 / H 6 gives false, so the first node
        // stays above the second in the heap.
        if (g1.F < g2.F)
        {
            return false;
        }
        else if (g1.F == g2.F && g1.H < g2.H)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 根据配置的free信息初始化map信息
    /// </summary>
    public void _initCollide()
    {
        // Does nothing without a map. Grid data is row-major with index y * width + x, and the top
        // four bits of each entry carry the flags. For an entry 0x3005 the shifted value is 3, so
        // the cell's collision value is 1 and its cover value 2.
        if (_mapInfo == null)
        {
            return;
        }
        _CollideInfoEx.Clear();
        _CoverInfoEx.Clear();
        for (int x = 0; x < _mapInfo.param.width; ++x)
        {
            for (int y = 0; y < _mapInfo.param.height; ++y)
            {
                int idx = y * _mapInfo.param.width + x;
                int tile_id = _get_tile_id(idx);
                if (tile_id < 0)
                    continue;
                int collide = tile_id >> 12;
                _CollideInfoEx.Add(y << 8 | x & 0xFF, (collide & 1));
                _CoverInfoEx.Add(y << 8 | x & 0xFF, collide & 2);
            }
        }
    }

    /// <summary>
    /// 根据下标得到tile_id（与MapEditor中setIdx相同）
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    private int _get_tile_id(int idx)
    {
        List<ushort> grid = _mapInfo.gridData;
        // Indexes outside the grid list give -1. _initCollide skips those cells, leaving them
        // absent from the tables and therefore walkable.
        if (idx >= grid.Count || idx < 0)
            return -1;
        return grid[idx];
    }
    /// <summary>
    /// 判断某个格子是否能行走，true能行走，false不能行走
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool IsWalkAble(int x, int y, bool turn = false)
    {
        // False with no map, outside the map bounds, on a collision value of 1, or on a cell
        // covered by a block zone. A cell missing from both tables is walkable.
        if (_mapInfo == null)
        {
            return false;
        }

        if (x < 0 || x >= _mapInfo.param.width || y < 0 || y >= _mapInfo.param.height)
            return false;
        //障碍信息
        if (_CollideInfoEx.ContainsKey(y << 8 | x & 0xFF))
        {
            int value = _CollideInfoEx[y << 8 | x & 0xFF];
            if (value == 1)
                return false;
        }

        //检查所有阻挡框信息
        if (_BlockZoneInfo.ContainsKey(y << 8 | x & 0xFF) && _BlockZoneInfo[y << 8 | x & 0xFF] > 0)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// 从终点向起点查找第一个可行走的格子
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public Point _getWalkabelEnd(Point start, Point end)
    {

        // Samples the segment from end towards start at the fractions i / len, for i from 0 to len
        // - 1, where len is the larger axis distance, and returns the first walkable sample. Start
        // itself is never sampled. Null comes back when no sample is walkable or when the points
        // coincide. Example: start (10,0) and end (0,0) test (0,0), (1,0) … (9,0). Casting to int
        // truncates towards zero.
        int dx = start.x - end.x;
        int dy = start.y - end.y;
        int len = Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy));
        Point out_point = null;
        for (uint i = 0; i < len; i++)
        {
            int tx = (int)(end.x + dx * ((float)i / len));
            int ty = (int)(end.y + dy * ((float)i / len));
            if (IsWalkAble(tx, ty))
            {
                out_point = new Point(tx, ty);
                break;
            }
        }
        return out_point;
    }

    /// <summary>
    /// 计算阻挡框信息
    /// </summary>
    private void _calcBlockZoneInfo()
    {
        // Rebuilds the cell table from scratch over every zone, so removing a zone frees only the
        // cells no other zone still covers. A zone with right <= left or bottom <= top covers no
        // cells.
        _BlockZoneInfo.Clear();
        Dictionary<int, BlockZone>.Enumerator iter = _BlockZones.GetEnumerator();
        while (iter.MoveNext())
        {
            BlockZone pos = iter.Current.Value;
            for (int x = pos.left; x < pos.right; x++)
            {
                for (int y = pos.top; y < pos.bottom; y++)
                {
                    if (!_BlockZoneInfo.ContainsKey(y << 8 | x & 0xFF))
                        _BlockZoneInfo.Add(y << 8 | x & 0xFF, 1);
                }
            }
        }
        iter.Dispose();
    }

    /// <summary>
    /// 添加阻挡框
    /// </summary>
    /// <param name="data"></param>
    public void addBlockZone(List<BlockZone> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Assigns by id, replacing any zone with the same id; the cell table is recomputed
            // once after the whole batch.
            _BlockZones[data[i].id] = data[i];
        }
        _calcBlockZoneInfo();
    }

    /// <summary>
    /// 删除阻挡框
    /// </summary>
    /// <param name="data"></param>
    public void rmvBlockZone(List<BlockZone> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            BlockZone pos = data[i];
            // Only the id of each given zone is used, and ids that are not present are ignored.
            if (!_BlockZones.ContainsKey(pos.id))
                continue;
            _BlockZones.Remove(pos.id);
        }
        _calcBlockZoneInfo();
    }

    /// <summary>
    /// 清空阻挡框
    /// </summary>
    public void clearBlockZone()
    {
        _BlockZones.Clear();
        _calcBlockZoneInfo();
    }

    public Point getServerPos(float x, float y)
    {
        if (_mapInfo != null)
        {
            // Returns (height / tile_size - x, width / tile_size - y). The map size is converted
            // to cells by integer division and each coordinate is subtracted from it, with height
            // paired to x and width to y. Example: height 3200, width 1600, tile_size 32, x 10 and
            // y 5 give (90, 45). Without a map the input comes back unchanged.
            return new Point(_mapInfo.param.height / _mapInfo.param.tile_size - x, _mapInfo.param.width / _mapInfo.param.tile_size - y);
        }
        else
        {
            return new Point(x, y);
        }
    }

    /// <summary>
    /// Sorts the step from (fx,fy) to (tx,ty) into one of eight Dir values using only the signs of
    /// the deltas; a zero move yields LEFT. _findPath compares two of these results to charge for
    /// turns.
    /// </summary>
    private int getDirection(int fx, int fy, int tx, int ty)
    {
        int dx = tx - fx;
        int dy = ty - fy;
        int dir = 0;
        if (dy == 0)
        {
            dir = (dx <= 0) ? (int)Dir.LEFT : (int)Dir.RIGHT;
        }
        else if (dx == 0)
        {
            dir = (dy <= 0) ? (int)Dir.UP : (int)Dir.BOTTOM;
        }// 右下 右上 左下 左上
        else if (dx > 0 && dy > 0)
        {
            dir = (int)Dir.RIGHTBOTTOM;
        }
        else if (dx > 0 && dy < 0)
        {
            dir = (int)Dir.RIGHTUP;
        }
        else if (dx < 0 && dy > 0)
        {
            dir = (int)Dir.LEFTBOTTOM;
        }
        else if (dx < 0 && dy < 0)
        {
            dir = (int)Dir.LEFTUP;
        }
        return dir;
    }
    /// <summary>
    /// For each map id, the depth at which DFS last reached it (1 for the start map), or 0 when the
    /// map has not been reached.
    /// </summary>
    private Dictionary<uint, int> visited;
    /// <summary>
    /// Resets the depth of every map in simpleMapConfig to 0 and runs DFS from the start map at
    /// depth 1. The results are written into the parent fields of the shared config objects, which
    /// get_map_path then reads back.
    /// </summary>
    private void DFSTraverse(uint start_map_id, uint dest_map_id)
    {
        if (null == visited)
        {
            visited = new Dictionary<uint, int>();
        }
        var iterator = LoadConfigManager.svrMapConfig.simpleMapConfig.GetEnumerator();
        while (iterator.MoveNext())
        {
            if (visited.ContainsKey(iterator.Current.Key))
            {
                visited[iterator.Current.Key] = 0;
            }
            else
            {
                visited.Add(iterator.Current.Key, 0);
            }
        }
        iterator.Dispose();
        DFS(start_map_id, dest_map_id, 1);
    }

    /// <summary>
    /// Visits a map at the given depth, sets its parent in the config and expands its links. A
    /// neighbour is visited again whenever it is reached at a smaller depth, so each reachable map
    /// ends with its fewest-hop depth and matching parent. Expansion stops at the destination.
    /// Every linked id must be present in simpleMapConfig, because visited is indexed directly.
    /// Example: with links 1→2→3 and 1→3, map 3 is reached first at depth 3 through 2, then at
    /// depth 2 from 1, and ends with parent 1.
    /// </summary>
    private void DFS(uint start_map_id, uint dest_map_id, uint length, uint parent_id = 0)
    {
        visited[start_map_id] = (int)length;
        mapsInfo pos = LoadConfigManager.svrMapConfig.simpleMapConfig[(ushort)start_map_id];
        pos.parent = parent_id;
        if (start_map_id == dest_map_id)
        {
            return;
        }
        List<ushort> test = new List<ushort>(pos.links);
        // On the current map, each temporary link that leads straight to the destination adds the
        // destination as a neighbour.
        if (start_map_id == currentId)
        {
            //除了配置的link，还获取自身拥有的link
            for (int i = 0; i < _tmpLinks.Count; i++)
            {
                if (dest_map_id == _tmpLinks[i].data.goto_pos)
                {
                    test.Add((ushort)dest_map_id);
                }
            }
        }
        for (int i = 0; i < test.Count; i++)
        {
            uint idx = test[i];
            if (visited[idx] == 0 || visited[idx] > length + 1)
            {
                DFS(idx, dest_map_id, length + 1, start_map_id);
            }
        }
    }
    /// <summary>
    /// 根据网格坐标得到传送点的信息
    /// </summary>
    /// <param name="grid_x"></param>
    /// <param name="grid_y"></param>
    /// <returns></returns>
    public LinkInfo get_map_link(int grid_x, int grid_y)
    {
        // Returns the first link within one cell of the grid position on both axes (differences
        // under 2), checking the map's static links before the temporary ones. Null comes back
        // when nothing matches or no map is loaded.
        if (_mapInfo == null)
        {
            return null;
        }
        int i = 0;
        int len = _mapInfo.Link.Count;
        if (len > 0)
        {
            for (i = 0; i < len; i += 1)
            {
                if (Math.Abs(_mapInfo.Link[i].x - grid_x) < 2 && Math.Abs(_mapInfo.Link[i].y - grid_y) < 2)
                {
                    return _mapInfo.Link[i];
                }
            }
        }
        len = _tmpLinks.Count;
        if (len > 0)
        {
            for (i = 0; i < len; i++)
            {
                if (Math.Abs(_tmpLinks[i].data.x - grid_x) < 2 && Math.Abs(_tmpLinks[i].data.y - grid_y) < 2)
                {
                    return _tmpLinks[i].data;
                }
            }
        }
        return null;
    }

    //拿到所有link
    public List<LinkInfo> GetAllLinks()
    {
        // Builds a new list with the static links first and the temporary ones after them; with no
        // map only the temporary links are included.
        var res = new List<LinkInfo>();
        var i = 0;

        if (_mapInfo != null && _mapInfo.Link.Count > 0)
        {
            for (i = 0; i < _mapInfo.Link.Count; ++i)
            {
                res.Add(_mapInfo.Link[i]);
            }
        }

        for (i = 0; i < _tmpLinks.Count; ++i)
        {
            res.Add(_tmpLinks[i].data);
        }

        return res;
    }

    public void AddMapsTempObj(s2c_add_npcs msg)
    {
        addMapsTempObjImpl(msg);
    }

    /// <summary>
    /// Applies one server packet in this order: NPCs, links, block zones (only when blockzone is
    /// positive), timed triggers, kill triggers, a killed trigger monster, and finally map stats.
    /// </summary>
    protected void addMapsTempObjImpl(s2c_add_npcs data)
    {
        if (data.npcs != null)
        {
            AddTempNpcs(data.npcs);
        }
        if (data.links != null)
        {
            AddTempLinks(data.links);
        }
        if (data.blockzone > 0)
        {
            //七夕BOSS特殊处理
            if (data.bzadd != null)
            {
                // A single zone whose fields are all zero is not a rectangle but a signal. It sets
                // SkillMonsterTrigger and returns at once, so zone removals, triggers and map
                // stats in the same packet are not applied.
                if(data.bzadd.Count ==1 && data.bzadd[0].id==0 && data.bzadd[0].left==0 && data.bzadd[0].right==0 && data.bzadd[0].top==0 && data.bzadd[0].bottom==0) {
                    this.SkillMonsterTrigger=true;
                    return;
                }
                addBlockZone(data.bzadd);
            }
            if (data.bzrmv != null)
            {
                rmvBlockZone(data.bzrmv);
            }
        }
        if (data.tmtrigs != null)
        {
            GameDataManager.levelData.SetTmtrigArr(data.tmtrigs);
        }
        if (data.kmtrigs != null)
        {
            GameDataManager.levelData.SetKillMonTrigs(data.kmtrigs);
        }
        if (data.km_mid > 0)
        {
            GameDataManager.levelData.OnKillTrigMon(data.km_mid);
        }

        if (data.mapstatadd != null)
        {
            AddMapstat(data.mapstatadd);
        }
        if (data.mapstatrmv != null)
        {
            RemoveMapstat(data.mapstatrmv);
        }
    }

    public void AddMapstat(List<NetSocket.Request.mapstatadd> addData)
    {

    }

    public void RemoveMapstat(List<NetSocket.Request.mapstatrmv> rmvData)
    {

    }

    /// <summary>
    /// 添加临时的NPC（减少下载map时的开销）
    /// </summary>
    /// <param name="npcDatas"></param>
    public void AddTempNpcs(List<NpcsInfo> npcDatas)
    {
        // Every NPC in the batch gets the same creation time, read once from the app timer.
        // Coordinates are narrowed to ushort before NpcManager.AddNPC.
        int ctm = APP.Instance.timer.getTimer();
        for (int i = 0; i < npcDatas.Count; i++)
        {
            NpcsInfo data = npcDatas[i];
            Map_npcInfo n_info = new Map_npcInfo();
            n_info.nid = data.npc_id;
            n_info.nr = data.nr;
            n_info.x = (ushort)data.npc_x;
            n_info.y = (ushort)data.npc_y;
            n_info.ctm = ctm;
            NpcManager.Instance.AddNPC(n_info);
        }
    }
    protected List<s2c_add_npcs> _waitAddMapTempObjs = new List<NetSocket.Request.s2c_add_npcs>();

    /// <summary>
    /// Temporary links whose effect has already been spawned, matched by position; cleared by
    /// _clearCurMap.
    /// </summary>
    private List<linkData> _addLinkData = new List<linkData>(6);
    /// <summary>
    /// 添加临时的link
    /// </summary>
    /// <param name="linkDatas"></param>
    public void AddTempLinks(List<LinkInfo> linkDatas)
    {
        // The server time in milliseconds is cast to uint and divided by 1000, so links store
        // seconds.
        uint ctm = (uint)NetSocket.Connection.cur_server_ms_tm / 1000;
        for (int i = 0; i < linkDatas.Count; i++)
        {
            linkData n_link = new linkData();
            n_link.data = linkDatas[i];
            n_link.ctm = ctm;
            _tmpLinks.Add(n_link);
        }
        // During a map change the links are stored but no effect is started. Any later
        // AddTempLinkEffect run still covers them, because it scans all of _tmpLinks.
        if (!SystemManager.IsChangingMap)
        {
            StartCoroutine(AddTempLinkEffect());
        }
    }

    public IEnumerator AddTempLinkEffect()
    {
        // Collects every temporary link whose x and y match no entry in _addLinkData and records
        // it there, so it is never spawned twice. It then spawns the delivery effect at those
        // positions, together with their destination map ids, and waits for that coroutine. It
        // exits at once when no link is new.
        string flyEffectPath = LoadConfigManager.clientGeneralConfig.GetCommonConf("delivery")._str;
        
        List<UnityEngine.Vector2> flyPos = new List<UnityEngine.Vector2>();
        List<int> toMapIds = new List<int>();
        for (int i = 0; i < _tmpLinks.Count; i++)
        {
            bool _isLinkAdd = false;
            for (int j = 0; j < _addLinkData.Count; j++)
            {
                if (_tmpLinks[i].data.x == _addLinkData[j].data.x && _tmpLinks[i].data.y == _addLinkData[j].data.y)
                {
                    _isLinkAdd = true;
                    break;
                }
            }

            if (!_isLinkAdd)
            {
                Vector2 pos = new Vector2(_tmpLinks[i].data.x, _tmpLinks[i].data.y);
                flyPos.Add(pos);
                toMapIds.Add((int)_tmpLinks[i].data.goto_pos);
                _addLinkData.Add(_tmpLinks[i]);
            }
        }
        if (flyPos.Count == 0)
        {
            yield break;
        }
        yield return StartCoroutine(GameManager.terrainWorldManager.AddSceneParticle(flyEffectPath, flyPos, toMapIds, true));
    }

    /// <summary>
    /// 根据NPCid得到该NPC的信息
    /// </summary>
    /// <param name="npcid"></param>
    /// <returns></returns>
    public Map_npcInfo get_NPC(int npcid)
    {
        // Searches only the map's own NPC list; NPCs added through AddTempNpcs go to NpcManager
        // and are not found here.
        if (_mapInfo != null)
        {
            for (int i = 0; i < _mapInfo.Npc.Count; i += 1)
            {
                if (npcid == _mapInfo.Npc[i].nid)
                {
                    return _mapInfo.Npc[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 获取地图的寻路路径
    /// </summary>
    /// <param name="dest_map_id"></param>
    /// <returns></returns>
    public List<uint> get_map_path(uint dest_map_id)
    {
        // Returns map ids from the destination back to the current map, following the parent ids
        // set by DFS; for the route 1→5→9 from map 1 it gives [9, 5, 1]. The walk stops at a
        // parent of 0, which DFS gives the start map, or at an id missing from the config. A
        // destination equal to currentId gives just [dest].
        List<uint> path = new List<uint>();
        if (currentId == dest_map_id)
        {
            path.Add(dest_map_id);
            return path;
        }
        DFSTraverse(currentId, dest_map_id);
        uint idx = dest_map_id;
        while (true)
        {
            path.Add(idx);
            mapsInfo info = null;
            if (LoadConfigManager.svrMapConfig.simpleMapConfig.ContainsKey((ushort)idx))
            {
                info = LoadConfigManager.svrMapConfig.simpleMapConfig[(ushort)idx];
            }
            if (null == info || info.parent == 0)
            {
                break;
            }
            idx = info.parent;
        }
        return path;
    }

    /// <summary>
    /// 纠错：找附近没有障碍物的格子向玩家寻路
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="nr"></param>
    /// <param name="range"></param>
    /// <param name="maxCount"></param>
    /// <returns></returns>
    public Point FindCanMoveGridPosNearBy(Point grid, int nr, int range = 1, int maxCount = 4)
    {
        // nr 1 to 8 picks one of eight directions, offset by range r: 1 is (+r,+r), 2 (+r,0), 3
        // (+r,-r), 4 (0,-r), 5 (-r,-r), 6 (-r,0), 7 (-r,+r), 8 (0,+r). Any other nr keeps grid.
        // Without a map, grid is returned unchanged.
        Point new_grid = grid;
        if (_mapInfo != null)
        {
            if (nr == 1)
            {
                new_grid = new Point(grid.x + range, grid.y + range);
            }
            else if (nr == 2)
            {
                new_grid = new Point(grid.x + range, grid.y);
            }
            else if (nr == 3)
            {
                new_grid = new Point(grid.x + range, grid.y - range);
            }
            else if (nr == 4)
            {
                new_grid = new Point(grid.x, grid.y - range);
            }
            else if (nr == 5)
            {
                new_grid = new Point(grid.x - range, grid.y - range);

            }
            else if (nr == 6)
            {
                new_grid = new Point(grid.x - range, grid.y);

            }
            else if (nr == 7)
            {
                new_grid = new Point(grid.x - range, grid.y + range);

            }
            else if (nr == 8)
            {
                new_grid = new Point(grid.x, grid.y + range);
            }
            if (!IsWalkAble(new_grid.x, new_grid.y))
            {
                //查找附近的点
                while (maxCount > 0)
                {
                    // UnityEngine.Random.Range with int arguments excludes the maximum, so each
                    // delta is -1 or 0 and the candidates are (x-1,y-1), (x-1,y) and (x,y-1)
                    // around the original grid. Landing on grid itself retries without using up a
                    // try. After maxCount failed tries, the unwalkable offset cell is returned.
                    float deltaX = UnityEngine.Random.Range(-1, 1);
                    int crossX = (int)(grid.x + deltaX);
                    float deltaY = UnityEngine.Random.Range(-1, 1);
                    int crossY = (int)(grid.y + deltaY);
                    if (crossX == grid.x && crossY == grid.y)
                    {
                        continue;
                    }
                    if (IsWalkAble(crossX, crossY))
                    {
                        new_grid.x = crossX;
                        new_grid.y = crossY;
                        break;
                    }
                    maxCount--;
                }
            }
        }
        return new_grid;
    }
    /// <summary>
    /// Returns the map's own list object rather than a copy, or null without a map.
    /// </summary>
    public List<Map_npcInfo> getNpcs() 
    {
        if (_mapInfo != null)
        {
            return _mapInfo.Npc;
        }
        return null;
    }
    protected bool _isInitCrossPoint = false;
    /// <summary>
    /// Maps a map id to that map's cross points keyed by point id, built from
    /// GetCrossCollisionConf.
    /// </summary>
    protected Dictionary<int, Dictionary<int, Cross.Variant>> _mapCrossPoint;
    /// <summary>
    /// Cross points of the current map as nested int-keyed Variants, going from st_x to st_y to the
    /// point's config; it is passed to _findPath.
    /// </summary>
    private Cross.Variant _crossPointObj;
    /// <summary>
    /// Builds _mapCrossPoint on the first call only. The flag is set before the config is read, so
    /// a missing config leaves an empty table that is never rebuilt. A repeated id within one map
    /// makes Dictionary.Add throw.
    /// </summary>
    protected void _initMapCrossPoint()
    {
        if (_isInitCrossPoint)
        {
            return;
        }
        _isInitCrossPoint = true;
        _mapCrossPoint = new Dictionary<int, Dictionary<int, Cross.Variant>>();
        Cross.Variant configData = LoadConfigManager.svrGeneralConfig.GetCrossCollisionConf();
        if (configData != null)
        {
            //跳转地图碰撞配置数据
            var configDataE = configData._intDct.GetEnumerator();
            while (configDataE.MoveNext())
            {
                var config = configDataE.Current;
                if (!_mapCrossPoint.ContainsKey(config["map"]._int))
                {
                    _mapCrossPoint.Add(config["map"]._int, new Dictionary<int, Cross.Variant>());
                }
                _mapCrossPoint[config["map"]._int].Add(config["id"]._int, config);
            }
            configDataE.Dispose();
        }
    }

    /// <summary>
    /// Returns the first cross point of the current map within colWidth - 1 cells of the grid
    /// position on both axes. With colWidth 2 (when locomotor.isRocker is true) that covers the
    /// surrounding 3x3 block; otherwise it matches only the exact cell.
    /// </summary>
    public Cross.Variant GetMapCrossPoint(int grid_x, int grid_y)
    {
        _initMapCrossPoint();
        Cross.Variant mapCrossPoint = null;
        //跳转地图碰撞点和碰撞半径
        int colWidth = 2;
        if(!PlayController.Instance.components.locomotor.isRocker){
            colWidth = 1;
        }
        if (_mapCrossPoint.ContainsKey((int)currentId))
        {
            Dictionary<int, Cross.Variant> mapPointDic = _mapCrossPoint[(int)currentId];
            var iterator = mapPointDic.GetEnumerator();
            while (iterator.MoveNext())
            {
                mapCrossPoint = iterator.Current.Value;
                if (Math.Abs(mapCrossPoint["st_x"]._int - grid_x) < colWidth && Math.Abs(mapCrossPoint["st_y"]._int - grid_y) < colWidth)
                {
                    iterator.Dispose();
                    return mapCrossPoint;
                }
            }
            iterator.Dispose();
        }
        return null;
    }

    //得到当前地图可「跳转」点的列表
    public List<Vector2> GetJumpCrossPointsPos()
    {
        // Lists the start positions (st_x, st_y) of the current map's cross points, leaving out
        // ids for which IsMisUseCross is true.
        _initMapCrossPoint();
        List<Vector2> lst = new List<Vector2>();
        if (_mapCrossPoint.ContainsKey((int)currentId))
        {
            Dictionary<int, Cross.Variant> mapPointDic = _mapCrossPoint[(int)currentId];
            var iterator = mapPointDic.GetEnumerator();
            while (iterator.MoveNext())
            {
                Cross.Variant pointData = iterator.Current.Value;
                int pointId = pointData["id"]._int;
                if (!LoadConfigManager.clientGeneralConfig.IsMisUseCross(pointId))
                {
                    lst.Add(new Vector2(pointData["st_x"]._int, pointData["st_y"]._int));
                }
            }
        }
        return lst;
    }

    public List<Point> GetPathPoint()
    {
        // Returns the live _crossPointArr, which the next search clears and refills.
        return _crossPointArr;
    }

    public IEnumerator onMapChangeBegin(uint newMapID, uint iid, Action onFin)
    {
        // Calls onFin synchronously before the first yield, then waits one frame.
        onFin();
        yield return null;
    }

    /// <summary>
    /// Stops the music and removes map objects with ChangeScene false, so the scene-only effects
    /// and NPCs stay. It then releases map bundles and caches with ChangeScene true, and finally
    /// collects garbage.
    /// </summary>
    public void CleanMapResAndGc()
    {
        if (GameManager.audioManager != null)
        {
            GameManager.audioManager.DestroyMusic();
        }
        RemoveMapObject(currentId, false);
        CleanMapRelRes(true);
        UtilityTools.GarbageCollect();
    }


    public void RemoveMapObject(uint currentmapId, bool ChangeScene = true, uint nextMapid = 0)
    {
        // Camera effects, direction particles and deliveries are removed only on a scene change.
        // Selection roots 0 and 1 and delayed actions are cleared whenever PlayerManager exists,
        // and controllers are destroyed last with the same flag.
        if (ChangeScene)
        {
            TerrainWorldManager.RemoveCameraEff(currentmapId, nextMapid);
            DirParticleShow.Instance.DestroyDir();
            GameManager.terrainWorldManager.RemoveAllDelivery();
        }
        if (PlayerManager.Instance != null)
        {
            PlayerManager.Instance.RemoveSelectRoot(0);
            PlayerManager.Instance.RemoveSelectRoot(1);
            PlayerManager.Instance.ClearAllDelayAction();
        }

        DestroyAllControllers(ChangeScene);
    }

    //清除属于上一个地图的资源
    public void CleanMapRelRes(bool ChangeScene)
    {
        // Does nothing when ChangeScene is false.
        if (ChangeScene)
        {
            AssetBundles.AssetBundleManagerNew.ReleaseMapRelevantBundle();
            GameManager.Instance.ClearMapReliedCaches();
            if (GameManager.audioManager != null)
                GameManager.audioManager.ClearMapRelPersistAudio();
        }
    }

    /// <summary>
    /// 清除地图物件
    /// </summary>
    public void DestroyAllControllers(bool ChangeScene = true)
    {
        // Remote players and monsters are always disposed, and boss graves are removed when their
        // manager exists; NPCs are disposed only on a scene change.
        RemotePlayerManager.Instance.Dispose();
        MonsterManager.Instance.Dispose();

        if (BossGraveManager.Instance != null)
        	BossGraveManager.Instance.RemoveAllBossGraves();

        if (ChangeScene)
        {
            NpcManager.Instance.Dispose();
        }
    }

    /// <summary>
    /// Sets currentId. If the map has cross points, it rebuilds _crossPointObj as st_x → st_y →
    /// config and appends each point to _crossPointArr through the Variant's Point conversion. When
    /// the map has none, _crossPointObj keeps its earlier value.
    /// </summary>
    public void _onPrepareMapConfFin(s2c_ret_map_change data)
    {
        //地图职配置请求完成
        currentId = data.mapid;

        _initMapCrossPoint();
        if (_mapCrossPoint.ContainsKey((int)currentId))
        {
            Dictionary<int, Cross.Variant> mapPointDic = _mapCrossPoint[(int)currentId];
            _crossPointObj = new Cross.Variant();
            if (!_crossPointObj.isIntkeyDct)
            {
                _crossPointObj.setToIntkeyDct();
            }
            _crossPointObj.setToIntkeyDct();
            var iterator = mapPointDic.GetEnumerator();
            while (iterator.MoveNext())
            {
                Cross.Variant mapCrossPoint = iterator.Current.Value;
                _crossPointArr.Add((Point)mapCrossPoint);
                // Creates each st_x column once, so several points in the same column share one
                // inner dictionary keyed by st_y.
                if(!_crossPointObj.ContainsKey(mapCrossPoint["st_x"]._int)) {
                    _crossPointObj[mapCrossPoint["st_x"]._int] = new Cross.Variant();
                    if(!_crossPointObj[mapCrossPoint["st_x"]._int].isIntkeyDct) {
                        _crossPointObj[mapCrossPoint["st_x"]._int].setToIntkeyDct();
                    }
                }
                _crossPointObj[mapCrossPoint["st_x"]._int][mapCrossPoint["st_y"]._int] = mapCrossPoint;
            }
            iterator.Dispose();
        }
    }

    /// <summary>
    /// 清除当前地图的临时link
    /// </summary>
    public void _clearCurMap()
    {
        // Clears the temporary links, their world objects when the terrain manager exists, and the
        // record of spawned effects, so links on the next map get their effects again.
        _tmpLinks.Clear();
        
        if (GameManager.terrainWorldManager != null)
        {
            GameManager.terrainWorldManager.RemoveTempLinks();
        }

        _addLinkData.Clear();
    }
}
