/*
 * Reads an 8-bit count, then that many type-and-count entries into a fresh list, replacing any
 * earlier list; at most 255 entries fit.
 */
using System.Collections.Generic;

namespace LuaInterface
{
    // 可找回资源的列表
    public class msg_data_lst
    {
        public List<msg_can_get_lst> can_get_lst;

        public void read(NetSocket.Request.BitsArray buff)
        {
            uint cnt, i;
            can_get_lst = new List<msg_can_get_lst>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_can_get_lst e = new msg_can_get_lst();
                e.read(buff);
                can_get_lst.Add(e);
            }
        }
    }
}
