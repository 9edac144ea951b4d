// Stand-in for the xLua runtime: LuaException, the error a failed Lua call is thrown as.
using System;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }
}
