// 副本击杀触发器：怪物与已击杀数
public class kmtrigs
{
    public uint mid;
    public uint cnt;

    /// <summary>
    /// Reads mid, then cnt, each 16 bits, so each is between 0 and 65535.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        mid = buff.read_uint(16);
        cnt = buff.read_uint(16);
    }
}
