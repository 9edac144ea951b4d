/*
 * Registers Lua bindings for MediaPlayerCtrl: Load, Play, Stop and SetCgShow methods and getters
 * for m_strFileName and IsCgShown. Every stub looks up the ObjectTranslator for the Lua state,
 * takes the player from stack slot 1 and passes on at most one argument from slot 2. Methods
 * return 0 to Lua, and getters return 1 after pushing their value. No setters are registered, so
 * Lua can read these two members through this table but not assign them.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace CSObjectWrap
{
    public class MediaPlayerCtrlWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(MediaPlayerCtrl);
            translator.RegisterObjectFunc(type, "Load", _m_Load);
            translator.RegisterObjectFunc(type, "Play", _m_Play);
            translator.RegisterObjectFunc(type, "Stop", _m_Stop);
            translator.RegisterObjectFunc(type, "SetCgShow", _m_SetCgShow);
            translator.RegisterGetter(type, "m_strFileName", _g_get_m_strFileName);
            translator.RegisterGetter(type, "IsCgShown", _g_get_IsCgShown);
        }

        static int _m_Load(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            MediaPlayerCtrl gen_to_be_invoked = (MediaPlayerCtrl)translator.GetObject(L, 1, typeof(MediaPlayerCtrl));
            // Slot 2 is read as the file name string.
            gen_to_be_invoked.Load(LuaAPI.lua_tostring(L, 2));
            return 0;
        }

        static int _m_Play(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            MediaPlayerCtrl gen_to_be_invoked = (MediaPlayerCtrl)translator.GetObject(L, 1, typeof(MediaPlayerCtrl));
            gen_to_be_invoked.Play();
            return 0;
        }

        static int _m_Stop(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            MediaPlayerCtrl gen_to_be_invoked = (MediaPlayerCtrl)translator.GetObject(L, 1, typeof(MediaPlayerCtrl));
            gen_to_be_invoked.Stop();
            return 0;
        }

        static int _m_SetCgShow(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            MediaPlayerCtrl gen_to_be_invoked = (MediaPlayerCtrl)translator.GetObject(L, 1, typeof(MediaPlayerCtrl));
            // Slot 2 is read as a Lua boolean, so nil or false hides and any other value shows.
            gen_to_be_invoked.SetCgShow(LuaAPI.lua_toboolean(L, 2));
            return 0;
        }

        static int _g_get_m_strFileName(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            MediaPlayerCtrl gen_to_be_invoked = (MediaPlayerCtrl)translator.GetObject(L, 1, typeof(MediaPlayerCtrl));
            // The file name is pushed as a Lua string.
            LuaAPI.lua_pushstring(L, gen_to_be_invoked.m_strFileName);
            return 1;
        }

        static int _g_get_IsCgShown(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            MediaPlayerCtrl gen_to_be_invoked = (MediaPlayerCtrl)translator.GetObject(L, 1, typeof(MediaPlayerCtrl));
            // The flag is pushed as a Lua boolean.
            LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsCgShown);
            return 1;
        }
    }
}
