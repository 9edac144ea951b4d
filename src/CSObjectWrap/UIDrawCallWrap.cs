/*
 * Exposes UIDrawCall's gameObject to Lua as a read-only property. __Register binds the getter on
 * the translator for state L, and the getter reads the UIDrawCall at stack slot 1 and pushes its
 * gameObject.
 */
using System;
using XLua;

namespace CSObjectWrap
{
    public class UIDrawCallWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            Type type = typeof(UIDrawCall);
            translator.RegisterGetter(type, "gameObject", _g_get_gameObject);
        }

        static int _g_get_gameObject(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslator.Find(L);
            UIDrawCall gen_to_be_invoked = (UIDrawCall)translator.GetObject(L, 1, typeof(UIDrawCall));
            translator.PushAny(L, gen_to_be_invoked.gameObject);
            // Returns 1 because one value, the gameObject, is left on the stack for Lua.
            return 1;
        }
    }
}
