using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class DataTests
{
    private static string StreamingPath(string file)
    {
        return Path.Combine(Application.streamingAssetsPath, file);
    }

    // 宿主的 database 预制体, 各表格从 StreamingAssets/DataBase 读入
    private static DataBase NewDataBase()
    {
        DataBase db = Scenes.DatabasePrefab().GetComponent<DataBase>();
        db.loadDataBaseFromStreamingAsset = true;
        SystemManager sm = new GameObject("ManagerControl").AddComponent<SystemManager>();
        sm.m_database = db;
        return db;
    }

    [Fact]
    public void DataBaseInitialParsesShippedTablesAndLookupsAnswer()
    {
        DataBase db = NewDataBase();
        db.Initial(true);

        Assert.Equal(2, db.GetSkill(1003).skillPos);
        Assert.Equal("map_1", db.GetMapInfo(1).fileName);
        Assert.Equal("村长", db.GetNpcDataById(101).name);
        Assert.Equal(1.2f, db.GetMonster(2002).scaleSize);
        Assert.Equal(new Vector2(42, 44), db.GetMapSafetyZoneConfig(1)[1]);
        Assert.Equal("战士", db.GetLanguagePark("carr", "carr_1"));
        Assert.Equal("*", db.ShieldString("笨蛋"));
        Assert.Equal("fx_delivery", LoadConfigManager.clientGeneralConfig.GetCommonConf("delivery")._str);
        Assert.Equal(60, LoadConfigManager.clientGeneralConfig.GetAutoToLevel(2)["maxlvl"]._int);
        Assert.Equal(new[] { 101 }, LoadConfigManager.clientAiConf.hpRecItms.ToArray());
    }

    [Fact]
    public void ConfigCallbacksFillServerConfigs()
    {
        LoadConfigManager lcm = new GameObject("LoadConfigManager").AddComponent<LoadConfigManager>();
        LoadConfigManager.resInfo = new ResVerInfo();
        Deliver(lcm, "LoadItemComplate", "items.cxml");
        Deliver(lcm, "LoadNPCComplate", "npcs.cxml");
        Deliver(lcm, "LoadLevelComplate", "level.cxml");
        Deliver(lcm, "LoadMapComplate", "maps.cxml");

        Assert.Equal(4, lcm.step);
        Assert.Equal(6, LoadConfigManager.svrItemConfig.getEqpPosByTpid(201));
        Assert.Equal(-1, LoadConfigManager.svrItemConfig.getEqpPosByTpid(101));
        Assert.Equal(2, LoadConfigManager.svrItemConfig.get_eqp_flvl_total_lvl_conf(35)["id"]._int);
        Assert.Equal(101, LoadConfigManager.svrNpcConfig.getLevelEntryNpc(1));
        Assert.True(LoadConfigManager.svrLevelConfig.is_level_map(2));
        Assert.Equal(1u, LoadConfigManager.svrMapConfig.get_npc_map_id(102));
        Assert.Contains((ushort)2, LoadConfigManager.svrMapConfig.simpleMapConfig[1].links);
    }

    private static void Deliver(LoadConfigManager lcm, string callback, string file)
    {
        byte[] data = File.ReadAllBytes(StreamingPath("config/" + file));
        typeof(LoadConfigManager).GetMethod(callback, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lcm, new object[] { data });
    }
}
