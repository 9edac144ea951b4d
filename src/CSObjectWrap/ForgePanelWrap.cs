/*
 * Registers Lua bindings for ForgePanel: ShowPad and OnClickClose methods and a curPage getter.
 * The stubs take the panel from Lua stack slot 1 and any arguments from slot 2 onward. They return
 * how many results they pushed: 0 for the methods, 1 for the getter.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace CSObjectWrap
{
    public class ForgePanelWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(ForgePanel);
            translator.RegisterObjectFunc(type, "ShowPad", _m_ShowPad);
            translator.RegisterObjectFunc(type, "OnClickClose", _m_OnClickClose);
            translator.RegisterGetter(type, "curPage", _g_get_curPage);
        }

        static int _m_ShowPad(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            ForgePanel gen_to_be_invoked = (ForgePanel)translator.GetObject(L, 1, typeof(ForgePanel));
            // Slot 2 is read as a Lua boolean, where nil and false give false and every other
            // value gives true; slot 3 is read as an integer.
            gen_to_be_invoked.ShowPad(LuaAPI.lua_toboolean(L, 2), LuaAPI.xlua_tointeger(L, 3));
            return 0;
        }

        static int _m_OnClickClose(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            ForgePanel gen_to_be_invoked = (ForgePanel)translator.GetObject(L, 1, typeof(ForgePanel));
            gen_to_be_invoked.OnClickClose();
            return 0;
        }

        static int _g_get_curPage(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            ForgePanel gen_to_be_invoked = (ForgePanel)translator.GetObject(L, 1, typeof(ForgePanel));
            // curPage is pushed as a Lua integer.
            LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.curPage);
            return 1;
        }
    }
}
