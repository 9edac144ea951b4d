namespace NetSocket.Request
{
    // 副本积分榜的一项
    public class msg_pvipinfo_board
    {
        public uint cid;
        public uint pt;
        public uint sideid;
        public uint idx;

        public void read(BitsArray buff)
        {
            cid = buff.read_uint(32);
            pt = buff.read_uint(32);
            sideid = buff.read_uint(8);
            idx = buff.read_uint(16);
        }

        public void write(BitsArray bita)
        {
            bita.write_uint(cid, 32);
            bita.write_uint(pt, 32);
            bita.write_uint(sideid, 8);
            bita.write_uint(idx, 16);
        }
    }
}
