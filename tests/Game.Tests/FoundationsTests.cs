using System.Collections.Generic;
using System.Threading;
using Cross;
using Mogo.Util;
using Xunit;

public class FoundationsTests
{
    // general.xml 读入后的形状：元素成为数组，属性是字符串值
    private static Variant boxConf()
    {
        Variant conf = new Variant();
        conf.setToDct();
        Variant boxes = new Variant();
        Variant a = new Variant();
        a["id"] = "101,102";
        a["type"] = "3";
        Variant b = new Variant();
        b["id"] = "201";
        b["type"] = "5";
        boxes.pushBack(a);
        boxes.pushBack(b);
        conf["boxId"] = boxes;
        return conf;
    }

    [Fact]
    public void GeneralConfigReadsBoxTypeThroughVariant()
    {
        ClientGeneralConfig cfg = new ClientGeneralConfig();
        cfg.conf = boxConf();
        Assert.Equal(3u, cfg.GetBoxId(102));
        Assert.Equal(5u, cfg.GetBoxId(201));
        Assert.Equal(0u, cfg.GetBoxId(999));
    }

    [Fact]
    public void TimerHeapFiresInOrderRepeatsAndCancels()
    {
        List<string> fired = new List<string>();
        uint late = TimerHeap.AddTimer(60, 0, () => fired.Add("late"));
        TimerHeap.AddTimer(0, 0, () => fired.Add("first"));
        TimerHeap.AddTimer(0, 0, () => fired.Add("second"));
        uint cancelled = TimerHeap.AddTimer(0, 0, () => fired.Add("cancelled"));
        int repeats = 0;
        uint rep = 0;
        rep = TimerHeap.AddTimer(0, 20, () =>
        {
            repeats++;
            if (repeats == 3)
            {
                TimerHeap.DelTimer(rep);
            }
        });
        TimerHeap.DelTimer(cancelled);
        TimerHeap.Tick();
        Assert.Equal(new List<string> { "first", "second" }, fired);
        for (int i = 0; i < 12; i++)
        {
            Thread.Sleep(15);
            TimerHeap.Tick();
        }
        Assert.Equal(new List<string> { "first", "second", "late" }, fired);
        Assert.Equal(3, repeats);
        TimerHeap.DelTimer(late);
    }

    [Fact]
    public void FrameTimerHeapFollowsGameTime()
    {
        float start = UnityEngine.Time.time;
        float firedAt = -1f;
        int count = 0;
        uint id = Welrovo.Util.FrameTimerHeap.AddTimer(100, 100, () =>
        {
            count++;
            if (firedAt < 0f)
            {
                firedAt = UnityEngine.Time.time;
            }
        });
        for (int i = 0; i < 12; i++)
        {
            Welrovo.Util.FrameTimerHeap.Tick();
            UnityEngine.Engine.Step();
        }
        Welrovo.Util.FrameTimerHeap.Tick();
        Welrovo.Util.FrameTimerHeap.DelTimer(id);
        int after = count;
        UnityEngine.Engine.Step();
        Welrovo.Util.FrameTimerHeap.Tick();
        Assert.True(firedAt - start >= 0.099f);
        Assert.True(count >= 3);
        Assert.Equal(after, count);
    }

    [Fact]
    public void NumbersReadInChinese()
    {
        Assert.Equal("十二", 12u.ToChinese());
        Assert.Equal("一百零五", 105u.ToChinese());
        Assert.Equal("二万零一", 20001u.ToChinese());
        Assert.Equal("十万零一十", 100010u.ToChinese());
    }

    [Fact]
    public void PrintfFillsPlaceholdersInOrder()
    {
        Assert.Equal("1 of 2, %s", DebugTrace.Printf("%s of %s, %s", "1", "2"));
        Assert.Equal("no args", DebugTrace.Printf("no args", "x"));
    }
}
