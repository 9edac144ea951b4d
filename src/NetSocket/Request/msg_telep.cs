namespace NetSocket.Request
{
    // 技能带的瞬移
    public class msg_telep
    {
    }
}
