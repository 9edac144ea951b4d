/*
 * Exposes one Lua function, held by the registry reference luaReference, as strongly typed C#
 * methods, one per call signature, so C# callers can pass C# arguments and get a C# result back.
 * Each method runs the same sequence under luaEnv.luaEnvLock: it pushes the error handler, pushes
 * the referenced function, pushes each argument with a converter chosen by its C# type, runs
 * lua_pcall, converts the single result if there is one, and resets the stack top. The stack of
 * the shared state luaEnv.L is the only channel between these steps, so the order of pushes and
 * the counts given to lua_pcall must match the parameter list exactly. Void methods ask Lua for
 * zero results; the rest ask for one and read it from the slot just above the error handler.
 */
using System;
using System.Collections.Generic;


namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Calls the Lua function with self and iid and converts its one result to
        /// RemotePlayerInfo. The methods below repeat these steps, so the stack arithmetic traced
        /// here applies to each of them.
        /// </summary>
        public RemotePlayerInfo RemotePlayerInfo(System.Object self, System.UInt32 iid)
        {
            // The lock is held for the whole call so that no other thread taking the same lock can
            // push onto or pop from L between the argument pushes and the final settop; releasing
            // it earlier would let two calls' stack slots interleave.
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            // The code treats errFunc as the stack index of the handler just pushed. Example: with
            // 3 values already on the stack, the handler lands at 4, so errFunc is 4, the function
            // goes to 5 and the two arguments go to 6 and 7.
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            // Pushes the Lua function itself; it must sit directly below its arguments, so this
            // push has to come after the handler and before any argument.
            LuaDLL.Lua.lua_getref(L, luaReference);
    // The static type of self is object, so PushAny chooses the Lua representation from its
    // runtime type.
    translator.PushAny(L, self);
    // UInt32 arguments go through xlua_pushuint throughout this class, while Int32 arguments use
    // xlua_pushinteger.
    LuaDLL.Lua.xlua_pushuint(L, iid);
            
            // The call takes 2 arguments and asks for 1 result, and any Lua error goes to the
            // handler at errFunc. On success Lua removes the function and both arguments and
            // leaves the result where the function was, at errFunc + 1 (5 in the example above).
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
            // A nonzero status means the Lua call failed; ThrowExceptionFromError receives errFunc
            // - 1, the stack top from before this call.
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // Converts slot errFunc + 1 with typeof(RemotePlayerInfo) as the target, and the cast
            // checks the object GetObject returns.
            RemotePlayerInfo __gen_ret = (RemotePlayerInfo)translator.GetObject(L, errFunc + 1, typeof(RemotePlayerInfo));
            // Drops the handler and the result together, restoring the top seen before
            // load_error_func (3 in the example), so repeated calls do not grow the stack. The
            // value has already been converted, so nothing more is read from these slots.
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Same steps as RemotePlayerInfo, with cid as the unsigned second argument and the result
    /// converted to RemotePlayerEnter.
    /// </summary>
    public RemotePlayerEnter RemotePlayerEnter(System.Object self, System.UInt32 cid)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushuint(L, cid);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            RemotePlayerEnter __gen_ret = (RemotePlayerEnter)translator.GetObject(L, errFunc + 1, typeof(RemotePlayerEnter));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// This and the other SystemVoid methods share a name and differ only in their parameter lists,
    /// so C# picks one by the argument types at the call site. This one passes five arguments and
    /// asks for no result.
    /// </summary>
    public void SystemVoid(System.Object self, System.UInt32 cid, System.Int32 tp, System.Boolean bslvl, System.Boolean needdb)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushuint(L, cid);
    LuaDLL.Lua.xlua_pushinteger(L, tp);
    // Boolean arguments reach Lua as Lua booleans through lua_pushboolean.
    LuaDLL.Lua.lua_pushboolean(L, bslvl);
    LuaDLL.Lua.lua_pushboolean(L, needdb);
            
            // The 5 must equal the number of values pushed after the function: self, cid, tp,
            // bslvl and needdb. If a parameter were added without raising this count, lua_pcall
            // would treat a lower slot than the function as the callee.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 5, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // With zero results requested, only the handler remains above errFunc - 1, so this
            // settop removes just it.
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Six-argument variant that inserts act, pushed by its runtime type, between cid and tp; the
    /// push order here is the order in which the Lua function receives its parameters.
    /// </summary>
    public void SystemVoid(System.Object self, System.UInt32 cid, System.Object act, System.Int32 tp, System.Boolean bslvl, System.Boolean needdb)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushuint(L, cid);
    translator.PushAny(L, act);
    LuaDLL.Lua.xlua_pushinteger(L, tp);
    LuaDLL.Lua.lua_pushboolean(L, bslvl);
    LuaDLL.Lua.lua_pushboolean(L, needdb);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 6, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Takes no arguments, so lua_pcall gets 0 and the function sits alone above the handler; its
    /// result still lands at errFunc + 1 and is converted to PlayerSkillUseController.
    /// </summary>
    public PlayerSkillUseController PlayerSkillUseController()
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            PlayerSkillUseController __gen_ret = (PlayerSkillUseController)translator.GetObject(L, errFunc + 1, typeof(PlayerSkillUseController));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Passes self and an Int32 index and converts the result to SkillBtnContainer.
    /// </summary>
    public SkillBtnContainer SkillBtnContainer(System.Object self, System.Int32 index)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, index);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            SkillBtnContainer __gen_ret = (SkillBtnContainer)translator.GetObject(L, errFunc + 1, typeof(SkillBtnContainer));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// The result is converted with the closed generic type List&lt;msg_quickbar&gt;, so Lua must
    /// return a value GetObject can turn into that list type for the cast to succeed.
    /// </summary>
    public System.Collections.Generic.List<msg_quickbar> SystemCollectionsGenericList_1msg_quickbar(System.Object self)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            System.Collections.Generic.List<msg_quickbar> __gen_ret = (System.Collections.Generic.List<msg_quickbar>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<msg_quickbar>));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Passes an Int32 carr and a UInt32 camp after self and returns a UInt32, so the result is
    /// read with xlua_touint instead of going through GetObject and a cast.
    /// </summary>
    public System.UInt32 SystemUInt32(System.Object self, System.Int32 carr, System.UInt32 camp)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, carr);
    LuaDLL.Lua.xlua_pushuint(L, camp);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // Reads slot errFunc + 1 directly as an unsigned integer before settop removes it.
            System.UInt32 __gen_ret = LuaDLL.Lua.xlua_touint(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Both arguments are objects pushed by runtime type, and the result is converted to
    /// skillsInfo.
    /// </summary>
    public skillsInfo skillsInfo(System.Object self, System.Object skill)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    translator.PushAny(L, skill);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            skillsInfo __gen_ret = (skillsInfo)translator.GetObject(L, errFunc + 1, typeof(skillsInfo));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Void call with four arguments; skillcontainer goes in second, ahead of the integer skillid
    /// and the boolean isfromadd, and the 4 given to lua_pcall counts all of them.
    /// </summary>
    public void SystemVoid(System.Object self, System.Object skillcontainer, System.Int32 skillid, System.Boolean isfromadd)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    translator.PushAny(L, skillcontainer);
    LuaDLL.Lua.xlua_pushinteger(L, skillid);
    LuaDLL.Lua.lua_pushboolean(L, isfromadd);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Zero-argument call with the same stack shape as PlayerSkillUseController, converting its
    /// result to SkillCdController.
    /// </summary>
    public SkillCdController SkillCdController()
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            SkillCdController __gen_ret = (SkillCdController)translator.GetObject(L, errFunc + 1, typeof(SkillCdController));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    public void SystemVoid(System.Object self, System.Int32 index, System.Single CoolTime)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, index);
    // A Single argument goes through lua_pushnumber and arrives in Lua as a number.
    LuaDLL.Lua.lua_pushnumber(L, CoolTime);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// The Lua function runs to completion inside lua_pcall, and the IEnumerator it returns is
    /// handed back for the caller to iterate after the lock is released.
    /// </summary>
    public System.Collections.IEnumerator SystemCollectionsIEnumerator(System.Object self, System.Int32 index, System.Single cdTime)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, index);
    LuaDLL.Lua.lua_pushnumber(L, cdTime);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator.GetObject(L, errFunc + 1, typeof(System.Collections.IEnumerator));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Zero-argument call whose result is converted to SkillChangeController.
    /// </summary>
    public SkillChangeController SkillChangeController()
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            SkillChangeController __gen_ret = (SkillChangeController)translator.GetObject(L, errFunc + 1, typeof(SkillChangeController));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Five arguments: one Int32 followed by three runtime-typed objects, so onclick goes through
    /// PushAny like the other object values.
    /// </summary>
    public void SystemVoid(System.Object self, System.Int32 skillid, System.Object spriteName, System.Object statename, System.Object onclick)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, skillid);
    translator.PushAny(L, spriteName);
    translator.PushAny(L, statename);
    translator.PushAny(L, onclick);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 5, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Pushes self, source, the Int32 id and color in that order; the 4 given to lua_pcall counts
    /// them all.
    /// </summary>
    public void SystemVoid(System.Object self, System.Object source, System.Int32 id, System.Object color)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    translator.PushAny(L, source);
    LuaDLL.Lua.xlua_pushinteger(L, id);
    translator.PushAny(L, color);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    public void SystemVoid(System.Object self, del_education data)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    // data is pushed with translator.Push rather than PushAny because its static type
    // del_education is known here; it is the only argument in this class pushed this way.
    translator.Push(L, data);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// sex is a Boolean pushed between the unsigned clothID and the object act.
    /// </summary>
    public void SystemVoid(System.Object self, System.Int32 index, System.UInt32 clothID, System.Boolean sex, System.Object act)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, index);
    LuaDLL.Lua.xlua_pushuint(L, clothID);
    LuaDLL.Lua.lua_pushboolean(L, sex);
    translator.PushAny(L, act);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 5, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Four object arguments go in and one value comes out, converted to UnityEngine.GameObject
    /// through GetObject and a cast.
    /// </summary>
    public UnityEngine.GameObject UnityEngineGameObject(System.Object self, System.Object spriteName, System.Object statename, System.Object onclick)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    translator.PushAny(L, spriteName);
    translator.PushAny(L, statename);
    translator.PushAny(L, onclick);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            UnityEngine.GameObject __gen_ret = (UnityEngine.GameObject)translator.GetObject(L, errFunc + 1, typeof(UnityEngine.GameObject));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Passes only self and converts the result to applyItem.
    /// </summary>
    public applyItem applyItem(System.Object self)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            applyItem __gen_ret = (applyItem)translator.GetObject(L, errFunc + 1, typeof(applyItem));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Pushes cnt and tpid as Int32 and _id as UInt32, in parameter order, and requests no result.
    /// </summary>
    public void SystemVoid(System.Object self, System.Int32 cnt, System.UInt32 _id, System.Int32 tpid)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, cnt);
    LuaDLL.Lua.xlua_pushuint(L, _id);
    LuaDLL.Lua.xlua_pushinteger(L, tpid);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// The only method here with no object to push or convert, so it never reads luaEnv.translator;
    /// id is its single argument.
    /// </summary>
    public void SystemVoid(System.UInt32 id)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
    LuaDLL.Lua.xlua_pushuint(L, id);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Six arguments: three objects, a uint, a boolean and a final object. The 6 given to lua_pcall
    /// counts all of them, self included.
    /// </summary>
    public void SystemVoid(System.Object self, System.Object BtnName, System.Object name, System.UInt32 cid, System.Boolean IsShow, System.Object OnClose)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    translator.PushAny(L, BtnName);
    translator.PushAny(L, name);
    LuaDLL.Lua.xlua_pushuint(L, cid);
    LuaDLL.Lua.lua_pushboolean(L, IsShow);
    translator.PushAny(L, OnClose);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 6, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// One of two seven-argument calls in this class; isCancle is its only argument that is not an
    /// object.
    /// </summary>
    public void SystemVoid(System.Object self, System.Object title, System.Object sure, System.Object cancel, System.Boolean isCancle, System.Object surStr, System.Object cacelStr)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    translator.PushAny(L, title);
    translator.PushAny(L, sure);
    translator.PushAny(L, cancel);
    LuaDLL.Lua.lua_pushboolean(L, isCancle);
    translator.PushAny(L, surStr);
    translator.PushAny(L, cacelStr);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 7, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Passes only self and converts the result to inviteItem.
    /// </summary>
    public inviteItem inviteItem(System.Object self)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            inviteItem __gen_ret = (inviteItem)translator.GetObject(L, errFunc + 1, typeof(inviteItem));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Same shape as the List&lt;msg_quickbar&gt; method, with List&lt;clan_plysC&gt; as the
    /// conversion target.
    /// </summary>
    public System.Collections.Generic.List<clan_plysC> SystemCollectionsGenericList_1clan_plysC(System.Object self)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            System.Collections.Generic.List<clan_plysC> __gen_ret = (System.Collections.Generic.List<clan_plysC>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<clan_plysC>));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Seven arguments in which integers, objects and a boolean alternate; each push call must
    /// match its parameter's C# type and position.
    /// </summary>
    public void SystemVoid(System.Object self, System.Int32 index, System.Object name, System.Object info, System.Boolean isshow, System.Int32 needlvl, System.Object notopen)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, index);
    translator.PushAny(L, name);
    translator.PushAny(L, info);
    LuaDLL.Lua.lua_pushboolean(L, isshow);
    LuaDLL.Lua.xlua_pushinteger(L, needlvl);
    translator.PushAny(L, notopen);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 7, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Returns a string, read with lua_tostring from errFunc + 1 rather than through GetObject.
    /// </summary>
    public System.String SystemString(System.Object self, System.Int32 type, System.Object _selfStates)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    LuaDLL.Lua.xlua_pushinteger(L, type);
    translator.PushAny(L, _selfStates);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // The string is taken before settop, since settop pops the slot it is read from.
            System.String __gen_ret = LuaDLL.Lua.lua_tostring(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// Passes only self and converts the result to teamItem.
    /// </summary>
    public teamItem teamItem(System.Object self)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            teamItem __gen_ret = (teamItem)translator.GetObject(L, errFunc + 1, typeof(teamItem));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    /// <summary>
    /// The two booleans isshow and isbaglink are pushed last, after the object arguments name and
    /// info.
    /// </summary>
    public void SystemVoid(System.Object self, System.Object name, System.Object info, System.Boolean isshow, System.Boolean isbaglink)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    translator.PushAny(L, name);
    translator.PushAny(L, info);
    LuaDLL.Lua.lua_pushboolean(L, isshow);
    LuaDLL.Lua.lua_pushboolean(L, isbaglink);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 5, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    /// <summary>
    /// Passes self and conf as objects and converts the one result to EquipInfo.
    /// </summary>
    public EquipInfo EquipInfo(System.Object self, System.Object conf)
        {
            lock (luaEnv.luaEnvLock)
            {
            System.IntPtr L = luaEnv.L;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
    translator.PushAny(L, self);
    translator.PushAny(L, conf);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            EquipInfo __gen_ret = (EquipInfo)translator.GetObject(L, errFunc + 1, typeof(EquipInfo));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
            }
        }
    }
}
