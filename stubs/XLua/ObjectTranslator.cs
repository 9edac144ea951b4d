// Stand-in for the xLua runtime: ObjectTranslator, C# objects kept in a table by int handle and pushed to Lua as userdata holding the handle; the CS and xlua tables.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using KeraLua;
using LuaAPI = XLua.LuaDLL.Lua;
using lua_CSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua
{
    public class ObjectTranslator
    {
        const string ObjectMeta = "xlua_csobj";
        const string ClassMeta = "xlua_csclass";
        const string TypeField = "UnderlyingSystemType";

        const string BootChunk = @"
local sentinel, raw_access, cs_index = ...
local function check(first, ...)
    if rawequal(first, sentinel) then error((...), 0) end
    return first, ...
end
local function wrap(f)
    return function(...) return check(f(...)) end
end
local xlua = {}
function xlua.access(cs, name, value)
    check(raw_access(cs, name, value))
end
function xlua.hotfix(cs, field, func)
    if func == nil then func = false end
    local tbl = (type(field) == 'table') and field or {[field] = func}
    for k, v in pairs(tbl) do
        local cflag = ''
        if k == '.ctor' then
            cflag = '_c'
            k = 'ctor'
        end
        local f = type(v) == 'function' and v or nil
        xlua.access(cs, cflag .. '__Hitfix0_' .. k, f)
    end
end
local CS = setmetatable({}, {__index = cs_index})
return wrap, xlua, CS
";

        public LuaEnv luaEnv;

        Dictionary<int, object> objects = new Dictionary<int, object>();
        Dictionary<object, int> reverseMap = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        int nextHandle = 1;
        int cacheRef;
        int sentinelRef;
        int wrapRef;

        Dictionary<Type, Action<IntPtr>> delayWrap = new Dictionary<Type, Action<IntPtr>>();
        HashSet<Type> loaded = new HashSet<Type>();
        Dictionary<Type, Dictionary<string, lua_CSFunction>> classFuncs = new Dictionary<Type, Dictionary<string, lua_CSFunction>>();
        Dictionary<Type, Dictionary<string, lua_CSFunction>> objectFuncs = new Dictionary<Type, Dictionary<string, lua_CSFunction>>();
        Dictionary<Type, Dictionary<string, lua_CSFunction>> getters = new Dictionary<Type, Dictionary<string, lua_CSFunction>>();
        Dictionary<Type, Dictionary<string, lua_CSFunction>> setters = new Dictionary<Type, Dictionary<string, lua_CSFunction>>();
        Dictionary<Type, Dictionary<string, lua_CSFunction>> reflectedMethods = new Dictionary<Type, Dictionary<string, lua_CSFunction>>();
        Dictionary<Type, Dictionary<string, lua_CSFunction>> reflectedStatics = new Dictionary<Type, Dictionary<string, lua_CSFunction>>();
        List<LuaFunction> keepAlive = new List<LuaFunction>();
        Dictionary<lua_CSFunction, int> wrappedRefs = new Dictionary<lua_CSFunction, int>();

        static Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        public ObjectTranslator(LuaEnv luaenv, IntPtr L)
        {
            luaEnv = luaenv;
            lock (translators)
            {
                translators[L] = this;
            }
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);

            // handle -> userdata, weak values, so an object keeps one userdata while Lua holds it
            state.NewTable();
            state.NewTable();
            state.PushString("v");
            state.SetField(-2, "__mode");
            state.SetMetaTable(-2);
            cacheRef = state.Ref(LuaRegistry.Index);

            state.NewTable();
            sentinelRef = state.Ref(LuaRegistry.Index);

            state.LoadString(BootChunk, "xlua_boot");
            LuaAPI.lua_getref(L, sentinelRef);
            pushRawFunction(L, accessField);
            pushRawFunction(L, csIndex);
            state.PCall(3, 3, 0);
            state.SetGlobal("CS");
            state.SetGlobal("xlua");
            wrapRef = state.Ref(LuaRegistry.Index);

            state.NewMetaTable(ObjectMeta);
            pushRawFunction(L, objectGc);
            state.SetField(-2, "__gc");
            PushCSFunction(L, objectToString);
            state.SetField(-2, "__tostring");
            PushCSFunction(L, objectIndex);
            state.SetField(-2, "__index");
            PushCSFunction(L, objectNewIndex);
            state.SetField(-2, "__newindex");
            PushCSFunction(L, objectCall);
            state.SetField(-2, "__call");
            state.Pop(1);

            state.NewMetaTable(ClassMeta);
            PushCSFunction(L, classIndex);
            state.SetField(-2, "__index");
            PushCSFunction(L, classNewIndex);
            state.SetField(-2, "__newindex");
            state.Pop(1);
        }

        public static ObjectTranslator Find(IntPtr L)
        {
            lock (translators)
            {
                ObjectTranslator translator;
                if (translators.TryGetValue(L, out translator))
                {
                    return translator;
                }
                translators.TryGetValue(KeraLua.Lua.FromIntPtr(L).MainThread.Handle, out translator);
                return translator;
            }
        }

        internal void Release(IntPtr L)
        {
            lock (translators)
            {
                translators.Remove(L);
            }
        }

        public void DelayWrapLoader(Type type, Action<IntPtr> loader)
        {
            delayWrap[type] = loader;
        }

        // the registrations a type's generated __Register makes
        public void RegisterClassFunc(Type type, string name, lua_CSFunction func)
        {
            register(classFuncs, type, name, func);
        }

        public void RegisterObjectFunc(Type type, string name, lua_CSFunction func)
        {
            register(objectFuncs, type, name, func);
        }

        public void RegisterGetter(Type type, string name, lua_CSFunction func)
        {
            register(getters, type, name, func);
        }

        public void RegisterSetter(Type type, string name, lua_CSFunction func)
        {
            register(setters, type, name, func);
        }

        void register(Dictionary<Type, Dictionary<string, lua_CSFunction>> table, Type type, string name, lua_CSFunction func)
        {
            Dictionary<string, lua_CSFunction> funcs;
            if (!table.TryGetValue(type, out funcs))
            {
                funcs = new Dictionary<string, lua_CSFunction>();
                table[type] = funcs;
            }
            funcs[name] = func;
        }

        void ensureLoaded(IntPtr L, Type type)
        {
            Action<IntPtr> loader;
            if (loaded.Add(type) && delayWrap.TryGetValue(type, out loader))
            {
                loader(L);
            }
        }

        lua_CSFunction lookup(IntPtr L, Dictionary<Type, Dictionary<string, lua_CSFunction>> table, Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                ensureLoaded(L, t);
                Dictionary<string, lua_CSFunction> funcs;
                lua_CSFunction func;
                if (table.TryGetValue(t, out funcs) && funcs.TryGetValue(name, out func))
                {
                    return func;
                }
            }
            return null;
        }

        // a C function pushed as is: it must not throw
        void pushRawFunction(IntPtr L, lua_CSFunction func)
        {
            LuaFunction function = new LuaFunction(func);
            keepAlive.Add(function);
            LuaAPI.lua_pushstdcallcfunction(L, function);
        }

        // a C function wrapped so that a C# exception it throws is raised as a Lua error
        public void PushCSFunction(IntPtr L, lua_CSFunction func)
        {
            int reference;
            if (wrappedRefs.TryGetValue(func, out reference))
            {
                LuaAPI.lua_getref(L, reference);
                return;
            }
            lua_CSFunction safe = (IntPtr l) =>
            {
                try
                {
                    return func(l);
                }
                catch (Exception e)
                {
                    ObjectTranslator translator = Find(l);
                    LuaAPI.lua_getref(l, translator.sentinelRef);
                    translator.PushAny(l, e.InnerException != null && e is TargetInvocationException ? e.InnerException : e);
                    return 2;
                }
            };
            LuaAPI.lua_getref(L, wrapRef);
            pushRawFunction(L, safe);
            LuaAPI.lua_pcall(L, 1, 1, 0);
            LuaAPI.lua_pushvalue(L, -1);
            wrappedRefs[func] = LuaAPI.luaL_ref(L);
        }

        public void PushAny(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaAPI.lua_pushnil(L);
                return;
            }
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.Boolean:
                    LuaAPI.lua_pushboolean(L, (bool)o);
                    return;
                case TypeCode.String:
                    LuaAPI.lua_pushstring(L, (string)o);
                    return;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    LuaAPI.lua_pushnumber(L, Convert.ToDouble(o));
                    return;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    if (!o.GetType().IsEnum)
                    {
                        LuaAPI.lua_pushint64(L, Convert.ToInt64(o));
                        return;
                    }
                    break;
            }
            byte[] bytes = o as byte[];
            if (bytes != null)
            {
                KeraLua.Lua.FromIntPtr(L).PushBuffer(bytes);
                return;
            }
            pushObject(L, o);
        }

        public void Push(IntPtr L, object o)
        {
            PushAny(L, o);
        }

        public void PushUnityEngineVector2(IntPtr L, UnityEngine.Vector2 val)
        {
            pushObject(L, val);
        }

        public void PushUnityEngineVector3(IntPtr L, UnityEngine.Vector3 val)
        {
            pushObject(L, val);
        }

        void pushObject(IntPtr L, object o)
        {
            int handle;
            bool isValue = o.GetType().IsValueType;
            if (!isValue && reverseMap.TryGetValue(o, out handle))
            {
                LuaAPI.lua_getref(L, cacheRef);
                LuaAPI.lua_pushint64(L, handle);
                LuaAPI.lua_rawget(L, -2);
                if (!LuaAPI.lua_isnil(L, -1))
                {
                    LuaAPI.lua_remove(L, -2);
                    return;
                }
                LuaAPI.lua_pop(L, 2);
            }
            else
            {
                handle = nextHandle++;
                objects[handle] = o;
                if (!isValue)
                {
                    reverseMap[o] = handle;
                }
            }

            IntPtr block = LuaAPI.lua_newuserdata(L, 4);
            Marshal.WriteInt32(block, handle);
            KeraLua.Lua.FromIntPtr(L).GetMetaTable(ObjectMeta);
            LuaAPI.lua_setmetatable(L, -2);

            LuaAPI.lua_getref(L, cacheRef);
            LuaAPI.lua_pushint64(L, handle);
            LuaAPI.lua_pushvalue(L, -3);
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_pop(L, 1);
        }

        int toHandle(IntPtr L, int index)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            if (state.Type(index) != LuaType.UserData || !state.GetMetaTable(index))
            {
                return -1;
            }
            state.GetMetaTable(ObjectMeta);
            bool ours = state.RawEqual(-1, -2);
            state.Pop(2);
            return ours ? Marshal.ReadInt32(state.ToUserData(index)) : -1;
        }

        public object GetObject(IntPtr L, int index, Type type)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            switch (state.Type(index))
            {
                case LuaType.None:
                case LuaType.Nil:
                    if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                    {
                        return Activator.CreateInstance(type);
                    }
                    return null;
                case LuaType.Boolean:
                    return state.ToBoolean(index);
                case LuaType.Number:
                    if (type == typeof(object))
                    {
                        return state.IsInteger(index) ? (object)state.ToInteger(index) : state.ToNumber(index);
                    }
                    if (type.IsEnum)
                    {
                        return Enum.ToObject(type, LuaAPI.lua_toint64(L, index));
                    }
                    if (type == typeof(string))
                    {
                        return LuaAPI.lua_tostring(L, index);
                    }
                    return Convert.ChangeType(state.IsInteger(index) ? (object)state.ToInteger(index) : state.ToNumber(index), Nullable.GetUnderlyingType(type) ?? type);
                case LuaType.String:
                    if (type == typeof(byte[]))
                    {
                        return state.ToBuffer(index, false);
                    }
                    return LuaAPI.lua_tostring(L, index);
                case LuaType.UserData:
                    int handle = toHandle(L, index);
                    object o;
                    if (handle > 0 && objects.TryGetValue(handle, out o))
                    {
                        return o;
                    }
                    return null;
                case LuaType.Function:
                    if (typeof(Delegate).IsAssignableFrom(type))
                    {
                        LuaAPI.lua_pushvalue(L, index);
                        return new DelegateBridge(LuaAPI.luaL_ref(L), luaEnv).GetDelegateByType(type);
                    }
                    // A Lua function asked for as object or LuaFunction gives null in this stub,
                    // whereas xLua gives a LuaFunction.
                    return null;
                default:
                    // A Lua table or thread gives null in this stub, unlike xLua, which turns a
                    // table into a LuaTable when object or LuaTable is asked for and can fill a
                    // struct or class from the table's fields.
                    return null;
            }
        }

        static int objectGc(IntPtr L)
        {
            ObjectTranslator translator = Find(L);
            if (translator != null)
            {
                int handle = translator.toHandle(L, 1);
                object o;
                if (handle > 0 && translator.objects.TryGetValue(handle, out o))
                {
                    translator.objects.Remove(handle);
                    int mapped;
                    if (!o.GetType().IsValueType && translator.reverseMap.TryGetValue(o, out mapped) && mapped == handle)
                    {
                        translator.reverseMap.Remove(o);
                    }
                }
            }
            return 0;
        }

        static int objectToString(IntPtr L)
        {
            object o = Find(L).GetObject(L, 1, typeof(object));
            // This stub pushes the plain ToString text, or "null". xLua instead appends ": " and
            // the hash code, and shows "<invalid c# object>" when the object is missing.
            LuaAPI.lua_pushstring(L, o == null ? "null" : o.ToString());
            return 1;
        }

        // obj.name / obj:Method(...): the getters and methods the type's wrap registered, else the type's public members by reflection
        static int objectIndex(IntPtr L)
        {
            ObjectTranslator translator = Find(L);
            object o = translator.GetObject(L, 1, typeof(object));
            string name = LuaAPI.lua_tostring(L, 2);
            if (o == null || name == null)
            {
                return 0;
            }
            lua_CSFunction getter = translator.lookup(L, translator.getters, o.GetType(), name);
            if (getter != null)
            {
                LuaAPI.lua_settop(L, 1);
                return getter(L);
            }
            lua_CSFunction method = translator.lookup(L, translator.objectFuncs, o.GetType(), name);
            if (method != null)
            {
                translator.PushCSFunction(L, method);
                return 1;
            }
            if (translator.reflectGet(L, o.GetType(), o, name))
            {
                return 1;
            }
            throw new LuaException("no member " + name + " in " + o.GetType().FullName);
        }

        static int objectNewIndex(IntPtr L)
        {
            ObjectTranslator translator = Find(L);
            object o = translator.GetObject(L, 1, typeof(object));
            string name = LuaAPI.lua_tostring(L, 2);
            lua_CSFunction setter = o == null || name == null ? null : translator.lookup(L, translator.setters, o.GetType(), name);
            if (setter == null && o != null && name != null && translator.reflectSet(L, o.GetType(), o, name))
            {
                return 0;
            }
            if (setter == null)
            {
                throw new LuaException("no settable member " + name + " in " + (o == null ? "null" : o.GetType().FullName));
            }
            LuaAPI.lua_remove(L, 2);
            setter(L);
            return 0;
        }

        // calling a C# delegate from Lua: its arguments follow the delegate on the stack
        static int objectCall(IntPtr L)
        {
            ObjectTranslator translator = Find(L);
            Delegate func = translator.GetObject(L, 1, typeof(object)) as Delegate;
            if (func == null)
            {
                throw new LuaException("attempt to call a C# object that is not a delegate");
            }
            MethodInfo invoke = func.GetType().GetMethod("Invoke");
            ParameterInfo[] parameters = invoke.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                args[i] = translator.GetObject(L, i + 2, parameters[i].ParameterType);
            }
            object ret = func.DynamicInvoke(args);
            if (invoke.ReturnType == typeof(void))
            {
                return 0;
            }
            translator.PushAny(L, ret);
            return 1;
        }

        // CS.Namespace.Type: a namespace table or a class table holding the type and its registered static functions
        static int csIndex(IntPtr L)
        {
            ObjectTranslator translator = Find(L);
            try
            {
                KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
                string key = LuaAPI.lua_tostring(L, 2);
                if (key == null)
                {
                    return 0;
                }
                state.PushString(".fqn");
                state.RawGet(1);
                string path = state.Type(-1) == LuaType.String ? state.ToString(-1) + "." + key : key;
                state.Pop(1);

                Type type = translator.findType(path);
                state.NewTable();
                if (type != null)
                {
                    translator.PushAny(L, type);
                    state.SetField(-2, TypeField);
                    translator.ensureLoaded(L, type);
                    Dictionary<string, lua_CSFunction> funcs;
                    if (translator.classFuncs.TryGetValue(type, out funcs))
                    {
                        foreach (KeyValuePair<string, lua_CSFunction> pair in funcs)
                        {
                            translator.PushCSFunction(L, pair.Value);
                            state.SetField(-2, pair.Key);
                        }
                    }
                    state.GetMetaTable(ClassMeta);
                    state.SetMetaTable(-2);
                }
                else
                {
                    state.PushString(path);
                    state.SetField(-2, ".fqn");
                    state.GetMetaTable(1);
                    state.SetMetaTable(-2);
                }
                state.PushString(key);
                state.PushCopy(-2);
                state.RawSet(1);
                return 1;
            }
            catch (Exception e)
            {
                LuaAPI.lua_getref(L, translator.sentinelRef);
                translator.PushAny(L, e);
                return 2;
            }
        }

        // CS.Type.member / CS.Type.member = value: the static members the wrap didn't copy into the class table, by reflection
        static int classIndex(IntPtr L)
        {
            ObjectTranslator translator = Find(L);
            Type type = translator.classType(L);
            string name = LuaAPI.lua_tostring(L, 2);
            if (name != null && translator.reflectGet(L, type, null, name))
            {
                return 1;
            }
            throw new LuaException("no member " + name + " in " + type.FullName);
        }

        static int classNewIndex(IntPtr L)
        {
            ObjectTranslator translator = Find(L);
            Type type = translator.classType(L);
            string name = LuaAPI.lua_tostring(L, 2);
            if (name == null || !translator.reflectSet(L, type, null, name))
            {
                throw new LuaException("no settable member " + name + " in " + type.FullName);
            }
            return 0;
        }

        Type classType(IntPtr L)
        {
            LuaAPI.lua_pushstring(L, TypeField);
            LuaAPI.lua_rawget(L, 1);
            Type type = GetObject(L, -1, typeof(Type)) as Type;
            LuaAPI.lua_pop(L, 1);
            return type;
        }

        // a field or property pushed, or a method as a function; target null: the static ones
        bool reflectGet(IntPtr L, Type type, object target, string name)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.DeclaredOnly | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, flags);
                if (field != null)
                {
                    PushAny(L, field.GetValue(target));
                    return true;
                }
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null && property.GetGetMethod() != null && property.GetIndexParameters().Length == 0)
                {
                    PushAny(L, property.GetValue(target));
                    return true;
                }
            }
            lua_CSFunction method = reflectMethod(type, name, target == null);
            if (method != null)
            {
                PushCSFunction(L, method);
                return true;
            }
            return false;
        }

        // the value at index 3 set on a field or property
        bool reflectSet(IntPtr L, Type type, object target, string name)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.DeclaredOnly | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, flags);
                if (field != null && !field.IsInitOnly && !field.IsLiteral)
                {
                    field.SetValue(target, GetObject(L, 3, field.FieldType));
                    return true;
                }
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, GetObject(L, 3, property.PropertyType));
                    return true;
                }
            }
            return false;
        }

        // one function per type and method name; a call takes the first overload its arguments fit (obj:Method(...): the object first)
        lua_CSFunction reflectMethod(Type type, string name, bool isStatic)
        {
            Dictionary<Type, Dictionary<string, lua_CSFunction>> table = isStatic ? reflectedStatics : reflectedMethods;
            Dictionary<string, lua_CSFunction> funcs;
            lua_CSFunction func;
            if (table.TryGetValue(type, out funcs) && funcs.TryGetValue(name, out func))
            {
                return func;
            }
            List<MethodInfo> overloads = new List<MethodInfo>();
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance)))
            {
                if (m.Name == name && !m.ContainsGenericParameters)
                {
                    overloads.Add(m);
                }
            }
            if (overloads.Count == 0)
            {
                return null;
            }
            func = (IntPtr l) => callMethod(l, type.FullName + "." + name, overloads, isStatic);
            register(table, type, name, func);
            return func;
        }

        int callMethod(IntPtr L, string fullName, List<MethodInfo> overloads, bool isStatic)
        {
            int first = isStatic ? 1 : 2;
            int count = LuaAPI.lua_gettop(L) - first + 1;
            object target = isStatic ? null : GetObject(L, 1, typeof(object));
            foreach (MethodInfo m in overloads)
            {
                ParameterInfo[] parameters = m.GetParameters();
                if ((!isStatic && !m.DeclaringType.IsInstanceOfType(target)) || !fits(L, first, count, parameters, overloads.Count == 1))
                {
                    continue;
                }
                object[] args = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    args[i] = i < count ? GetObject(L, first + i, parameters[i].ParameterType) : parameters[i].DefaultValue;
                }
                // Out and ref parameter values are not passed back to Lua here, whereas xLua
                // returns them as extra results after the return value.
                object ret = m.Invoke(target, args);
                if (m.ReturnType == typeof(void))
                {
                    return 0;
                }
                PushAny(L, ret);
                return 1;
            }
            throw new LuaException("invalid arguments to " + fullName);
        }

        // as many arguments as parameters (those left out optional); with more than one overload, each argument convertible
        bool fits(IntPtr L, int first, int count, ParameterInfo[] parameters, bool only)
        {
            // Extra arguments make an overload fail here, and a params array is never filled.
            // xLua's reflection calls instead gather trailing arguments into a params parameter.
            if (count < 0 || count > parameters.Length)
            {
                return false;
            }
            for (int i = count; i < parameters.Length; i++)
            {
                if (!parameters[i].IsOptional)
                {
                    return false;
                }
            }
            for (int i = 0; i < count && !only; i++)
            {
                if (!convertible(L, first + i, parameters[i].ParameterType))
                {
                    return false;
                }
            }
            return true;
        }

        bool convertible(IntPtr L, int index, Type type)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            switch (state.Type(index))
            {
                case LuaType.Nil:
                    return !type.IsValueType || underlying != type;
                case LuaType.Boolean:
                    return underlying == typeof(bool) || type == typeof(object);
                case LuaType.Number:
                    return underlying.IsEnum || (underlying.IsPrimitive && underlying != typeof(bool)) || underlying == typeof(decimal) || type == typeof(object);
                case LuaType.String:
                    return type == typeof(string) || type == typeof(byte[]) || type == typeof(object);
                case LuaType.UserData:
                    return type.IsInstanceOfType(GetObject(L, index, type));
                case LuaType.Function:
                    return typeof(Delegate).IsAssignableFrom(type);
                default:
                    return false;
            }
        }

        Type findType(string fullName)
        {
            foreach (Type type in delayWrap.Keys)
            {
                if (type.FullName == fullName)
                {
                    return type;
                }
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(fullName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        // xlua.access(cs, name, value): sets a static field of the class, a Lua function becoming a delegate of the field's type
        static int accessField(IntPtr L)
        {
            ObjectTranslator translator = Find(L);
            try
            {
                LuaAPI.lua_getfield(L, 1, TypeField);
                Type type = translator.GetObject(L, -1, typeof(Type)) as Type;
                LuaAPI.lua_pop(L, 1);
                string name = LuaAPI.lua_tostring(L, 2);
                if (type == null || name == null)
                {
                    throw new LuaException("xlua.access: a CS class and a field name are expected");
                }
                // This stub only sets static fields of a class table. xLua's xlua.access also
                // accepts an object, reaches instance fields and properties, and returns the value
                // when no third argument is given.
                FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null)
                {
                    throw new LuaException("can not find " + name + " in " + type.FullName);
                }
                field.SetValue(null, translator.GetObject(L, 3, field.FieldType));
                return 0;
            }
            catch (Exception e)
            {
                LuaAPI.lua_getref(L, translator.sentinelRef);
                translator.PushAny(L, e);
                return 2;
            }
        }
    }
}
