namespace NetSocket.Request
{
    // 技能带的击飞
    public class msg_fly
    {
    }
}
