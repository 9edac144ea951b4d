/*
 * Integer codes for a change to an active task: 1 means update and 2 means finished.
 */
namespace NetSocket.Request
{
    // 活跃任务的变化类型
    public class dmis_op
    {
        public const int UPDATE = 1;
        public const int FIN = 2;
    }
}
