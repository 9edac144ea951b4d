// Stand-in for the xLua runtime: XLua.LuaDLL.Lua, the native Lua API calls the generated glue makes, mapped onto KeraLua.
using System;
using KeraLua;

namespace XLua.LuaDLL
{
    public static class Lua
    {
        public const int LUA_MULTRET = -1;

        static KeraLua.Lua S(IntPtr L)
        {
            return KeraLua.Lua.FromIntPtr(L);
        }

        public static int lua_gettop(IntPtr L)
        {
            return S(L).GetTop();
        }

        public static void lua_settop(IntPtr L, int newTop)
        {
            S(L).SetTop(newTop);
        }

        public static void lua_pop(IntPtr L, int amount)
        {
            S(L).Pop(amount);
        }

        public static void lua_pushvalue(IntPtr L, int idx)
        {
            S(L).PushCopy(idx);
        }

        public static void lua_remove(IntPtr L, int index)
        {
            S(L).Remove(index);
        }

        public static bool lua_isnil(IntPtr L, int index)
        {
            return S(L).IsNil(index);
        }

        public static void lua_pushnil(IntPtr L)
        {
            S(L).PushNil();
        }

        public static void lua_pushnumber(IntPtr L, double number)
        {
            S(L).PushNumber(number);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            S(L).PushBoolean(value);
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            S(L).PushString(str);
        }

        public static void xlua_pushinteger(IntPtr L, int value)
        {
            S(L).PushInteger(value);
        }

        public static void xlua_pushuint(IntPtr L, uint value)
        {
            S(L).PushInteger(value);
        }

        public static void lua_pushint64(IntPtr L, long value)
        {
            S(L).PushInteger(value);
        }

        // the caller keeps the function alive as long as the state may call it
        public static void lua_pushstdcallcfunction(IntPtr L, LuaFunction function)
        {
            S(L).PushCFunction(function);
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            return S(L).ToNumber(index);
        }

        public static bool lua_toboolean(IntPtr L, int index)
        {
            return S(L).ToBoolean(index);
        }

        public static string lua_tostring(IntPtr L, int index)
        {
            if (S(L).Type(index) != LuaType.String && S(L).Type(index) != LuaType.Number)
            {
                return null;
            }
            return S(L).ToString(index, false);
        }

        public static int xlua_tointeger(IntPtr L, int index)
        {
            return (int)lua_toint64(L, index);
        }

        public static uint xlua_touint(IntPtr L, int index)
        {
            return (uint)lua_toint64(L, index);
        }

        public static long lua_toint64(IntPtr L, int index)
        {
            KeraLua.Lua state = S(L);
            if (state.IsInteger(index))
            {
                return state.ToInteger(index);
            }
            return (long)state.ToNumber(index);
        }

        public static void lua_rawset(IntPtr L, int index)
        {
            S(L).RawSet(index);
        }

        public static void lua_rawget(IntPtr L, int index)
        {
            S(L).RawGet(index);
        }

        public static void lua_getfield(IntPtr L, int index, string name)
        {
            S(L).GetField(index, name);
        }

        public static int lua_setmetatable(IntPtr L, int objIndex)
        {
            S(L).SetMetaTable(objIndex);
            return 1;
        }

        public static int luaL_ref(IntPtr L)
        {
            return S(L).Ref(LuaRegistry.Index);
        }

        public static void lua_unref(IntPtr L, int reference)
        {
            S(L).Unref(LuaRegistry.Index, reference);
        }

        public static void lua_getref(IntPtr L, int reference)
        {
            S(L).RawGetInteger(LuaRegistry.Index, reference);
        }

        public static void xlua_getglobal(IntPtr L, string name)
        {
            S(L).GetGlobal(name);
        }

        public static int luaL_loadbuffer(IntPtr L, string chunk, string chunkName)
        {
            return (int)S(L).LoadString(chunk, chunkName);
        }

        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc)
        {
            return (int)S(L).PCall(nArgs, nResults, errfunc);
        }

        // pushes the error handler kept under errorFuncRef and returns its stack index
        public static int load_error_func(IntPtr L, int errorFuncRef)
        {
            lua_getref(L, errorFuncRef);
            return lua_gettop(L);
        }

        public static IntPtr lua_newuserdata(IntPtr L, int size)
        {
            return S(L).NewUserData(size);
        }
    }
}
