using System;
using System.Collections.Generic;
using System.IO;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class WorldJobsTests
{
    static void Try(StringWriter log, string name, Action a)
    {
        log.WriteLine("== " + name);
        try { a(); } catch (Exception e) { log.WriteLine("EXC " + e); }
    }

    [Fact]
    public void Explore()
    {
        StringWriter err = new StringWriter();
        TextWriter old = Console.Error;
        TextWriter oldOut = Console.Out;
        Console.SetError(err);
        Console.SetOut(err);
        try
        {
            TestWorld.Database();
            TestWorld.Managers();
            GameDataManager.Dispos();
            MsgManager.Init();
            using (TestWorld.Server server = new TestWorld.Server())
            {
                Try(err, "mail list", () =>
                {
                    s2c_get_mail_list l = new s2c_get_mail_list();
                    mails m = new mails(); m.id = 3; m.tm = 10; m.title = "hello"; m.itms_cnt = 1;
                    l.mails = new List<mails> { m };
                    TestWorld.Receive(l);
                });
                Try(err, "mail open", () => GUIManager.MailPanel.ShowPad(true));
                Try(err, "mail items", () => err.WriteLine("items " + GUIManager.MailPanel.mailList.Count));
                Try(err, "mail click", () => { foreach (var t in GUIManager.MailPanel.mailList.Values) t.gameObject.SendMessage("OnClick"); });
                Try(err, "mail frame", () => { var f = server.Next(); err.WriteLine("SENT " + f.id); });
                Try(err, "mail get", () => { s2c_get_mail g = new s2c_get_mail(); g.id = 3; g.title = "hello"; g.msg = "body"; g.tm = 10; g.itm = new s2c_get_mail.itmC(); g.itm.gld = 5; TestWorld.Receive(g); });
                Try(err, "mail shown", () => err.WriteLine("title " + GUIManager.MailPanel.mailTitle.text + " desc " + GUIManager.MailPanel.mailDesc.text));
                Try(err, "mail getitm", () => GUIManager.MailPanel.OnClickGet());
                Try(err, "mail frame", () => { var f = server.Next(); err.WriteLine("SENT " + f.id); });
                Try(err, "bag items", () =>
                {
                    s2c_get_items_res items = new s2c_get_items_res();
                    EquipInfo e = new EquipInfo(); e.id = 11; e.tpid = 500; e.cnt = 3;
                    items.itm = new List<EquipInfo> { e };
                    items.maxi = 40;
                    TestWorld.Receive(items);
                });
                Try(err, "bag open", () => GUIManager.BagPanel.ShowPad(true, 1));
                Try(err, "bag step", () => Engine.Step());
                Try(err, "task accept", () =>
                {
                    string dir = Path.Combine(Application.streamingAssetsPath, "config/");
                    LoadConfigManager.svrMissionConfig.LoadMissionConfig(File.ReadAllBytes(dir + "mis.cxml"));
                    LoadConfigManager.svrNpcConfig.LoadNPCConfig(File.ReadAllBytes(dir + "npcs.cxml"));
                    LoadConfigManager.svrMonsterConfig.LoadMonsterConfig(File.ReadAllBytes(dir + "mons.cxml"));
                    LoadConfigManager.svrItemConfig.LoadItemConfig(File.ReadAllBytes(dir + "items.cxml"));
                    LoadConfigManager.svrGeneralConfig.LoadGeneralConfig(File.ReadAllBytes(dir + "general.cxml"));
                    s2c_accept_mis_res acc = new s2c_accept_mis_res(); acc.res = 1; acc.misid = 10002;
                    TestWorld.Receive(acc);
                });
                Try(err, "task open", () => GUIManager.TaskPanel.ShowPad(true, 1));
                Try(err, "task step", () => Engine.Step());
                Try(err, "track", () => err.WriteLine("track " + GUIManager.MainGUIPanel.taskTrackLabel.text));
                Try(err, "task show", () => { foreach (var t in GUIManager.TaskPanel.GetComponentsInChildren<UILabel>(true)) err.WriteLine("  label " + t.name + "=" + t.text); });
                Try(err, "team open", () => GUIManager.Teampanel.ShowPad(true));
                Try(err, "team step", () => Engine.Step());
                Try(err, "map open", () => GUIManager.MapPanel.ShowPad(true));
            }
        }
        finally
        {
            Console.SetError(old);
            Console.SetOut(oldOut);
            File.WriteAllText("/tmp/wj/explore.txt", err.ToString());
        }
    }
}
