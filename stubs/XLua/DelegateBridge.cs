// Stand-in for the xLua runtime: the runtime's part of the partial DelegateBridge, its constructor; the generated methods and GetDelegateByType are the game's, in src/XLua.
using System;

namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
    }
}
