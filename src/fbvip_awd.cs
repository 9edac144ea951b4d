// VIP 等级奖励的领取状态
public class fbvip_awd
{
    public uint lvl;
    public uint get_state;

    /// <summary>
    /// Reads an 8-bit VIP level, then an 8-bit get_state.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        lvl = buff.read_uint(8);
        get_state = buff.read_uint(8);
    }
}
