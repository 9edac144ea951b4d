// Stand-in for the xLua runtime: LuaEnv, one Lua state (a KeraLua state) with its object translator.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        public IntPtr L;
        public ObjectTranslator translator;
        public object luaEnvLock = new object();
        public int errorFuncRef;

        KeraLua.Lua state;
        Queue<int> refQueue = new Queue<int>();

        static List<Action<LuaEnv, ObjectTranslator>> initers = new List<Action<LuaEnv, ObjectTranslator>>();

        static LuaEnv()
        {
            // the generated registrations add their initers when their class is first touched
            RuntimeHelpers.RunClassConstructor(typeof(CSObjectWrap.XLua_Gen_Initer_Register__).TypeHandle);
        }

        public LuaEnv()
        {
            state = new KeraLua.Lua();
            state.Encoding = System.Text.Encoding.UTF8;
            L = state.Handle;
            translator = new ObjectTranslator(this, L);

            LuaAPI.luaL_loadbuffer(L, "return function(e) if type(e) == 'string' then return debug.traceback(e, 2) end return e end", "error_func");
            LuaAPI.lua_pcall(L, 0, 1, 0);
            errorFuncRef = LuaAPI.luaL_ref(L);

            foreach (Action<LuaEnv, ObjectTranslator> initer in initers)
            {
                initer(this, translator);
            }
        }

        public static void AddIniter(Action<LuaEnv, ObjectTranslator> initer)
        {
            initers.Add(initer);
        }

        /// <summary>
        /// Unlike xLua, whose DoString also takes an env table and has a byte[] overload, this stub
        /// always runs the chunk in the global environment.
        /// </summary>
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            lock (luaEnvLock)
            {
                releaseQueuedRefs();
                int oldTop = LuaAPI.lua_gettop(L);
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                if (LuaAPI.luaL_loadbuffer(L, chunk, chunkName) != 0)
                {
                    ThrowExceptionFromError(oldTop);
                }
                if (LuaAPI.lua_pcall(L, 0, LuaAPI.LUA_MULTRET, errFunc) != 0)
                {
                    ThrowExceptionFromError(oldTop);
                }
                int top = LuaAPI.lua_gettop(L);
                object[] ret = new object[top - errFunc];
                for (int i = errFunc + 1; i <= top; i++)
                {
                    ret[i - errFunc - 1] = translator.GetObject(L, i, typeof(object));
                }
                LuaAPI.lua_settop(L, oldTop);
                return ret;
            }
        }

        public void ThrowExceptionFromError(int oldTop)
        {
            object err = translator.GetObject(L, -1, typeof(object));
            LuaAPI.lua_settop(L, oldTop);

            Exception exception = err as Exception;
            if (exception != null)
            {
                throw exception;
            }
            if (err == null)
            {
                err = "Unknown Lua Error";
            }
            throw new LuaException(err.ToString());
        }

        internal void equeueGCAction(int reference)
        {
            lock (refQueue)
            {
                refQueue.Enqueue(reference);
            }
        }

        void releaseQueuedRefs()
        {
            lock (refQueue)
            {
                while (refQueue.Count > 0)
                {
                    LuaAPI.lua_unref(L, refQueue.Dequeue());
                }
            }
        }

        public void Dispose()
        {
            lock (luaEnvLock)
            {
                // This stub closes the state without checking for delegates still bound to Lua
                // functions, unlike xLua, which throws InvalidOperationException while such C#
                // callbacks remain.
                if (state == null)
                {
                    return;
                }
                translator.Release(L);
                state.Close();
                state = null;
                L = IntPtr.Zero;
            }
        }
    }
}
