/*
 * Each method calls one referenced Lua function from C# and converts its single result, if it has
 * one, back to a C# type. Every method runs the same steps under luaEnv.luaEnvLock. It pushes the
 * error handler, then the function stored under luaReference, then the arguments in parameter
 * order. It runs lua_pcall, throws through luaEnv.ThrowExceptionFromError on a nonzero status,
 * reads the result at errFunc + 1 and resets the stack top to errFunc - 1. All methods share the
 * Lua state L, the translator and the two references; they differ only in argument count, how each
 * argument is pushed and how the result is read.
 */
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Calls the Lua function with four values pushed as arbitrary objects and reads back its
        /// single result as a List&lt;Cross.Variant&gt;. The Lua side receives them by position as
        /// self, itemData, confData, bi.
        /// </summary>
        public System.Collections.Generic.List<Cross.Variant> SystemCollectionsGenericList_1CrossVariant(object self, object itemData, object confData, object bi)
        {
            // The Lua state and its stack are shared by every method here, so the whole
            // push-call-pop sequence runs under the environment lock. Another thread pushing
            // between these steps would shift every index computed from errFunc.
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                // The error handler is pushed first and errFunc is its stack index, so errFunc - 1
                // is the top as it was before this call. Example: with 3 values already on the
                // stack, the handler lands at 4, the function at 5 and the four arguments at 6 to
                // 9.
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                // The function must be pushed after the handler and before its arguments, because
                // lua_pcall expects the callee directly below the nargs values it is told to take.
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, itemData);
                translator.PushAny(L, confData);
                translator.PushAny(L, bi);
                
                
                
                // Takes 4 arguments and asks for exactly 1 result. The function and its arguments
                // are popped, and the result is left in the function's old slot, errFunc + 1
                // (index 5 in the example above). A Lua function that returns nothing still leaves
                // nil there, because the result count is fixed at 1.
                int __gen_error = LuaAPI.lua_pcall(L, 4, 1, errFunc);
                // A nonzero status means the Lua code raised an error, which is turned into a C#
                // exception, with errFunc - 1 passed as the old stack top.
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The result is converted while it is still on the stack. The cast throws if the
                // translator hands back an object of some other type.
                System.Collections.Generic.List<Cross.Variant> __gen_ret = (System.Collections.Generic.List<Cross.Variant>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<Cross.Variant>));
                // Setting the top to errFunc - 1 removes the handler and the result in one step,
                // leaving the stack as the caller found it (back to 3 in the example).
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same four pushes and order as the List&lt;Cross.Variant&gt; call above, but the single
        /// result is converted as a List&lt;object&gt;.
        /// </summary>
        public System.Collections.Generic.List<object> SystemCollectionsGenericList_1SystemObject(object self, object itemData, object confData, object bi)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, itemData);
                translator.PushAny(L, confData);
                translator.PushAny(L, bi);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 4, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.List<object> __gen_ret = (System.Collections.Generic.List<object>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<object>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Five-argument form of the List&lt;Cross.Variant&gt; call, with color pushed between
        /// confData and bi. The Lua function therefore sees bi as its fifth parameter here but its
        /// fourth in the four-argument overload, and lua_pcall is told 5 arguments to match.
        /// </summary>
        public System.Collections.Generic.List<Cross.Variant> SystemCollectionsGenericList_1CrossVariant(object self, object itemData, object confData, object color, object bi)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, itemData);
                translator.PushAny(L, confData);
                translator.PushAny(L, color);
                translator.PushAny(L, bi);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.List<Cross.Variant> __gen_ret = (System.Collections.Generic.List<Cross.Variant>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<Cross.Variant>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns a single Cross.Variant. Here the push order is self, itemData, bi, confData, so
        /// bi arrives third and confData fourth, the reverse of the list-returning calls. Swapping
        /// these pushes would hand the Lua function the wrong values without any error.
        /// </summary>
        public Cross.Variant CrossVariant(object self, object itemData, object bi, object confData)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, itemData);
                translator.PushAny(L, bi);
                translator.PushAny(L, confData);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 4, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject is asked for typeof(Cross.Variant) and its result is cast directly, so
                // the translator must produce a Cross.Variant for the cast to succeed.
                Cross.Variant __gen_ret = (Cross.Variant)translator.GetObject(L, errFunc + 1, typeof(Cross.Variant));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes type as the second argument, ahead of itemData, and reads the single result as a
        /// string.
        /// </summary>
        public string SystemString(object self, object type, object itemData, object confData, object bi)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, type);
                translator.PushAny(L, itemData);
                translator.PushAny(L, confData);
                translator.PushAny(L, bi);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The string is read here because the settop on the next line discards the Lua
                // value.
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same five pushes and order as SystemString above, but the result is read as an int with
        /// xlua_tointeger, without going through the translator.
        /// </summary>
        public int SystemInt32(object self, object type, object itemData, object confData, object bi)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, type);
                translator.PushAny(L, itemData);
                translator.PushAny(L, confData);
                translator.PushAny(L, bi);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Mixes two push paths, giving 8 arguments. The first four values go through
        /// translator.PushAny, val and flvl are pushed as Lua integers and the two flags as Lua
        /// booleans. Here the booleans sit between the two ints, unlike the other eight-argument
        /// SystemInt32 further down, where both ints come first.
        /// </summary>
        public int SystemInt32(object self, object itemData, object confData, object name, int val, bool isexatt, bool isthousand, int flvl)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, itemData);
                translator.PushAny(L, confData);
                translator.PushAny(L, name);
                // Primitive parameters skip the translator and are pushed with the raw API calls,
                // one stack slot each, so the count given to lua_pcall stays equal to the
                // parameter count.
                LuaAPI.xlua_pushinteger(L, val);
                LuaAPI.lua_pushboolean(L, isexatt);
                LuaAPI.lua_pushboolean(L, isthousand);
                LuaAPI.xlua_pushinteger(L, flvl);
                
                
                // 8 matches the eight pushes above: self, itemData, confData, name, val, isexatt,
                // isthousand, flvl.
                int __gen_error = LuaAPI.lua_pcall(L, 8, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes a key object plus two ints, pushed as val then index, and converts the one result
        /// to Cross.Variant. It shares its name with the four-object overload above, and overload
        /// resolution picks it by the int parameter types.
        /// </summary>
        public Cross.Variant CrossVariant(object self, object key, int val, int index)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, key);
                LuaAPI.xlua_pushinteger(L, val);
                LuaAPI.xlua_pushinteger(L, index);
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 4, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                Cross.Variant __gen_ret = (Cross.Variant)translator.GetObject(L, errFunc + 1, typeof(Cross.Variant));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Eight arguments, with both ints (val then addval) pushed before the two flags; the
        /// single result is read as a string.
        /// </summary>
        public string SystemString(object self, object itemData, object confData, object name, int val, int addval, bool isexatt, bool isthousand)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, itemData);
                translator.PushAny(L, confData);
                translator.PushAny(L, name);
                LuaAPI.xlua_pushinteger(L, val);
                LuaAPI.xlua_pushinteger(L, addval);
                LuaAPI.lua_pushboolean(L, isexatt);
                LuaAPI.lua_pushboolean(L, isthousand);
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 8, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same eight pushes as the string version directly above; only the result reading differs,
        /// using xlua_tointeger. Compared with the other eight-argument SystemInt32, the Lua
        /// function here gets an int at position 6 instead of a boolean, and a boolean last instead
        /// of an int.
        /// </summary>
        public int SystemInt32(object self, object itemData, object confData, object name, int val, int addval, bool isexatt, bool isthousand)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, itemData);
                translator.PushAny(L, confData);
                translator.PushAny(L, name);
                LuaAPI.xlua_pushinteger(L, val);
                LuaAPI.xlua_pushinteger(L, addval);
                LuaAPI.lua_pushboolean(L, isexatt);
                LuaAPI.lua_pushboolean(L, isthousand);
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 8, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with no arguments and converts its single result to a
        /// UIToolTipManager.
        /// </summary>
        public UIToolTipManager UIToolTipManager()
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                
                
                
                // With zero arguments only the function sits above the handler, so its slot,
                // errFunc + 1, is where the single result ends up.
                int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                UIToolTipManager __gen_ret = (UIToolTipManager)translator.GetObject(L, errFunc + 1, typeof(UIToolTipManager));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Void call with five arguments. lua_pcall is asked for 0 results, so nothing is read
        /// back, and the settop afterwards only has to drop the error handler.
        /// </summary>
        public void SystemVoid(object self, object msg, PopTipMsgType type, int TipsType, bool isMon)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, msg);
                // The PopTipMsgType value goes through translator.Push rather than PushAny; the
                // int and bool that follow use the raw integer and boolean pushes.
                translator.Push(L, type);
                LuaAPI.xlua_pushinteger(L, TipsType);
                LuaAPI.lua_pushboolean(L, isMon);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Six-argument void call. Only the last parameter, isFirsst, is pushed as a Lua boolean;
        /// the other five go through PushAny.
        /// </summary>
        public void SystemVoid(object self, object title, object titleBtn, object msg, object act, bool isFirsst)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, title);
                translator.PushAny(L, titleBtn);
                translator.PushAny(L, msg);
                translator.PushAny(L, act);
                LuaAPI.lua_pushboolean(L, isFirsst);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 6, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Four-argument void call that ends with itemid pushed as a Lua integer.
        /// </summary>
        public void SystemVoid(object self, object conf, object itemName, int itemid)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, conf);
                translator.PushAny(L, itemName);
                LuaAPI.xlua_pushinteger(L, itemid);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 4, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Two-argument call that converts the single result to a List&lt;BagItem&gt;. ids is
        /// pushed as an arbitrary object, so its form on the Lua side depends on the translator.
        /// </summary>
        public System.Collections.Generic.List<BagItem> SystemCollectionsGenericList_1BagItem(object self, object ids)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, ids);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.List<BagItem> __gen_ret = (System.Collections.Generic.List<BagItem>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<BagItem>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Void call whose last argument, time, is a float pushed with lua_pushnumber, so it
        /// reaches Lua as a plain number rather than through the translator.
        /// </summary>
        public void SystemVoid(object self, object text, object sure, object cancel, float time)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, text);
                translator.PushAny(L, sure);
                translator.PushAny(L, cancel);
                LuaAPI.lua_pushnumber(L, time);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Seven-argument void call. The two Vector3 values use the translator's Vector3 push,
        /// fieldview an integer push and lockstayTime a number push, and doneaction goes last
        /// through PushAny.
        /// </summary>
        public void SystemVoid(object self, object newTarget, UnityEngine.Vector3 relatePos, UnityEngine.Vector3 angle, int fieldview, float lockstayTime, object doneaction)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, newTarget);
                translator.PushUnityEngineVector3(L, relatePos);
                translator.PushUnityEngineVector3(L, angle);
                LuaAPI.xlua_pushinteger(L, fieldview);
                LuaAPI.lua_pushnumber(L, lockstayTime);
                translator.PushAny(L, doneaction);
                
                
                
                // 7 counts self, newTarget, relatePos, angle, fieldview, lockstayTime and
                // doneaction. A smaller count would make Lua call one of the pushed arguments
                // instead of the function.
                int __gen_error = LuaAPI.lua_pcall(L, 7, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Five-argument form of the call above, without lockstayTime and doneaction; the shorter
        /// parameter list is what lets overload resolution pick it.
        /// </summary>
        public void SystemVoid(object self, object newTarget, UnityEngine.Vector3 relatePos, UnityEngine.Vector3 angle, int fieldview)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, newTarget);
                translator.PushUnityEngineVector3(L, relatePos);
                translator.PushUnityEngineVector3(L, angle);
                LuaAPI.xlua_pushinteger(L, fieldview);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Pushes mid with xlua_pushuint, the unsigned push, then type as an int, doneaction
        /// through PushAny and showInfo as a boolean. No result is read.
        /// </summary>
        public void SystemVoid(object self, uint mid, int type, object doneaction, bool showInfo)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushuint(L, mid);
                LuaAPI.xlua_pushinteger(L, type);
                translator.PushAny(L, doneaction);
                LuaAPI.lua_pushboolean(L, showInfo);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Differs from the overload above only in its third parameter: a float time pushed with
        /// lua_pushnumber instead of an int type, which is what lets C# tell the two overloads
        /// apart.
        /// </summary>
        public void SystemVoid(object self, uint mid, float time, object doneaction, bool showInfo)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushuint(L, mid);
                LuaAPI.lua_pushnumber(L, time);
                translator.PushAny(L, doneaction);
                LuaAPI.lua_pushboolean(L, showInfo);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// No-argument call that returns a CameraEffectManager through the translator, with the
        /// same zero-argument stack layout as UIToolTipManager.
        /// </summary>
        public CameraEffectManager CameraEffectManager()
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                CameraEffectManager __gen_ret = (CameraEffectManager)translator.GetObject(L, errFunc + 1, typeof(CameraEffectManager));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// No-argument call that returns a FreeLookCam; the cast throws if the translator yields an
        /// object of another type.
        /// </summary>
        public FreeLookCam FreeLookCam()
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                FreeLookCam __gen_ret = (FreeLookCam)translator.GetObject(L, errFunc + 1, typeof(FreeLookCam));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Pushes self and four Vector2 values, the vectors through the translator's Vector2 push,
        /// and reads back one boolean result.
        /// </summary>
        public bool SystemBoolean(object self, UnityEngine.Vector2 oP1, UnityEngine.Vector2 oP2, UnityEngine.Vector2 nP1, UnityEngine.Vector2 nP2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushUnityEngineVector2(L, oP1);
                translator.PushUnityEngineVector2(L, oP2);
                translator.PushUnityEngineVector2(L, nP1);
                translator.PushUnityEngineVector2(L, nP2);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                // lua_toboolean follows Lua truthiness: only nil and false give false, so a Lua
                // result of 0 comes back as true.
                bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Void call with a bool followed by three floats, each float pushed as a Lua number.
        /// </summary>
        public void SystemVoid(object self, bool toDefault, float _camdis, float _pivotAngle, float _rotAngle)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.lua_pushboolean(L, toDefault);
                LuaAPI.lua_pushnumber(L, _camdis);
                LuaAPI.lua_pushnumber(L, _pivotAngle);
                LuaAPI.lua_pushnumber(L, _rotAngle);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Converts the Lua result to System.Collections.IEnumerator. Only the call itself runs
        /// under the lock; any later MoveNext on the returned enumerator happens outside this
        /// method and outside this lock.
        /// </summary>
        public System.Collections.IEnumerator SystemCollectionsIEnumerator(object self, object curveData, bool isEditor)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, curveData);
                LuaAPI.lua_pushboolean(L, isEditor);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator.GetObject(L, errFunc + 1, typeof(System.Collections.IEnumerator));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Single-argument call that converts the result to UnityEngine.Camera.
        /// </summary>
        public UnityEngine.Camera UnityEngineCamera(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                
                
                // 1 argument and 1 result: the function sits at errFunc + 1 and self at errFunc +
                // 2, and after the call the result takes the function's place at errFunc + 1.
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                UnityEngine.Camera __gen_ret = (UnityEngine.Camera)translator.GetObject(L, errFunc + 1, typeof(UnityEngine.Camera));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// No-argument call that returns a PlayerControllerSimple through the translator.
        /// </summary>
        public PlayerControllerSimple PlayerControllerSimple()
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                PlayerControllerSimple __gen_ret = (PlayerControllerSimple)translator.GetObject(L, errFunc + 1, typeof(PlayerControllerSimple));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Void call with four arguments: self through PushAny, carr and sex as Lua integers, and
        /// pos through the Vector3 push.
        /// </summary>
        public void SystemVoid(object self, int carr, int sex, UnityEngine.Vector3 pos)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, carr);
                LuaAPI.xlua_pushinteger(L, sex);
                translator.PushUnityEngineVector3(L, pos);
                
                
                
                int __gen_error = LuaAPI.lua_pcall(L, 4, 0, errFunc);
                if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
    }
}
