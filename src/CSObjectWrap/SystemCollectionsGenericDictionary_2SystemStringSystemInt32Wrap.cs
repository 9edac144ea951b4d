/*
 * Registers Lua bindings for Dictionary<string, int>: ContainsKey, Remove, get_Item and set_Item
 * as methods and Count as a getter. Each stub takes the dictionary from Lua stack slot 1 and reads
 * the key from slot 2 as a string; set_Item also reads the value from slot 3 as an integer. Any
 * result is pushed back. Lua calls get_Item and set_Item by name in place of the C# indexer.
 */
using System;
using System.Collections.Generic;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace CSObjectWrap
{
    public class SystemCollectionsGenericDictionary_2SystemStringSystemInt32Wrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(Dictionary<string, int>);
            translator.RegisterObjectFunc(type, "ContainsKey", _m_ContainsKey);
            translator.RegisterObjectFunc(type, "Remove", _m_Remove);
            translator.RegisterObjectFunc(type, "get_Item", _m_get_Item);
            translator.RegisterObjectFunc(type, "set_Item", _m_set_Item);
            translator.RegisterGetter(type, "Count", _g_get_Count);
        }

        static int _m_ContainsKey(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Dictionary<string, int> gen_to_be_invoked = (Dictionary<string, int>)translator.GetObject(L, 1, typeof(Dictionary<string, int>));
            // Pushes whether the key is present as a Lua boolean.
            LuaAPI.lua_pushboolean(L, gen_to_be_invoked.ContainsKey(LuaAPI.lua_tostring(L, 2)));
            return 1;
        }

        static int _m_Remove(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Dictionary<string, int> gen_to_be_invoked = (Dictionary<string, int>)translator.GetObject(L, 1, typeof(Dictionary<string, int>));
            // Pushes true only when the key was present and has been removed.
            LuaAPI.lua_pushboolean(L, gen_to_be_invoked.Remove(LuaAPI.lua_tostring(L, 2)));
            return 1;
        }

        static int _m_get_Item(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Dictionary<string, int> gen_to_be_invoked = (Dictionary<string, int>)translator.GetObject(L, 1, typeof(Dictionary<string, int>));
            // A missing key makes the indexer throw KeyNotFoundException, so Lua should check
            // ContainsKey first.
            LuaAPI.xlua_pushinteger(L, gen_to_be_invoked[LuaAPI.lua_tostring(L, 2)]);
            return 1;
        }

        static int _m_set_Item(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Dictionary<string, int> gen_to_be_invoked = (Dictionary<string, int>)translator.GetObject(L, 1, typeof(Dictionary<string, int>));
            // Adds the key, or overwrites its value if it is already present.
            gen_to_be_invoked[LuaAPI.lua_tostring(L, 2)] = LuaAPI.xlua_tointeger(L, 3);
            return 0;
        }

        static int _g_get_Count(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Dictionary<string, int> gen_to_be_invoked = (Dictionary<string, int>)translator.GetObject(L, 1, typeof(Dictionary<string, int>));
            LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.Count);
            return 1;
        }
    }
}
