/*
 * Describes one arena opponent and reads it as a 32-bit id, a 16-bit rank, a signed 32-bit combpt
 * and a one-bit flag.
 */
namespace NetSocket
{
    // 竞技场可挑战的对手
    public class msg_olarena_challenge
    {
        public uint id;
        public uint rank;
        public int combpt;
        public bool ismon;

        public void read(NetSocket.Request.BitsArray buff)
        {
            id = buff.read_uint(32);
            rank = buff.read_uint(16);
            combpt = buff.read_int(32);
            ismon = buff.read_bool();
        }
    }
}
