namespace NetSocket.Request
{
    // 技能带的跳跃
    public class msg_jump
    {
    }
}
