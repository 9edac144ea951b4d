// Stand-in for the xLua runtime: the attributes the game marks its classes with (metadata only).
using System;

namespace XLua
{
    public enum HotfixFlag
    {
        Stateless = 0,
        Stateful = 1,
        ValueTypeBoxing = 2,
        IgnoreProperty = 4,
        IgnoreNotPublic = 8,
        Inline = 16,
        IntKey = 32
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public class HotfixAttribute : Attribute
    {
        public HotfixFlag Flag;

        public HotfixAttribute(HotfixFlag e = HotfixFlag.Stateless)
        {
            Flag = e;
        }
    }

    public class LuaCallCSharpAttribute : Attribute
    {
    }

    public class CSharpCallLuaAttribute : Attribute
    {
    }

    public class BlackListAttribute : Attribute
    {
    }

    public class DoNotGenAttribute : Attribute
    {
    }
}
