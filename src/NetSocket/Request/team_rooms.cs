/*
 * Describes one room entry in a room list and reads it from the bit buffer in a fixed order.
 */
namespace NetSocket.Request
{
    // 房间列表中的一个房间
    public class team_rooms
    {
        public uint room;
        public uint rid;
        public uint owner;
        public uint cnt;
        public bool ready;
        public bool passwd;
        public uint bpt;

        /// <summary>
        /// Consumes 16+32+32+8+1+1+32 = 122 bits, so the caller must call it exactly at the start
        /// of the entry.
        /// </summary>
        public void read(BitsArray buff)
        {
            room = buff.read_uint(16);
            rid = buff.read_uint(32);
            owner = buff.read_uint(32);
            cnt = buff.read_uint(8);
            ready = buff.read_bool();
            passwd = buff.read_bool();
            bpt = buff.read_uint(32);
        }
    }
}
