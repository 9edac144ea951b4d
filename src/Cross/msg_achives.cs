namespace Cross
{
    // 成就：id 与达成时间
    public class msg_achives
    {
        public uint id;
        public uint tm;

        public void read(NetSocket.Request.BitsArray buff)
        {
            id = buff.read_uint(16);
            tm = buff.read_uint(32);
        }

        public void write(NetSocket.Request.BitsArray bita)
        {
            bita.write_uint(id, 16);
            bita.write_uint(tm, 32);
        }
    }
}
