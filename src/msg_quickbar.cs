// 快捷栏的一格：位置、链接类型、技能/道具 id
public class msg_quickbar
{
    public uint pos;
    public uint linktp;
    public uint id;

    /// <summary>
    /// Reads an 8-bit slot and link type, then a 16-bit id whose meaning depends on linktp.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        pos = buff.read_uint(8);
        linktp = buff.read_uint(8);
        id = buff.read_uint(16);
    }
}
