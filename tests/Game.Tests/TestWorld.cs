/*
 * Shared helpers for the game tests. They build the database, the managers, the screens and the
 * tooltips in the engine's one static world, start StandInServer on free loopback ports, log the
 * hero in by the same clicks a player makes, and add other players as raw protocol clients. Until
 * is the common wait: it runs frames until a condition holds. The setup helpers create only what
 * is missing and reuse the rest, while StartServer and Stop reset the engine so that each server
 * test begins from a new program state. Server reads the frames the client sends, and Peer speaks
 * the client protocol itself.
 */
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

// The engine stand-in is one static world: test classes must not step it at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 几组测试共用的游戏世界: 装好发行表格的数据库, 经游戏分发收到的消息, 在本机回环上截下发出的请求
public static class TestWorld
{
    // 服务器时间(秒)
    public static uint Now
    {
        // cur_server_tm is divided by 1000 and cast, so 1234567 gives 1234.
        get { return (uint)(Connection.cur_server_tm / 1000); }
    }

    /// <summary>
    /// Holds the last database this class loaded. It is reused only while SystemManager still
    /// points at the same object.
    /// </summary>
    private static DataBase _loaded;

    // 场景里的 DataBase (宿主的 database 预制体), 各表格从 StreamingAssets/DataBase 读入
    public static DataBase Database()
    {
        // ServerConfigs runs on every call, before the reuse check, so the configs are read again
        // even when the database is reused.
        Managers();
        ServerConfigs();
        // If SystemManager no longer holds _loaded, the database is built again from the prefab.
        if (_loaded != null && SystemManager.database == _loaded)
        {
            return _loaded;
        }
        DataBase db = Scenes.DatabasePrefab().GetComponent<DataBase>();
        // The flag is set before Initial runs, so the tables are read from StreamingAssets.
        db.loadDataBaseFromStreamingAsset = true;
        SystemManager sm = SystemManager.instance;
        // A SystemManager is created on a ManagerControl object when none exists, so that
        // m_database has an owner.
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
        // The object stays inactive while its components are added and is activated afterwards, so
        // all of them exist before any of them wakes.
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
        // Each loader gets the bytes of config/<name>.cxml through Config.
        LoadConfigManager.svrGeneralConfig.LoadGeneralConfig(Config("general"));
        LoadConfigManager.svrItemConfig.LoadItemConfig(Config("items"));
        LoadConfigManager.svrMissionConfig.LoadMissionConfig(Config("mis"));
        LoadConfigManager.svrLevelConfig.LoadLevelConfig(Config("level"));
        LoadConfigManager.svrMarketConfig.LoadMarketConfig(Config("market"));
        LoadConfigManager.svrNpcConfig.LoadNPCConfig(Config("npcs"));
        LoadConfigManager.svrMonsterConfig.LoadMonsterConfig(Config("mons"));
        LoadConfigManager.svrSkillConfig.LoadSkillConfig(Config("skils"));
    }

    // 不经服务器的界面: 数据库, 常驻管理器, 新的数据对象, 界面管理(主界面和各个面板)
    public static void Screens()
    {
        Database();
        // MsgManager.Init runs on every call. GUIManager is created only once, and one engine step
        // follows its creation.
        MsgManager.Init();
        if (GUIManager.Instance == null)
        {
            new GameObject("GUIManager").AddComponent<GUIManager>();
            Engine.Step();
        }
        if (RemotePlayerManager.Instance == null)
        {
            new GameObject("RemotePlayerManager").AddComponent<RemotePlayerManager>();
        }
        // Dispos runs last, giving new data objects even when GUIManager was reused.
        GameDataManager.Dispos();
    }

    // 提示层(UIToolTipManager)和它的各个提示
    public static UIToolTipManager Tips()
    {
        if (UIToolTipManager.Instance == null)
        {
            // CreateToolTips runs only when no layer exists, followed by one step. FillToolTips
            // runs on every call, on an existing layer as well.
            GUIManager.CreateToolTips(null);
            Engine.Step();
        }
        GUIManager.FillToolTips(UIToolTipManager.Instance);
        return UIToolTipManager.Instance;
    }

    // 宿主的 click 命令, 路径上须有这个物体
    public static void Click(string path)
    {
        // Checking that the object exists first makes a missing object fail with its path in the
        // message.
        Assert.True(GameObject.Find(path) != null, "not found: " + path);
        Program.Command("click " + path);
    }

    private static byte[] Config(string name)
    {
        return File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "config/" + name + ".cxml"));
    }

    // 服务器消息: 排队后在游戏帧里交给登记的处理
    public static void Receive(Protocol_base msg)
    {
        // Dispatch follows Post at once instead of waiting for a later frame.
        MsgManager.Post(msg);
        MsgManager.Dispatch();
    }

    // 本机回环上的服务器: 客户端经 ClientHandle 连上来, 这里读出它发出的请求
    public sealed class Server : IDisposable
    {
        /// <summary>
        /// _reader uses the client-to-server bases because this side reads what the client sends.
        /// _frames keeps the frames decoded beyond the one that was asked for, since one read can
        /// carry several.
        /// </summary>
        private TcpListener _listener;
        private TcpClient _peer;
        private NetworkStream _stream;
        private PkgReader _reader = new PkgReader(PkgReader.C2S_TYPE_BASE, PkgReader.C2S_RPC_BASE);
        private Queue<PkgReader.Frame> _frames = new Queue<PkgReader.Frame>();

        public Server()
        {
            // Port 0 lets the system pick a free loopback port, which is then passed to the
            // client's Connect.
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            // Clearing encrypt and decrypt before Connect means the client is started with no
            // Crypt objects set.
            NetworkManager.ClientHandle.encrypt = null;
            NetworkManager.ClientHandle.decrypt = null;
            NetworkManager.ClientHandle.Connect("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port, "tkn", 1);
            // AcceptTcpClient blocks until the client connects. The first frame must then be its
            // login request, checked by message id.
            _peer = _listener.AcceptTcpClient();
            _stream = _peer.GetStream();
            // The 3 second timeout makes a missing request fail the read instead of hanging.
            _stream.ReadTimeout = 3000;
            Assert.Equal((uint)c2s_ask_login.t_msg_type, Next().id);
        }

        public PkgReader.Frame Next()
        {
            byte[] buf = new byte[4096];
            while (_frames.Count == 0)
            {
                // A read that yields no whole frame loops again. A read of 0 bytes means the
                // client closed the connection.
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
            // Frames with other ids are read and dropped, so later calls never see them.
            PkgReader.Frame f = Next();
            while (f.id != id)
            {
                f = Next();
            }
            // The body is unpacked as a type package into a map from field names to values.
            return (Dictionary<string, object>)Package.ins.unpack_type_package(new BitsArray(f.body));
        }

        public void Dispose()
        {
            // Disconnects the client before closing the accepted socket and the listener.
            NetworkManager.ClientHandle.Disconnect();
            if (_peer != null)
            {
                _peer.Close();
            }
            _listener.Stop();
        }
    }

    // 本机回环上空闲端口的替身服务器, 场景照它登记
    public static GameServer.StandInServer StartServer()
    {
        GameServer.ServerSettings s = GameServer.ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
        GameServer.StandInServer server;
        // a port found free can be taken (by a connection's own end) before the server binds it: then two others
        for (int tries = 0; ; tries++)
        {
            // Both ports are picked again on each attempt, and a server that failed is stopped
            // before the next one. The filter catches failures only while tries is below 3, so
            // there are at most four attempts and the fourth failure is thrown.
            s.HttpPort = FreePort();
            s.TcpPort = FreePort();
            server = new GameServer.StandInServer(s);
            try
            {
                server.Start();
                break;
            }
            catch (Exception e) when (tries < 3 && (e is SocketException || e is HttpListenerException))
            {
                server.Stop();
            }
        }
        // Once the server is up, the engine and the game's statics are reset, so the new scenes
        // see no data and no open pads from earlier tests.
        Engine.Reset();
        // 新启动的程序: 数据对象是新的, 没有打开的界面
        GameDataManager.Dispos();
        PadBase.activePadBaseList.Clear();
        PadBase.activePadBaseListClone.Clear();
        PadBase.cachePb = null;
        PadBase.needCallBack = false;
        Scenes.Server = s;
        Scenes.Register();
        SystemManager.serverList.Clear();
        return server;
    }

    static int FreePort()
    {
        // Binding port 0 and reading the port it was given finds one that is free now. The port is
        // released at once, which is why StartServer may still lose it and try again.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // 宿主载入登录场景(等到登录界面可用, 最多 frames 帧)
    public static GameServer.StandInServer LoginStep(int frames)
    {
        GameServer.StandInServer server = StartServer();
        // frames limits the wait; EnterWorld passes 900.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoginStep");
        Assert.True(Until(() => LoginPanel.Instance != null && GameManager.AssetbundleNewInitialized, frames));
        return server;
    }

    // README 里的进入世界: 以 test 登录, 快速选服, 建角色 name, 等到主角站在地图上
    public static GameServer.StandInServer EnterWorld(string name = "hero")
    {
        return IntoWorld(LoginStep(900), name);
    }

    // 登录界面起: 以 test 登录, 快速选服, 建角色 name, 等到主角站在地图上
    public static GameServer.StandInServer IntoWorld(GameServer.StandInServer server, string name = "hero")
    {
        // The password comes from the server settings. notice or waitPanel turning active means
        // the server answered; otherwise the failure message gives the tips label and both ports.
        Program.Command("type LoginPanel/login/_username test");
        Program.Command("type LoginPanel/login/_password " + server.Settings.Password);
        Program.Command("click LoginPanel/login/btn_Login");
        Assert.True(Until(() => LoginPanel.Instance.notice.activeSelf || LoginPanel.Instance.waitPanel.activeSelf), "no answer to the login: tips " + Label("LoginPanel/tips") + ", ports " + server.Settings.HttpPort + "/" + server.Settings.TcpPort);
        Program.Command("click LoginPanel/notice/btn_close");
        // 选服按钮一秒内只认一次点击(LoginPanel.cacheServer)
        Until(() => Time.realtimeSinceStartup > 1.1f);
        Program.Command("click LoginPanel/waitPanel/btn_quick");
        Assert.True(Until(() => GameObject.Find("CharacterBuilder/mCharBuilderPanel/btn_creat") != null));
        // 男, 战士(角色界面记得上次的选择)
        Program.Run(5);
        Program.Command("click CharacterBuilder/sexToggleParent/btn_sex0");
        Program.Command("click CharacterBuilder/carrToggleParent/btn_job1");
        Program.Command("type CharacterBuilder/mCharBuilderPanel/playerName " + name);
        Program.Command("click CharacterBuilder/mCharBuilderPanel/btn_creat");
        // The hero counts as in the world once the controller exists, the map is the start map
        // with no change under way, the function buttons exist and the task tracker has text. 30
        // more frames then follow.
        Assert.True(Until(() => PlayController.Instance != null && MapManager.Instance != null && MapManager.Instance.currentId == server.Settings.StartMap && !SystemManager.IsChangingMap && GameObject.Find("GUIManager/MainGUIPanel/FunctionBtns") != null && Label("GUIManager/MainGUIPanel/taskTrackLabel").Length > 0));
        Program.Run(30);
        return server;
    }

    // 按宿主的帧率走帧, 直到条件成立; 始终不成立时为 false
    public static bool Until(Func<bool> done, int frames = 900)
    {
        // done is checked before each frame and once more at the end, so a condition that already
        // holds runs no frame, and with frames set to 0 the result is a single check.
        for (int i = 0; i < frames && !done(); i++)
        {
            Program.Run(1);
        }
        return done();
    }

    public static void Stop(GameServer.StandInServer server)
    {
        // The client is disconnected before the server stops. The engine is then reset and the
        // server list cleared.
        NetworkManager.ClientHandle.Disconnect();
        server.Stop();
        Engine.Reset();
        SystemManager.serverList.Clear();
    }

    // 主角站在 (x, z): 没有时生成(不经服务器)
    public static PlayController Player(float x, float z)
    {
        PlayController pc = PlayController.Instance;
        if (pc == null)
        {
            pc = new GameObject("PlayController").AddComponent<PlayController>();
        }
        // Spawn runs only on a controller that is not yet initialized, followed by at most 100
        // steps waiting for IsCompInitialed_get. The position is set in every case, with y at 0.
        if (!pc.IsCompInitialed_get)
        {
            pc.Spawn(PlayerManager.characterInfo);
            for (int i = 0; i < 100 && !pc.IsCompInitialed_get; i++)
            {
                Engine.Step();
            }
        }
        pc.CacheTrans.position = new Vector3(x, 0, z);
        return pc;
    }

    // 商城的 tab 页上买 cnt 个 tpid(买的提示里加到 cnt 再买), 商城还开着
    public static void Buy(int tab, uint tpid, int cnt)
    {
        // Opens the shop and the given tab, waits for the goods entry named after tpid, and clicks
        // it.
        Click("GUIManager/MainGUIPanel/FunctionBtns/btn_shop");
        Click("GUIManager/Pad_Shop/tab" + tab);
        Assert.True(Until(() => GameObject.Find("GUIManager/Pad_Shop/goodsGrid/goods" + tpid) != null));
        Click("GUIManager/Pad_Shop/goodsGrid/goods" + tpid);
        // btn_add is clicked cnt - 1 times, so cnt 3 gives two clicks, and a cnt of 1 or less
        // gives none.
        for (int i = 1; i < cnt; i++)
        {
            Click("GUIManager/UIToolTipManager/ToolTipShop/btn_add");
        }
        Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
    }

    // 好友页上按名字加 name 为好友(不在视野里的也行), 等到他在好友列表里
    public static void Befriend(string name)
    {
        // Type 1 buddies are counted before adding, so the wait can expect exactly one more.
        int before = GameDataManager.buddyData.getBuddyCnt(1);
        Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
        Click("GUIManager/FriendPanel/Toggle_4");
        Click("GUIManager/FriendPanel/btn_add");
        Program.Command("type GUIManager/FriendPanel/friendName " + name);
        Click("GUIManager/FriendPanel/addfriendPanel/btn_sure");
        Assert.True(Until(() => GameDataManager.buddyData.getBuddyCnt(1) == before + 1));
    }

    // 屏幕中间飘过的提示
    public static string PopTip()
    {
        // Reads the label text only; it does not check that the pop tip is active.
        return UIToolTipManager.Instance.ToolPopTip.msgLabel.text;
    }

    // 路径上的标签文字(没有时为空)
    public static string Label(string path)
    {
        GameObject go = GameObject.Find(path);
        // Gives an empty string when the object or its UILabel is missing, so callers can test
        // Length without checking for null.
        UILabel l = go != null ? go.GetComponent<UILabel>() : null;
        return l != null ? l.text : string.Empty;
    }

    // 同一服务器上的另一个玩家: 游戏自己的编码经回环连上来, 注册账号, 建角色进入世界; 收到的消息按客户端的解码留下
    public sealed class Peer : IDisposable
    {
        private TcpClient _tcp;
        private NetworkStream _stream;
        private Crypt _encrypt;
        private Crypt _decrypt;
        /// <summary>
        /// _reader uses the server-to-client bases because a peer reads what the server sends.
        /// </summary>
        private PkgReader _reader = new PkgReader(PkgReader.S2C_TYPE_BASE, PkgReader.S2C_RPC_BASE);
        /// <summary>
        /// got keeps every decoded message in arrival order. Wait and Last search it, and nothing
        /// is ever removed from it.
        /// </summary>
        public List<Protocol_base> got = new List<Protocol_base>();
        /// <summary>
        /// The cid of the character created in the constructor.
        /// </summary>
        public uint cid;

        public Peer(GameServer.StandInServer server, string name, int sex = 0)
        {
            GameServer.ServerSettings s = server.Settings;
            using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
            {
                string root = "http://" + s.Host + ":" + s.HttpPort;
                // Registers name with name as its password, then enters server ServerId to get a
                // uid and a token back as JSON. Each .Result blocks until its request finishes.
                http.PostAsync(root + "/reg", new System.Net.Http.FormUrlEncodedContent(new Dictionary<string, string> { { "username", name }, { "password", name } })).Result.Dispose();
                string entry = http.PostAsync(root + "/enter", new System.Net.Http.FormUrlEncodedContent(new Dictionary<string, string> { { "unm", name }, { "sid", s.ServerId.ToString() } })).Result.Content.ReadAsStringAsync().Result;
                SimpleJSON.JSONNode j = SimpleJSON.JSON.Parse(entry);
                // Opens the game's TCP port with a 5 second read timeout, and builds two Crypt
                // objects from the same key, one for each direction, before the login message is
                // sent.
                _tcp = new TcpClient(s.Host, s.TcpPort);
                _stream = _tcp.GetStream();
                _stream.ReadTimeout = 5000;
                _encrypt = NewCrypt(s);
                _decrypt = NewCrypt(s);
                Send(new c2s_ask_login { uid = (uint)j["uid"].AsInt, token = j["token"].Value });
            }
            // The login reply comes first, then the character is created with carr 1. The second
            // s2c_ret_login is taken only once it lists a character, and that character's cid is
            // selected. The constructor returns after the map change message.
            s2c_ret_login login = Wait<s2c_ret_login>();
            Send(new c2s_creat_char { name = name, carr = 1, sex = (uint)sex });
            s2c_ret_login made = Wait<s2c_ret_login>(m => m.chas != null && m.chas.Count > 0);
            cid = (uint)made.chas[0].cid;
            Send(new c2s_select_char { cid = cid });
            Wait<s2c_ret_map_change>();
        }

        static Crypt NewCrypt(GameServer.ServerSettings s)
        {
            MsgStream ms = new MsgStream();
            ms.WriteBytesText(s.SecurityKey);
            Crypt c = new Crypt();
            // When Init returns false the result is null, and Send and Read then skip encoding.
            return c.Init(s.SecurityType, ms, ms.OutByte()) ? c : null;
        }

        public void Send(Protocol_base msg)
        {
            // Serializes msg, encodes it in place when a Crypt exists, and writes it in one call.
            byte[] data = msg.writebyte();
            if (_encrypt != null)
            {
                _encrypt.Encode(data, 0, data.Length);
            }
            _stream.Write(data, 0, data.Length);
        }

        // 读到第一条(满足条件的) T 为止, 其间的消息都留在 got 里
        public T Wait<T>(Func<T, bool> match = null) where T : Protocol_base
        {
            // The search starts at the count when Wait is called, so only messages that arrive
            // afterwards can match; earlier entries in got are never considered.
            for (int i = got.Count; ; i++)
            {
                // Blocks in Read until message i exists. A read timeout or a closed connection
                // ends the wait with an exception or a failed assert.
                while (i >= got.Count)
                {
                    Read();
                }
                T t = got[i] as T;
                if (t != null && (match == null || match(t)))
                {
                    return t;
                }
            }
        }

        // 已到的消息里最后一条 T(不等待); 没有时为 null
        public T Last<T>() where T : Protocol_base
        {
            // Drains whatever bytes are already buffered on the socket without blocking, then
            // searches all of got, not only the messages that arrived since the last call.
            while (_stream.DataAvailable)
            {
                Read();
            }
            return (T)got.FindLast(m => m is T);
        }

        void Read()
        {
            // Each read is decoded in place and then fed to PkgReader. Frames for which
            // MsgManager.Decode returns null are skipped.
            byte[] buf = new byte[8192];
            int n = _stream.Read(buf, 0, buf.Length);
            Assert.True(n > 0, "connection closed");
            if (_decrypt != null)
            {
                _decrypt.Encode(buf, 0, n);
            }
            foreach (PkgReader.Frame f in _reader.Push(buf, 0, n))
            {
                Protocol_base m = MsgManager.Decode(f);
                if (m != null)
                {
                    got.Add(m);
                }
            }
        }

        public void Dispose()
        {
            // Only closes the TCP connection; no logout message is sent.
            _tcp.Close();
        }
    }
}
