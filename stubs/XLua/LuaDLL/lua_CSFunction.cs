// Stand-in for the xLua runtime: lua_CSFunction, a C# function Lua can call (the generated wraps' members).
using System;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);
}
