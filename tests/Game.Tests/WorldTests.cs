/*
 * Tests engine logic on bare GameObjects, without a running game: path finding on a small grid
 * map, the order in which the AI manager runs queued acts, and picking the nearest drop. NewMap
 * and Ready fill in by hand the fields and private flags the tested methods rely on. Each test
 * builds its own objects and shares no state with the others.
 */
using System.Collections.Generic;
using System.Reflection;
using Cross;
using UnityEngine;
using Xunit;

public class WorldTests
{
    // 5x5格子(格子1米)，walls为不可走的格子
    private static MapManager NewMap(int w, int h, params int[] walls)
    {
        MapManager map = new GameObject("MapManager").AddComponent<MapManager>();
        mapInfo info = new mapInfo();
        info.param.width = (ushort)w;
        info.param.height = (ushort)h;
        info.param.tile_size = 100;
        for (int i = 0; i < w * h; i++)
        {
            info.gridData.Add(0);
        }
        // Walls come as x,y pairs in a row-major grid; an unpaired last value is skipped because
        // the loop needs i+1 in range. For example, the pair (2,3) on a 5-wide map writes index
        // 3*5+2 = 17.
        for (int i = 0; i + 1 < walls.Length; i += 2)
        {
            info.gridData[walls[i + 1] * w + walls[i]] = 1 << 12;
        }
        map._mapInfo = info;
        map._initCollide();
        return map;
    }

    // 美术资源不在仓库里：直接给出模型节点并标记为加载完成
    private static T Ready<T>(T bc) where T : BaseController
    {
        bc.MainObject = bc.gameObject;
        bc.CacheTrans = bc.transform;
        bc.CoreModel = new GameObject("model");
        bc.CoreModel.transform.parent = bc.transform;
        bc.shadow = null;
        // These two flags are private, so they are set by reflection on BaseController to mark the
        // controller as initialised and its model as spawned.
        foreach (string f in new[] { "IsInitial", "isModelSpawnedOver" })
        {
            typeof(BaseController).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bc, true);
        }
        return bc;
    }

    /// <summary>
    /// Adds its name to the shared log each time it is processed and returns true.
    /// </summary>
    private class RecordAct : BaseAI
    {
        private List<string> log;
        private string name;

        public RecordAct(List<string> l, string n)
        {
            log = l;
            name = n;
        }

        public override bool process()
        {
            log.Add(name);
            return true;
        }
    }

    [Fact]
    public void PathGoesAroundTheWallAndAWalledOffTargetHasNoPath()
    {
        // Walls fill column x=2 for y 0 to 3, so the only way across is the open cell (2,4).
        MapManager map = NewMap(5, 5, 2, 0, 2, 1, 2, 2, 2, 3);
        List<MapNode> path = map.findPath(new Point(0, 0), new Point(4, 0));

        Assert.NotNull(path);
        // The path runs from the target back to the start: the first node has x 4 and the last has
        // x 0.
        Assert.Equal(4, path[0].x);
        Assert.Equal(0, path[path.Count - 1].x);
        Assert.All(path, n => Assert.True(map.IsWalkAble(n.x, n.y)));
        Assert.Contains(path, n => n.x == 2 && n.y == 4);

        // Walling (2,4) as well closes the column, so no path exists and findPath returns null.
        MapManager closed = NewMap(5, 5, 2, 0, 2, 1, 2, 2, 2, 3, 2, 4);
        Assert.Null(closed.findPath(new Point(0, 0), new Point(4, 0)));
    }

    [Fact]
    public void ActsRunLastPushedFirst()
    {
        List<string> log = new List<string>();
        AImgr ai = new AImgr(Ready(new GameObject("p").AddComponent<MovCharacterController>()));
        ai.doAct(new RecordAct(log, "mission"));
        ai.doAct(new RecordAct(log, "move"));

        // There are three calls for two acts; the log shows each act ran once, the last one pushed
        // first, and the third call added nothing.
        ai.process();
        ai.process();
        ai.process();

        Assert.Equal(new[] { "move", "mission" }, log.ToArray());
    }

    [Fact]
    public void NearestDropInRangeIsTheOneToPick()
    {
        DropItemManager dm = new GameObject("DropItemManager").AddComponent<DropItemManager>();
        MovCharacterController bc = Ready(new GameObject("picker").AddComponent<MovCharacterController>());
        bc.CacheTrans.position = new Vector3(10f, 0f, 10f);
        // The picker stands at (10,10), so drops 1, 2 and 3 are 3, 1 and 20 away: drop 2 is picked
        // first, then drop 1. Drop 3 is never picked, even when it is the only one left.
        uint[] ids = { 1, 2, 3 };
        float[] xs = { 13f, 11f, 30f };
        for (int i = 0; i < ids.Length; i++)
        {
            dropItem item = new dropItem();
            item.dpid = ids[i];
            item.x = (uint)xs[i];
            item.y = 10;
            item.startTime = long.MaxValue / 4;
            DropItemController dc = new GameObject("dp_" + ids[i]).AddComponent<DropItemController>();
            dc.dpitem = item;
            dm._dropItems[item.dpid] = dc;
        }
        AImgr ai = new AImgr(bc);

        Assert.Equal(2u, ai.GetNearItemDrop().dpid);
        dm._dropItems.Remove(2);
        Assert.Equal(1u, ai.GetNearItemDrop().dpid);
        dm._dropItems.Remove(1);
        Assert.Null(ai.GetNearItemDrop());
    }
}
