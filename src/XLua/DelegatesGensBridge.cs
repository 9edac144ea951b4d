/*
 * Bridges C# delegate types to Lua functions: GetDelegateByType returns a delegate bound to the
 * method whose parameter and return types match, and each such method calls the Lua function held
 * by luaReference. Every method follows the same sequence under the environment lock: push the
 * error handler, push the function, push the arguments, run lua_pcall, turn a Lua error into a C#
 * exception, read any result and restore the stack to its earlier height. Strings, integers and
 * booleans use typed pushes and everything else goes through PushAny, while object results come
 * back through the translator.
 */
using System;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        public void __Gen_Delegate_Imp0(object p0)
        {
            // The lock keeps other threads off the shared Lua stack; two calls pushing at once
            // would interleave their arguments on the same stack.
            lock (luaEnv.luaEnvLock)
            {
                // L is the native Lua state that every LuaAPI call in this method works on.
                IntPtr L = luaEnv.L;
                // The code treats errFunc as the stack slot of the pushed error handler: the
                // function goes at errFunc + 1, so errFunc - 1 is the height before this call.
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                // Puts the referenced Lua function just above the handler, where lua_pcall expects
                // it below its arguments.
                LuaAPI.lua_getref(L, luaReference);
                // With the old top at height h the stack is now: handler at h + 1 (errFunc),
                // function at h + 2, p0 at h + 3; lua_pcall consumes h + 2 and above.
                translator.PushAny(L, p0);
                
                // lua_pcall pops the function and its 1 argument and keeps 0 results; on error it
                // runs the handler at errFunc and leaves the handler's result on the stack.
                int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Setting the top to errFunc - 1 removes the handler and anything the call left,
                // so the stack is as tall as before.
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public void __Gen_Delegate_Imp3(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                // Pushed after p0, so p1 becomes the Lua function's second parameter.
                translator.PushAny(L, p1);
                
                // The 2 must match the number of pushes after the function, or lua_pcall would
                // take the function from the wrong slot.
                int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public void __Gen_Delegate_Imp18(object p0, object p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                translator.PushAny(L, p2);
                
                // Three arguments pushed left to right become the Lua function's first, second and
                // third parameters.
                int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public void __Gen_Delegate_Imp26(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                // The int goes through xlua_pushinteger so Lua receives it as a Lua integer.
                LuaAPI.xlua_pushinteger(L, p1);
                
                // 2 counts the object and the integer pushed above.
                int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public void __Gen_Delegate_Imp29(object p0, bool p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                // lua_pushboolean gives Lua a native true or false for the second argument.
                LuaAPI.lua_pushboolean(L, p1);
                
                int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public string __Gen_Delegate_Imp72()
        {
            // Even a call with no arguments takes the lock, since pushing the handler and the
            // function already changes the shared stack.
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                
                // Asks for exactly 1 result; Lua pads with nil or drops extras, so the slot at
                // errFunc + 1 exists after a successful call.
                int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The result sits at errFunc + 1, where the function stood, and must be read
                // before settop discards it.
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        public void __Gen_Delegate_Imp81()
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                
                // No arguments and no results: after the call only the handler is left above the
                // old height.
                int __gen_error = LuaAPI.lua_pcall(L, 0, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public bool __Gen_Delegate_Imp139()
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                
                int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // lua_toboolean gives false only for nil and false, so a Lua function that returns
                // nothing yields false here.
                bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        public string __Gen_Delegate_Imp143(int p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                // The int argument is pushed natively, and the single string result is read at
                // errFunc + 1 as in the other string-returning method.
                LuaAPI.xlua_pushinteger(L, p0);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        public bool __Gen_Delegate_Imp149(object p0, string p1, byte[] p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                // p1 goes through lua_pushstring, while the leading object and the byte array go
                // through PushAny.
                LuaAPI.lua_pushstring(L, p1);
                translator.PushAny(L, p2);
                
                // 3 arguments and 1 result; the boolean is read with lua_toboolean before the
                // stack is restored.
                int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        public void __Gen_Delegate_Imp278(object p0, string p1, string p2, string p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                LuaAPI.lua_pushstring(L, p1);
                LuaAPI.lua_pushstring(L, p2);
                LuaAPI.lua_pushstring(L, p3);
                
                // 4 arguments: one object followed by three strings, in parameter order.
                int __gen_error = LuaAPI.lua_pcall(L, 4, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public ConfirmDialogUpdate __Gen_Delegate_Imp299()
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                
                // Same steps as the other zero-argument methods with one result, except that the
                // result is an object to convert.
                int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject converts the Lua value at errFunc + 1 to ConfirmDialogUpdate, and the
                // cast gives it the declared return type.
                ConfirmDialogUpdate __gen_ret = (ConfirmDialogUpdate)translator.GetObject(L, errFunc + 1, typeof(ConfirmDialogUpdate));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        public void __Gen_Delegate_Imp300(object p0, string p1, string p2, string p3, System.Action p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                LuaAPI.lua_pushstring(L, p1);
                LuaAPI.lua_pushstring(L, p2);
                LuaAPI.lua_pushstring(L, p3);
                // The Action argument is pushed with PushAny, like the leading object.
                translator.PushAny(L, p4);
                
                // 5 matches the pushes above: object, three strings, Action.
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public void __Gen_Delegate_Imp301(object p0, string p1, string p2, string p3, System.Action p4, string p5, System.Action p6)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                LuaAPI.lua_pushstring(L, p1);
                LuaAPI.lua_pushstring(L, p2);
                LuaAPI.lua_pushstring(L, p3);
                translator.PushAny(L, p4);
                LuaAPI.lua_pushstring(L, p5);
                translator.PushAny(L, p6);
                
                // 7 matches the pushes above: object, three strings, Action, string, Action.
                int __gen_error = LuaAPI.lua_pcall(L, 7, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public void __Gen_Delegate_Imp302(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                // A single bool is the only argument here, pushed natively.
                LuaAPI.lua_pushboolean(L, p0);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public System.Collections.Generic.List<GameFileVersionConfig> __Gen_Delegate_Imp303(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                
                // One argument in and one result out; the result slot is errFunc + 1, as in every
                // one-result method.
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The result is converted through GetObject to List<GameFileVersionConfig> and
                // cast to that type.
                System.Collections.Generic.List<GameFileVersionConfig> __gen_ret = (System.Collections.Generic.List<GameFileVersionConfig>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<GameFileVersionConfig>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        public void __Gen_Delegate_Imp304(object p0, string p1, string p2, string p3, System.Action p4, string p5)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                LuaAPI.lua_pushstring(L, p1);
                LuaAPI.lua_pushstring(L, p2);
                LuaAPI.lua_pushstring(L, p3);
                translator.PushAny(L, p4);
                LuaAPI.lua_pushstring(L, p5);
                
                // 6 arguments: the same leading five as __Gen_Delegate_Imp300 plus one more
                // string.
                int __gen_error = LuaAPI.lua_pcall(L, 6, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        public IPlatformUpdate __Gen_Delegate_Imp305(string p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.lua_pushstring(L, p0);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The one result is converted through GetObject to IPlatformUpdate before the
                // stack is restored.
                IPlatformUpdate __gen_ret = (IPlatformUpdate)translator.GetObject(L, errFunc + 1, typeof(IPlatformUpdate));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Checks the requested type against each known delegate type in turn and wraps the method
        /// of matching shape; __Gen_Hotfix_Delegate26, for example, gets __Gen_Delegate_Imp26,
        /// which takes an object and an int.
        /// </summary>
        public Delegate GetDelegateByType(Type type)
        {
            if (type == typeof(__Gen_Hotfix_Delegate0))
            {
                return new __Gen_Hotfix_Delegate0(__Gen_Delegate_Imp0);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate3))
            {
                return new __Gen_Hotfix_Delegate3(__Gen_Delegate_Imp3);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate18))
            {
                return new __Gen_Hotfix_Delegate18(__Gen_Delegate_Imp18);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate26))
            {
                return new __Gen_Hotfix_Delegate26(__Gen_Delegate_Imp26);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate29))
            {
                return new __Gen_Hotfix_Delegate29(__Gen_Delegate_Imp29);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate72))
            {
                return new __Gen_Hotfix_Delegate72(__Gen_Delegate_Imp72);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate81))
            {
                return new __Gen_Hotfix_Delegate81(__Gen_Delegate_Imp81);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate139))
            {
                return new __Gen_Hotfix_Delegate139(__Gen_Delegate_Imp139);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate143))
            {
                return new __Gen_Hotfix_Delegate143(__Gen_Delegate_Imp143);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate149))
            {
                return new __Gen_Hotfix_Delegate149(__Gen_Delegate_Imp149);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate278))
            {
                return new __Gen_Hotfix_Delegate278(__Gen_Delegate_Imp278);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate299))
            {
                return new __Gen_Hotfix_Delegate299(__Gen_Delegate_Imp299);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate300))
            {
                return new __Gen_Hotfix_Delegate300(__Gen_Delegate_Imp300);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate301))
            {
                return new __Gen_Hotfix_Delegate301(__Gen_Delegate_Imp301);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate302))
            {
                return new __Gen_Hotfix_Delegate302(__Gen_Delegate_Imp302);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate303))
            {
                return new __Gen_Hotfix_Delegate303(__Gen_Delegate_Imp303);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate304))
            {
                return new __Gen_Hotfix_Delegate304(__Gen_Delegate_Imp304);
            }
            
            if (type == typeof(__Gen_Hotfix_Delegate305))
            {
                // This is the last known type; anything not matched above falls through to the
                // exception.
                return new __Gen_Hotfix_Delegate305(__Gen_Delegate_Imp305);
            }
            
            // Any type without a case here throws InvalidCastException naming that type, so each
            // new delegate type needs its own case and a matching method.
            throw new InvalidCastException("This type must add to CSharpCallLua: " + type);
        }
    }
}
