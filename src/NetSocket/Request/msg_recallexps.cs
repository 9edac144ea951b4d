/*
 * Data holder for recoverable experience, split into mission and dungeon parts.
 */
namespace NetSocket.Request
{
    // 经验找回
    public class msg_recallexps
    {
        public uint misget;
        public uint lvlget;
        public uint miscnt;
        public uint misexp;
        public uint lvlcnt;
        public uint lvlexp;
    }
}
