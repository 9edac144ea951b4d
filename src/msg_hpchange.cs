// 血量变化：来源、增减、技能、是否死亡
public class msg_hpchange
{
    public uint frm_iid;
    public int hpadd;
    public uint sid;
    public bool die;

    /// <summary>
    /// hpadd is a signed 32-bit value, so it can carry both losses and gains; die takes one bool.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        frm_iid = buff.read_uint(16);
        hpadd = buff.read_int(32);
        sid = buff.read_uint(16);
        die = buff.read_bool();
    }
}
