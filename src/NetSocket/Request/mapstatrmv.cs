/*
 * Reads the id of the removed map object as a 16-bit value.
 */
namespace NetSocket.Request
{
    // 地图上移除的状态物件
    public class mapstatrmv
    {
        public uint id;

        public void read(BitsArray buff)
        {
            id = buff.read_uint(16);
        }
    }
}
