using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 几组测试共用的游戏世界: 装好发行表格的数据库, 经游戏分发收到的消息, 在本机回环上截下发出的请求
public static class TestWorld
{
    private static DataBase _loaded;

    // 场景里的 DataBase: 每个表格字段是以字段名命名的 TextAsset, 内容来自 StreamingAssets/DataBase
    public static DataBase Database()
    {
        Managers();
        ServerConfigs();
        if (_loaded != null && SystemManager.database == _loaded)
        {
            return _loaded;
        }
        GameObject go = new GameObject("database");
        DataBase db = go.AddComponent<DataBase>();
        foreach (FieldInfo f in typeof(DataBase).GetFields())
        {
            if (f.FieldType != typeof(TextAsset))
            {
                continue;
            }
            string txt = Path.Combine(Application.streamingAssetsPath, "DataBase/" + f.Name + ".txt");
            TextAsset asset = new TextAsset(File.Exists(txt) ? File.ReadAllText(txt) : string.Empty);
            asset.name = f.Name;
            f.SetValue(db, asset);
        }
        db.skilldata = new SkillsData();
        db.cameraCurveData = new CameraCurveData();
        db.loadDataBaseFromStreamingAsset = true;
        SystemManager sm = SystemManager.instance;
        if (sm == null)
        {
            sm = new GameObject("ManagerControl").AddComponent<SystemManager>();
        }
        sm.m_database = db;
        db.Initial(true);
        _loaded = db;
        return db;
    }

    // 常驻的管理器, 同登录场景里 ManagerControl 上的那些(已有的不再建)
    public static void Managers()
    {
        if (GameManager.Instance == null)
        {
            GameObject mc = new GameObject("GameManager");
            mc.SetActive(false);
            mc.AddComponent<Audio.AudioManager>();
            mc.AddComponent<ParticleManager>();
            mc.AddComponent<MovieUgui>();
            mc.AddComponent<CutSceneManager>();
            mc.AddComponent<GameManager>();
            mc.SetActive(true);
        }
        if (LuaPanelManager.Instance == null)
        {
            new GameObject("LuaPanelManager").AddComponent<LuaPanelManager>();
        }
        if (MapManager.Instance == null)
        {
            new GameObject("MapManager").AddComponent<MapManager>();
        }
        if (PlayerManager.Instance == null)
        {
            new GameObject("PlayerManager").AddComponent<PlayerManager>();
        }
    }

    // 服务器配置(登录后从配置服务下载的那几份), 其他测试可能换过, 每次重新读入
    public static void ServerConfigs()
    {
        LoadConfigManager.svrGeneralConfig.LoadGeneralConfig(Config("general"));
        LoadConfigManager.svrItemConfig.LoadItemConfig(Config("items"));
        LoadConfigManager.svrMissionConfig.LoadMissionConfig(Config("mis"));
        LoadConfigManager.svrLevelConfig.LoadLevelConfig(Config("level"));
        LoadConfigManager.svrMarketConfig.LoadMarketConfig(Config("market"));
        LoadConfigManager.svrNpcConfig.LoadNPCConfig(Config("npcs"));
        LoadConfigManager.svrMonsterConfig.LoadMonsterConfig(Config("mons"));
    }

    private static byte[] Config(string name)
    {
        return File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "config/" + name + ".cxml"));
    }

    // 服务器消息: 排队后在游戏帧里交给登记的处理
    public static void Receive(Protocol_base msg)
    {
        MsgManager.Post(msg);
        MsgManager.Dispatch();
    }

    // 本机回环上的服务器: 客户端经 ClientHandle 连上来, 这里读出它发出的请求
    public sealed class Server : IDisposable
    {
        private TcpListener _listener;
        private TcpClient _peer;
        private NetworkStream _stream;
        private PkgReader _reader = new PkgReader(PkgReader.C2S_TYPE_BASE, PkgReader.C2S_RPC_BASE);
        private Queue<PkgReader.Frame> _frames = new Queue<PkgReader.Frame>();

        public Server()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            NetworkManager.ClientHandle.encrypt = null;
            NetworkManager.ClientHandle.decrypt = null;
            NetworkManager.ClientHandle.Connect("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port, "tkn", 1);
            _peer = _listener.AcceptTcpClient();
            _stream = _peer.GetStream();
            _stream.ReadTimeout = 3000;
            Assert.Equal((uint)c2s_ask_login.t_msg_type, Next().id);
        }

        public PkgReader.Frame Next()
        {
            byte[] buf = new byte[4096];
            while (_frames.Count == 0)
            {
                int n = _stream.Read(buf, 0, buf.Length);
                Assert.True(n > 0, "connection closed");
                foreach (PkgReader.Frame f in _reader.Push(buf, 0, n))
                {
                    _frames.Enqueue(f);
                }
            }
            return _frames.Dequeue();
        }

        // 下一条编号为 id 的类型包请求的字段; 其间的其他请求跳过
        public Dictionary<string, object> Request(int id)
        {
            PkgReader.Frame f = Next();
            while (f.id != id)
            {
                f = Next();
            }
            return (Dictionary<string, object>)Package.ins.unpack_type_package(new BitsArray(f.body));
        }

        public void Dispose()
        {
            NetworkManager.ClientHandle.Disconnect();
            if (_peer != null)
            {
                _peer.Close();
            }
            _listener.Stop();
        }
    }

    // 本机回环上空闲端口的替身服务器, 场景照它登记, 宿主载入登录场景(等到登录界面可用, 最多 frames 帧)
    public static GameServer.StandInServer LoginStep(int frames)
    {
        GameServer.ServerSettings s = GameServer.ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        s.HttpPort = ((IPEndPoint)l.LocalEndpoint).Port;
        TcpListener l2 = new TcpListener(IPAddress.Loopback, 0);
        l2.Start();
        s.TcpPort = ((IPEndPoint)l2.LocalEndpoint).Port;
        l.Stop();
        l2.Stop();
        GameServer.StandInServer server = new GameServer.StandInServer(s);
        server.Start();
        Engine.Reset();
        Scenes.Server = s;
        Scenes.Register();
        SystemManager.serverList.Clear();
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoginStep");
        for (int i = 0; i < frames && !(LoginPanel.Instance != null && GameManager.AssetbundleNewInitialized); i++)
        {
            Program.Run(1);
        }
        Assert.True(LoginPanel.Instance != null && GameManager.AssetbundleNewInitialized);
        return server;
    }
}
