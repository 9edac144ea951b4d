/*
 * Exposes part of UIWidget to Lua: a SetDimensions method, read-only width and height, and a
 * readable and writable alpha. __Register binds each callback by name on the translator for state
 * L. Every callback takes the widget from stack slot 1, and arguments or new values start at slot
 * 2. Getters push one value and return 1, while the method and the setter push nothing and return
 * 0.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace CSObjectWrap
{
    public class UIWidgetWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(UIWidget);
            translator.RegisterObjectFunc(type, "SetDimensions", _m_SetDimensions);
            translator.RegisterGetter(type, "width", _g_get_width);
            translator.RegisterGetter(type, "height", _g_get_height);
            translator.RegisterGetter(type, "alpha", _g_get_alpha);
            translator.RegisterSetter(type, "alpha", _s_set_alpha);
        }

        static int _m_SetDimensions(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UIWidget gen_to_be_invoked = (UIWidget)translator.GetObject(L, 1, typeof(UIWidget));
            // Width is read from slot 2 and height from slot 3, both as integers.
            gen_to_be_invoked.SetDimensions(LuaAPI.xlua_tointeger(L, 2), LuaAPI.xlua_tointeger(L, 3));
            return 0;
        }

        static int _g_get_width(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UIWidget gen_to_be_invoked = (UIWidget)translator.GetObject(L, 1, typeof(UIWidget));
            LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.width);
            return 1;
        }

        static int _g_get_height(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UIWidget gen_to_be_invoked = (UIWidget)translator.GetObject(L, 1, typeof(UIWidget));
            LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.height);
            return 1;
        }

        static int _g_get_alpha(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UIWidget gen_to_be_invoked = (UIWidget)translator.GetObject(L, 1, typeof(UIWidget));
            LuaAPI.lua_pushnumber(L, gen_to_be_invoked.alpha);
            return 1;
        }

        static int _s_set_alpha(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UIWidget gen_to_be_invoked = (UIWidget)translator.GetObject(L, 1, typeof(UIWidget));
            // Lua numbers arrive as double and are cast to float, so a value like 0.1 is stored at
            // float precision.
            gen_to_be_invoked.alpha = (float)LuaAPI.lua_tonumber(L, 2);
            return 0;
        }
    }
}
