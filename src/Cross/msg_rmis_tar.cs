/*
 * Reads mistarid, cnt, cnt_tar and acpmis from a BitsArray in that order, each as read_uint(16);
 * the order must match the stream.
 */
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
    }
}
