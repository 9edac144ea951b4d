/*
 * Exposes part of UnityEngine.GameObject to Lua: the static Find, the instance method SetActive,
 * readable name, activeSelf and transform, and a writable name. __Register binds every callback on
 * the translator for state L. Instance callbacks take the GameObject from stack slot 1 and any
 * argument from slot 2. Find is static, so it reads its argument from slot 1. Callbacks that push
 * a result return 1, and those that only change state return 0.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace CSObjectWrap
{
    public class UnityEngineGameObjectWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(UnityEngine.GameObject);
            translator.RegisterClassFunc(type, "Find", _m_Find_xlua_st_);
            translator.RegisterObjectFunc(type, "SetActive", _m_SetActive);
            translator.RegisterGetter(type, "name", _g_get_name);
            translator.RegisterGetter(type, "activeSelf", _g_get_activeSelf);
            translator.RegisterGetter(type, "transform", _g_get_transform);
            translator.RegisterSetter(type, "name", _s_set_name);
        }

        static int _m_Find_xlua_st_(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            // A static call carries no self, so the search name is the first stack value.
            string name = LuaAPI.lua_tostring(L, 1);
            // Objects such as the found GameObject and the transform are pushed through PushAny,
            // while strings and booleans use the direct Lua push calls.
            translator.PushAny(L, UnityEngine.GameObject.Find(name));
            return 1;
        }

        static int _m_SetActive(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UnityEngine.GameObject gen_to_be_invoked = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
            // lua_toboolean follows Lua truthiness, so only nil and false deactivate the object; 0
            // or an empty string would activate it.
            gen_to_be_invoked.SetActive(LuaAPI.lua_toboolean(L, 2));
            return 0;
        }

        static int _g_get_name(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UnityEngine.GameObject gen_to_be_invoked = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
            LuaAPI.lua_pushstring(L, gen_to_be_invoked.name);
            return 1;
        }

        static int _g_get_activeSelf(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UnityEngine.GameObject gen_to_be_invoked = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
            LuaAPI.lua_pushboolean(L, gen_to_be_invoked.activeSelf);
            return 1;
        }

        static int _g_get_transform(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UnityEngine.GameObject gen_to_be_invoked = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
            translator.PushAny(L, gen_to_be_invoked.transform);
            return 1;
        }

        static int _s_set_name(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UnityEngine.GameObject gen_to_be_invoked = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
            gen_to_be_invoked.name = LuaAPI.lua_tostring(L, 2);
            return 0;
        }
    }
}
