// Stand-in for the xLua runtime: DelegateBridgeBase, a Lua function kept by registry reference for the generated bridge methods.
using System;

namespace XLua
{
    public abstract class DelegateBridgeBase
    {
        public int luaReference;
        public LuaEnv luaEnv;
        public int errorFuncRef;

        public DelegateBridgeBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
            errorFuncRef = luaenv.errorFuncRef;
        }

        ~DelegateBridgeBase()
        {
            if (luaEnv != null)
            {
                luaEnv.equeueGCAction(luaReference);
            }
        }
    }
}
