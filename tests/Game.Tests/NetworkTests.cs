/*
 * Tests the wire format. Requests are encoded and split back into frames by PkgReader, replies
 * built as the server writes them are decoded by MsgManager, and a frame travels over loopback TCP
 * through NetworkManager.ClientHandle to a registered listener. Type-package requests carry a body
 * that is unpacked into named fields. RPC requests and replies carry fixed-width bit fields that
 * are read in order. The last test covers the condition list checked by checks.is_attchk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    // 把一条消息写成的帧交给读帧器，得到（编号, 帧体）
    static PkgReader.Frame OneFrame(byte[] data, uint type_base, uint rpc_base)
    {
        // PkgReader splits bytes into frames using the type and rpc bases for one direction of
        // traffic. The data here must hold exactly one frame.
        List<PkgReader.Frame> frames = new PkgReader(type_base, rpc_base).Push(data, 0, data.Length);
        Assert.Single(frames);
        return frames[0];
    }

    // 服务器写的一条 rpc 回复：帧头，消息号的低位，位流
    static byte[] Reply(byte n, BitsArray bita)
    {
        Protocol_base msg = new Protocol_base();
        // The body is the low byte of the message number followed by the bit stream's bytes.
        byte[] body = new byte[bita.get_byte_size() + 1];
        body[0] = n;
        Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
        // The length given to the header is the body length plus 2.
        msg.ms.WriteBytes(msg.make_rpc_pkg_header((uint)(body.Length + 2), 0));
        msg.ms.WriteBytes(body);
        return msg.ms.OutByte();
    }

    [Fact]
    public void TypePackageRequestReadsBackFieldByField()
    {
        c2s_creat_char req = new c2s_creat_char();
        req.name = "名字abc";
        req.carr = 3;
        req.sex = 1;
        req.camp = 2;

        PkgReader.Frame f = OneFrame(req.writebyte(), PkgReader.C2S_TYPE_BASE, PkgReader.C2S_RPC_BASE);
        Assert.Equal(20005u, f.id);
        Dictionary<string, object> d = (Dictionary<string, object>)Package.ins.unpack_type_package(new BitsArray(f.body));
        Assert.Equal("名字abc", d["name"]);
        Assert.Equal(3u, d["carr"]);
        Assert.Equal(1u, d["sex"]);
        Assert.Equal(2u, d["camp"]);
    }

    [Fact]
    public void RpcRequestReadsBackFieldByField()
    {
        c2s_cast_target_skill req = new c2s_cast_target_skill();
        // Each value is the largest its field width holds (32, 12 and 14 bits), so reading the
        // fields back shows nothing is cut off.
        req.start_tm = 0xFFFFFFFF;
        req.to_iid = 4095;
        req.sid = 17;
        req.x = 16383;
        req.y = 0;

        PkgReader.Frame f = OneFrame(req.writebyte(), PkgReader.C2S_TYPE_BASE, PkgReader.C2S_RPC_BASE);
        Assert.Equal(60004u, f.id);
        BitsArray b = new BitsArray(f.body);
        // The fields are read in the order and widths the request writes them: 32, 12, 12, 14 and
        // 14 bits.
        Assert.Equal(0xFFFFFFFFu, b.read_uint(32));
        Assert.Equal(4095u, b.read_uint(12));
        Assert.Equal(17u, b.read_uint(12));
        Assert.Equal(16383u, b.read_uint(14));
        Assert.Equal(0u, b.read_uint(14));
    }

    [Fact]
    public void ReplyDecodesAndTruncatedReplyIsSkipped()
    {
        // s2c_add_state：iid 77，一个状态 {id 9, end_tm 123456}
        BitsArray b = new BitsArray();
        // The fields in order are iid (16 bits), the state count (8 bits), then each state's id
        // (16 bits) and end_tm (32 bits).
        b.write_uint(77, 16);
        b.write_uint(1, 8);
        b.write_uint(9, 16);
        b.write_uint(123456, 32);

        PkgReader.Frame f = OneFrame(Reply(24, b), PkgReader.S2C_TYPE_BASE, PkgReader.S2C_RPC_BASE);
        s2c_add_state back = (s2c_add_state)MsgManager.Decode(f);
        Assert.Equal(77u, back.iid);
        Assert.Equal(9u, back.states[0].id);
        Assert.Equal(123456u, back.states[0].end_tm);

        // Only the message number byte is kept. A reply cut short this way decodes to null instead
        // of throwing.
        f.body = new byte[] { f.body[0] };
        Assert.Null(MsgManager.Decode(f));
    }

    [Fact]
    public void ReplyOverLoopbackReachesHandlerOnNextFrameAndUnknownIdIsSkipped()
    {
        // Port 0 lets the system choose a free port, which is then read back.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        int port = ((IPEndPoint)server.LocalEndpoint).Port;
        List<s2c_team_change> got = new List<s2c_team_change>();
        Action<s2c_team_change> handler = m => got.Add(m);
        MsgManager.AddListener(handler);
        // Encryption is turned off so the test can read and write raw frames.
        NetworkManager.ClientHandle.encrypt = null;
        NetworkManager.ClientHandle.decrypt = null;
        try
        {
            NetworkManager.ClientHandle.Connect("127.0.0.1", port, "tkn", 5);
            using (TcpClient peer = server.AcceptTcpClient())
            {
                NetworkStream s = peer.GetStream();
                // 先读出登录请求
                byte[] head = new byte[4];
                // The first 4 bytes the client sends are the start of its login request, with the
                // top bit of the first byte set.
                Assert.Equal(4, s.Read(head, 0, 4));
                Assert.True((head[0] & 0x80) != 0);

                // s2c_team_change：cid 42，teamid 7
                BitsArray b = new BitsArray();
                b.write_uint(42, 32);
                b.write_uint(7, 32);
                byte[] unknown = { 0x00, 0x04, 199, 0x55 };      // rpc 帧，编号 50199 没有消息类
                byte[] reply = Reply(136, b);
                // The unknown frame is sent first. The later reply still reaching the handler
                // shows the unknown one was skipped without breaking the stream.
                s.Write(unknown, 0, unknown.Length);
                s.Write(reply, 0, reply.Length);

                // Delivery happens during Engine.Step, so the test steps the engine up to 200
                // times, 10 ms apart, until the handler fires.
                for (int i = 0; i < 200 && got.Count == 0; ++i)
                {
                    System.Threading.Thread.Sleep(10);
                    Engine.Step();
                }
                Assert.Single(got);
                Assert.Equal(42u, got[0].cid);
                Assert.Equal(7u, got[0].teamid);
                // The connection stays up after the unknown frame.
                Assert.True(NetworkManager.ClientHandle.IsConnected);
            }
        }
        finally
        {
            // The listener is removed so later tests do not get team changes.
            MsgManager.RemoveListener(handler);
            NetworkManager.ClientHandle.Disconnect();
            server.Stop();
        }
    }

    // 条件列表：每条 {name, min, max, equal}（配置里是字符串），全部满足才通过；没有角色不通过
    [Fact]
    public void AttchkNeedsEveryCondition()
    {
        Cross.Variant lvl = new Cross.Variant();
        lvl["name"] = "level";
        lvl["min"] = "10";
        lvl["max"] = "40";
        Cross.Variant carr = new Cross.Variant();
        carr["name"] = "carr";
        carr["equal"] = "2";
        Cross.Variant list = new Cross.Variant();
        list.pushBack(lvl);
        list.pushBack(carr);
        Cross.RoleInfo info = new Cross.RoleInfo();
        info.level = 40;
        info.carr = 2;

        // The bounds are inclusive: level 40 passes and 41 fails. Level 10 with class 3 fails on
        // the class condition alone, and a null role fails.
        Assert.True(checks.is_attchk(list, info));
        info.level = 41;
        Assert.False(checks.is_attchk(list, info));
        info.level = 10;
        info.carr = 3;
        Assert.False(checks.is_attchk(list, info));
        Assert.False(checks.is_attchk(lvl, null));
    }
}
