/*
 * Opens the activity hall on page 1, clicks the entry in grid cell 0 (an activity open all day),
 * and checks that its join button is active and that its name and its time span of 00:00-23:59 are
 * shown.
 */
using UnityEngine;
using Xunit;

// 活动类的玩法: 打开界面(GUIManager), 点按钮, 看界面
[Collection("engine")]
public class ActivityJobsTests
{
    [Fact]
    public void ActivityHallListsTodaysActivitiesAndClickingOneShowsItWithItsJoinButton()
    {
        TestWorld.Database();
        ActivityHallPanel hall = GUIManager.ActivityHallPanel;
        hall.ShowPad(true, 1);
        //全天开放的活动在第0格, 正在进行: 能参加
        hall.actGrid.transform.Find("0").GetChild(0).gameObject.SendMessage("OnClick");
        Assert.True(hall.JoinIn.activeSelf);
        Assert.Equal("江湖泡点", hall.actName.text);
        Assert.Equal("00:00-23:59", hall.actTime.text);
        hall.ShowPad(false);
    }
}
