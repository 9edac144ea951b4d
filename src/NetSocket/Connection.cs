/*
 * Keeps a server clock in Unix milliseconds as the last synced base plus the milliseconds a
 * Stopwatch has counted since then. Until sync_server_tm is called, the base is the local UTC time
 * taken when the class was initialized.
 */
using System;
using System.Diagnostics;

namespace NetSocket
{
    // 服务器时钟（毫秒，Unix 时间）。登录应答带来服务器时间后按本地流逝时间推算；
    // 未同步前为本机 UTC 时间。
    public class Connection
    {
        private static long sync_server_ms = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        private static Stopwatch since_sync = Stopwatch.StartNew();

        public static long cur_server_tm
        {
            get { return sync_server_ms + since_sync.ElapsedMilliseconds; }
        }

        public static long cur_server_ms_tm
        {
            get { return cur_server_tm; }
        }

        public static void sync_server_tm(long server_ms)
        {
            sync_server_ms = server_ms;
            // A fresh stopwatch makes the elapsed count start again from zero at the new base.
            since_sync = Stopwatch.StartNew();
        }
    }
}
