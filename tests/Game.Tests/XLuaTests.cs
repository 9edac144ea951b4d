using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using XLua;
using Xunit;

public class XLuaTests
{
    [Fact]
    public void HotfixFetchedFromTheServerRunsAndPatchesAHotfixPoint()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://localhost:" + port + "/");
        server.Start();
        Thread serving = new Thread(() =>
        {
            try
            {
                while (server.IsListening)
                {
                    HttpListenerContext ctx = server.GetContext();
                    byte[] body = new byte[0];
                    if (ctx.Request.Url.AbsolutePath == "/hotfix/7.txt")
                    {
                        body = Encoding.UTF8.GetBytes("hotfix_version = 7\nxlua.hotfix(CS.NineContent, 'ReturnChaperIndex', function(chaper) return 'patched' .. chaper end)");
                    }
                    else
                    {
                        ctx.Response.StatusCode = 404;
                    }
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        });
        serving.IsBackground = true;
        serving.Start();

        GameObject go = new GameObject("HotfixManager");
        HotfixManager manager = go.AddComponent<HotfixManager>();
        manager.SetConfig("http://localhost:" + port + "/", "hotfix", 7);
        bool done = false;
        manager.StartCoroutine(manager.DownLoadHotfixFile(() => done = true));
        for (int i = 0; i < 400 && !done; i++)
        {
            Engine.Step();
            Thread.Sleep(5);
        }
        server.Stop();
        UnityEngine.Object.DestroyImmediate(go);

        Assert.True(done);
        Assert.Equal(7L, LuaBindingManager.luaenv.DoString("return hotfix_version")[0]);
        try
        {
            Assert.Equal("patched3", NineContent.ReturnChaperIndex(3));
        }
        finally
        {
            LuaBindingManager.luaenv.DoString("xlua.hotfix(CS.NineContent, 'ReturnChaperIndex', nil)");
        }
        Assert.Equal("san", NineContent.ReturnChaperIndex(3));

        // a patch reaches the patched object's own fields and methods and a game class's static ones; a missing member is an error
        NineContent page = new GameObject("NineContentObj").AddComponent<NineContent>();
        page.ResetCnt = new GameObject("ResetCnt").AddComponent<UILabel>();
        LuaBindingManager.luaenv.DoString("xlua.hotfix(CS.NineContent, 'SetResetCnt', function(self, txt) self.ResetCnt.text = CS.NineContent.ReturnChaperIndex(tonumber(txt)) .. self.ResetCnt.name end)");
        try
        {
            page.SetResetCnt("3");
            Assert.Equal("sanResetCnt", page.ResetCnt.text);
            LuaBindingManager.luaenv.DoString("xlua.hotfix(CS.NineContent, 'SetResetCnt', function(self, txt) self.NoSuchLabel.text = txt end)");
            Assert.Contains("no member NoSuchLabel in NineContent", Assert.ThrowsAny<Exception>(() => page.SetResetCnt("3")).Message);
        }
        finally
        {
            LuaBindingManager.luaenv.DoString("xlua.hotfix(CS.NineContent, 'SetResetCnt', nil)");
        }
    }

}
