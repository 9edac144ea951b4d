/*
 * Makes UnityEngine.Debug.Log, LogWarning and LogError callable from Lua as static class
 * functions. Each callback converts whatever Lua value is in stack slot 1 to a plain object
 * through the translator. It then passes that object to the matching Unity log call and returns 0,
 * since it pushes nothing back.
 */
using System;
using XLua;

namespace CSObjectWrap
{
    public class UnityEngineDebugWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(UnityEngine.Debug);
            translator.RegisterClassFunc(type, "Log", _m_Log_xlua_st_);
            translator.RegisterClassFunc(type, "LogWarning", _m_LogWarning_xlua_st_);
            translator.RegisterClassFunc(type, "LogError", _m_LogError_xlua_st_);
        }

        static int _m_Log_xlua_st_(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            // Only the first argument is logged, and any further Lua arguments are ignored.
            UnityEngine.Debug.Log(translator.GetObject(L, 1, typeof(object)));
            return 0;
        }

        static int _m_LogWarning_xlua_st_(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UnityEngine.Debug.LogWarning(translator.GetObject(L, 1, typeof(object)));
            return 0;
        }

        static int _m_LogError_xlua_st_(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UnityEngine.Debug.LogError(translator.GetObject(L, 1, typeof(object)));
            return 0;
        }
    }
}
