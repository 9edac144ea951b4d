/*
 * Registers Lua bindings for ComposePanel with XLua: an OnClickClose method and a read-only
 * curRecipe getter. Each stub finds the translator for the Lua state, takes the panel from stack
 * slot 1, calls or reads the member, and returns how many values it pushed.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace CSObjectWrap
{
    public class ComposePanelWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(ComposePanel);
            translator.RegisterObjectFunc(type, "OnClickClose", _m_OnClickClose);
            translator.RegisterGetter(type, "curRecipe", _g_get_curRecipe);
        }

        static int _m_OnClickClose(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            ComposePanel gen_to_be_invoked = (ComposePanel)translator.GetObject(L, 1, typeof(ComposePanel));
            gen_to_be_invoked.OnClickClose();
            return 0;
        }

        static int _g_get_curRecipe(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            ComposePanel gen_to_be_invoked = (ComposePanel)translator.GetObject(L, 1, typeof(ComposePanel));
            // curRecipe is pushed as an unsigned Lua integer, and the 1 returned tells Lua one
            // value was pushed.
            LuaAPI.xlua_pushuint(L, gen_to_be_invoked.curRecipe);
            return 1;
        }
    }
}
