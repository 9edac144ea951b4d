/*
 * Keeps a single server connection in static state. Connect replaces any previous socket, starts a
 * background reader thread bound to its own TcpClient, then sends the login request. Both Send and
 * the reader close the socket through close under send_lock. close ignores any client that is not
 * the current one, so a stale reader or failed send cannot tear down a newer connection.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using NetSocket;
using NetSocket.Request;
using UnityEngine;

namespace NetworkManager
{
    // 与游戏服务器的 TCP 连接：连接后发 c2s_ask_login 登录；读线程按帧读出消息交给 MsgManager，
    // 消息在游戏帧里分发（帧格式见 NetSocket.PkgReader）。encrypt/decrypt 为空时不加密。
    public class ClientHandle
    {
        /// <summary>
        /// Both ciphers are reset on every successful connect, so their state starts fresh with
        /// each new socket.
        /// </summary>
        public static Crypt encrypt;
        public static Crypt decrypt;

        // 断线后重连：登录请求带 recn，登录应答到达后执行 EnterDo（reChose 时先按应答刷新角色列表）
        public static bool needReConnect;
        public static bool reChose;
        public static Action EnterDo;

        private static TcpClient client;
        private static NetworkStream stream;
        private static bool connected;
        private static object send_lock = new object();

        public static bool IsConnected
        {
            get { return connected; }
        }

        public static void Connect(string ip, int port, string token, uint uid)
        {
            // Passing false keeps the reconnect flags, EnterDo and queued messages, so a pending
            // reconnect can still complete when the new login reply arrives.
            Disconnect(false);
            MsgManager.Init();

            TcpClient c = new TcpClient();
            try
            {
                c.Connect(ip, port);
            }
            catch (Exception e)
            {
                Debug.LogError("ClientHandle: connect " + ip + ":" + port + " failed: " + e.Message);
                c.Close();
                // On failure nothing is assigned, so connected stays false and later Send calls
                // are dropped with a warning.
                return;
            }
            if (encrypt != null) encrypt.Reset();
            if (decrypt != null) decrypt.Reset();
            client = c;
            stream = c.GetStream();
            connected = true;

            // The reader receives c itself rather than the static field, so it can detect when its
            // connection has been replaced.
            Thread reader = new Thread(read_loop);
            reader.IsBackground = true;
            reader.Start(c);

            c2s_ask_login login = new c2s_ask_login();
            login.token = token;
            login.uid = uid;
            login.device = Environment.MachineName;
            login.OS = Environment.OSVersion.VersionString;
            // recon is 1 only while a reconnect is pending; OnLoginRes clears needReConnect when
            // the reply arrives.
            login.recon = needReConnect ? 1 : 0;
            Send(login);
        }

        public static void Send(Iclient_requst msg)
        {
            byte[] data = msg.writebyte();
            if (data == null || data.Length == 0)
                return;
            lock (send_lock)
            {
                if (!connected)
                {
                    Debug.LogWarning("ClientHandle: not connected, " + msg.GetType().Name + " dropped");
                    return;
                }
                // Encoding and writing under one lock keep the cipher order identical to the order
                // in which bytes reach the stream, even when several threads send.
                if (encrypt != null)
                    encrypt.Encode(data, 0, data.Length);
                try
                {
                    stream.Write(data, 0, data.Length);
                }
                catch (Exception e)
                {
                    Debug.LogError("ClientHandle: send failed: " + e.Message);
                    // A failed write drops the connection; the reader then exits without logging,
                    // because its client is no longer current.
                    close(client);
                }
            }
        }

        // logout 为真时同时放弃待重连的动作和尚未分发的消息
        public static void Disconnect(bool logout = true)
        {
            lock (send_lock)
            {
                close(client);
            }
            if (logout)
            {
                needReConnect = false;
                reChose = false;
                EnterDo = null;
                MsgManager.Clear();
            }
        }

        // 登录应答到达：同步服务器时间，完成重连
        public static void OnLoginRes(s2c_ret_login msg)
        {
            // The server clock is synced on every login reply, whether or not a reconnect is
            // pending.
            Connection.sync_server_tm(msg.svr_tm);
            if (!needReConnect)
                return;
            needReConnect = false;
            if (reChose && msg.chas != null && SystemManager.instance != null)
                SystemManager.instance.mCharList = msg.chas;
            reChose = false;
            // EnterDo is cleared before it is invoked, so an action that sets a new EnterDo does
            // not have it wiped afterwards.
            Action act = EnterDo;
            EnterDo = null;
            if (act != null)
                act();
        }

        private static void close(TcpClient c)
        {
            // Only the current client is closed; a null or older client is ignored.
            if (c == null || c != client)
                return;
            connected = false;
            client = null;
            stream = null;
            c.Close();
        }

        private static void read_loop(object arg)
        {
            TcpClient c = (TcpClient)arg;
            PkgReader reader = new PkgReader(PkgReader.S2C_TYPE_BASE, PkgReader.S2C_RPC_BASE);
            byte[] buf = new byte[8192];
            try
            {
                NetworkStream s = c.GetStream();
                while (true)
                {
                    int n = s.Read(buf, 0, buf.Length);
                    if (n <= 0)
                        break;
                    if (c != client)
                        break;
                    // Each chunk is decrypted in arrival order before Push, and Push may yield
                    // zero, one or several frames for a single chunk.
                    if (decrypt != null)
                        decrypt.Encode(buf, 0, n);
                    foreach (PkgReader.Frame f in reader.Push(buf, 0, n))
                    {
                        // Frames that Decode turns into null are dropped; the rest are queued by
                        // Post for dispatch in the game frame.
                        Protocol_base msg = MsgManager.Decode(f);
                        if (msg != null)
                            MsgManager.Post(msg);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from a replaced connection are not logged.
                if (c == client)
                    Debug.LogError("ClientHandle: connection lost: " + e.Message);
            }
            lock (send_lock)
            {
                close(c);
            }
        }
    }
}
