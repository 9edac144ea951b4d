/*
 * Lets Lua read and assign UIInput.value as a string. __Register binds one getter and one setter
 * on the translator for state L, and each callback takes the target UIInput from stack slot 1.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace CSObjectWrap
{
    public class UIInputWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(UIInput);
            translator.RegisterGetter(type, "value", _g_get_value);
            translator.RegisterSetter(type, "value", _s_set_value);
        }

        static int _g_get_value(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UIInput gen_to_be_invoked = (UIInput)translator.GetObject(L, 1, typeof(UIInput));
            LuaAPI.lua_pushstring(L, gen_to_be_invoked.value);
            return 1;
        }

        static int _s_set_value(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UIInput gen_to_be_invoked = (UIInput)translator.GetObject(L, 1, typeof(UIInput));
            // The new text comes from stack slot 2. The setter returns 0 because it pushes nothing
            // back to Lua.
            gen_to_be_invoked.value = LuaAPI.lua_tostring(L, 2);
            return 0;
        }
    }
}
