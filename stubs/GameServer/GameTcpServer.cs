// Stand-in for the game's TCP game server: the client's own framing, cipher and codec; answers login, character create/delete/select and map entering from its state, and hands the in-game requests to GameRequests.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetSocket;
using NetSocket.Request;

namespace GameServer
{
    public class GameTcpServer
    {
        readonly ServerSettings m_Settings;
        readonly ServerState m_State;
        readonly GameRequests m_Requests;
        TcpListener m_Listener;

        public GameTcpServer(ServerSettings settings, ServerState state)
        {
            m_Settings = settings;
            m_State = state;
            m_Requests = new GameRequests(settings, state);
        }

        public void Start()
        {
            m_Listener = new TcpListener(IPAddress.Parse(m_Settings.Host), m_Settings.TcpPort);
            m_Listener.Start();
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Start();
        }

        public void Stop()
        {
            if (m_Listener != null)
            {
                m_Listener.Stop();
                m_Listener = null;
            }
        }

        void AcceptLoop()
        {
            TcpListener l = m_Listener;
            while (l != null)
            {
                TcpClient c;
                try
                {
                    c = l.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session s = new Session(this, c);
                Thread t = new Thread(s.Run);
                t.IsBackground = true;
                t.Start();
            }
        }

        Crypt NewCrypt()
        {
            MsgStream ms = new MsgStream();
            ms.WriteBytesText(m_Settings.SecurityKey);
            Crypt c = new Crypt();
            return c.Init(m_Settings.SecurityType, ms, ms.OutByte()) ? c : null;
        }

        // One client connection.
        class Session
        {
            readonly GameTcpServer m_Server;
            readonly TcpClient m_Client;
            readonly NetworkStream m_Stream;
            readonly Crypt m_Decrypt;
            readonly Crypt m_Encrypt;
            ServerState.Account m_Account;
            // the character in the game
            ServerState.Role m_Role;

            public Session(GameTcpServer server, TcpClient client)
            {
                m_Server = server;
                m_Client = client;
                m_Stream = client.GetStream();
                m_Decrypt = server.NewCrypt();
                m_Encrypt = server.NewCrypt();
            }

            public void Run()
            {
                PkgReader reader = new PkgReader(PkgReader.C2S_TYPE_BASE, PkgReader.C2S_RPC_BASE);
                byte[] buf = new byte[8192];
                try
                {
                    while (true)
                    {
                        int n = m_Stream.Read(buf, 0, buf.Length);
                        if (n <= 0)
                        {
                            break;
                        }
                        if (m_Decrypt != null)
                        {
                            m_Decrypt.Encode(buf, 0, n);
                        }
                        foreach (PkgReader.Frame f in reader.Push(buf, 0, n))
                        {
                            Handle(f);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer: session ended: " + e.Message);
                }
                Leave();
                m_Client.Close();
            }

            void Send(Protocol_base msg)
            {
                byte[] data = msg.writebyte();
                lock (m_Encrypt ?? (object)this)
                {
                    if (m_Encrypt != null)
                    {
                        m_Encrypt.Encode(data, 0, data.Length);
                    }
                    try
                    {
                        m_Stream.Write(data, 0, data.Length);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("GameServer: send failed: " + e.Message);
                    }
                }
            }

            // The character leaves the game: out of its team and off the online list.
            void Leave()
            {
                if (m_Role == null)
                {
                    return;
                }
                m_Server.m_Requests.Handle(m_Role, c2s_leave_team.t_msg_type, null);
                m_Server.m_Requests.LeaveSight(m_Role);
                m_Server.m_State.SetOnline(m_Role.cid, null);
                // offline from now on
                m_Role.seen = ServerState.Now;
                m_Role = null;
            }

            static object Get(Dictionary<string, object> d, string key)
            {
                object v;
                return d != null && d.TryGetValue(key, out v) ? v : null;
            }

            void Handle(PkgReader.Frame f)
            {
                Dictionary<string, object> d = null;
                if (f.id < PkgReader.C2S_RPC_BASE)
                {
                    d = Package.ins.unpack_type_package(new BitsArray(f.body)) as Dictionary<string, object>;
                }
                else
                {
                    // an rpc request: the fields its message class reads from the frame, and the bit stream for handlers that read it themselves
                    Protocol_base msg = MsgManager.Decode(f);
                    d = new Dictionary<string, object>();
                    if (msg != null)
                    {
                        foreach (System.Reflection.FieldInfo fi in msg.GetType().GetFields())
                        {
                            d[fi.Name] = fi.GetValue(msg);
                        }
                    }
                    d["bits"] = new BitsArray(f.body);
                }
                switch (f.id)
                {
                    case c2s_ask_login.t_msg_type:
                        m_Account = m_Server.m_State.ByToken(Convert.ToUInt32(Get(d, "uid") ?? 0u), Get(d, "tkn") as string);
                        SendLogin();
                        break;
                    case c2s_creat_char.t_msg_type:
                        if (m_Account != null)
                        {
                            ServerSettings s = m_Server.m_Settings;
                            m_Server.m_State.CreateChar(m_Account, Get(d, "name") as string ?? string.Empty, Convert.ToUInt16(Get(d, "carr") ?? 1u), Convert.ToUInt16(Get(d, "sex") ?? 0u), Convert.ToUInt32(Get(d, "camp") ?? 0u), s.StartMap, s.StartX, s.StartY).lvl = (ushort)s.StartLevel;
                        }
                        SendLogin();
                        break;
                    case c2s_delete_char.t_msg_type:
                        if (m_Account != null)
                        {
                            m_Server.m_State.DeleteChar(m_Account, Convert.ToInt32(Get(d, "cid") ?? 0u));
                        }
                        SendLogin();
                        break;
                    case c2s_select_char.t_msg_type:
                        SelectChar(Convert.ToInt32(Get(d, "cid") ?? 0u));
                        break;
                    case c2s_ask_worldcount.t_msg_type:
                    case c2s_ask_rpc_desc.t_msg_type:
                        // asked right after login; the client reads no reply to these
                        break;
                    default:
                        if (m_Role == null || !m_Server.m_Requests.Handle(m_Role, f.id, d))
                        {
                            Console.WriteLine("GameServer: request " + f.id + " (" + f.body.Length + " bytes) not answered");
                        }
                        break;
                }
            }

            // The characters of the logged-in account; a refused login has none.
            void SendLogin()
            {
                s2c_ret_login ret = new RetLogin();
                ret.svr_tm = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                if (m_Account != null)
                {
                    ret.chas = m_Server.m_State.Chars(m_Account);
                }
                Send(ret);
            }

            // Enters the selected character's map.
            void SelectChar(int cid)
            {
                if (m_Account == null)
                {
                    return;
                }
                CharInfo c = m_Server.m_State.FindChar(m_Account, cid);
                uint[] place;
                if (c == null || !m_Account.places.TryGetValue(cid, out place))
                {
                    SendLogin();
                    return;
                }
                c.last = ServerState.Now;
                Leave();
                m_Role = m_Server.m_State.RoleOf((uint)c.cid);
                m_Server.m_State.SetOnline((uint)c.cid, Send);
                s2c_ret_map_change ret = new GameRequests.RetMapChange();
                ret.mapid = place[0];
                ret.iid = (uint)c.cid;
                ret.x = place[1];
                ret.y = place[2];
                ret.gpid = 1;
                ret.dpitms = new List<s2c_item_droped>();
                Send(ret);
                m_Server.m_Requests.Enter(m_Role);
            }
        }

        // ---- the replies it sends, written the way the game's classes read them ----

        class RetLogin : s2c_ret_login
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                Dictionary<string, object> dict = new Dictionary<string, object>();
                if (chas != null)
                {
                    List<object> lst = new List<object>();
                    foreach (CharInfo c in chas)
                    {
                        Dictionary<string, object> d = new Dictionary<string, object>();
                        d["cid"] = c.cid;
                        d["name"] = c.name;
                        d["carr"] = (uint)c.carr;
                        d["sex"] = (uint)c.sex;
                        d["camp"] = c.camp;
                        d["lvl"] = (uint)c.lvl;
                        d["clvl"] = (uint)c.clvl;
                        d["last"] = c.last;
                        d["crtm"] = c.crtm;
                        d["letm"] = c.letm;
                        d["blktm"] = c.blktm;
                        if (c.eqp != null)
                        {
                            List<object> eqps = new List<object>();
                            foreach (cha_eqp e in c.eqp)
                            {
                                Dictionary<string, object> de = new Dictionary<string, object>();
                                de["pos"] = e.pos;
                                de["ava"] = e.ava;
                                eqps.Add(de);
                            }
                            d["eqp"] = eqps;
                        }
                        if (c.edue != null)
                            d["edue"] = write_edu(c.edue);
                        if (c.eduw != null)
                            d["eduw"] = write_edu(c.eduw);
                        lst.Add(d);
                    }
                    dict["chas"] = lst;
                }
                dict["svr_tm"] = svr_tm;
                byte[] _tmp = Package.ins.pack_type_package(2, dict);
                ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
                ms.WriteBytes(_tmp);
                return ms.OutByte();
            }

            static Dictionary<string, object> write_edu(cha_edu edu)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d["tpid"] = edu.tpid;
                d["line"] = edu.line;
                d["act"] = edu.act;
                return d;
            }
        }
    }
}
