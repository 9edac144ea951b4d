using System;

namespace AssetBundles
{
    // Marks a member that the Lua bindings leave out.
    public class DoNotToLuaAttribute : Attribute
    {
    }
}
