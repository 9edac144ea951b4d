namespace NetSocket.Request
{
    // 帮派花费的道具
    public class itmsC
    {
        public uint tpid;
        public uint cnt;

        public void read(BitsArray buff)
        {
            tpid = buff.read_uint(16);
            cnt = buff.read_uint(16);
        }

        public void write(BitsArray bita)
        {
            bita.write_uint(tpid, 16);
            bita.write_uint(cnt, 16);
        }
    }
}
