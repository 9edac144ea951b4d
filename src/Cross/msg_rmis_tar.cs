namespace Cross
{
    // 日常任务目标进度
    public class msg_rmis_tar
    {
        public uint mistarid;
        public uint cnt;
        public uint cnt_tar;
        public uint acpmis;

        public void read(NetSocket.Request.BitsArray buff)
        {
            mistarid = buff.read_uint(16);
            cnt = buff.read_uint(16);
            cnt_tar = buff.read_uint(16);
            acpmis = buff.read_uint(16);
        }

        public void write(NetSocket.Request.BitsArray bita)
        {
            bita.write_uint(mistarid, 16);
            bita.write_uint(cnt, 16);
            bita.write_uint(cnt_tar, 16);
            bita.write_uint(acpmis, 16);
        }
    }
}
