/*
 * Owns one shared Lua environment and runs hotfix script text in it, logging script errors instead
 * of throwing them.
 */
using Mogo.Util;
using System;
using XLua;

public class LuaBindingManager {
    public static LuaEnv luaenv = new LuaEnv();

    public static void Hotfix(string str)
    {
        try
        {
            luaenv.DoString(str);
        }
        catch (Exception e)
        {
            LoggerHelper.Error("Hotfix error!!" + e.Message);
        }
    }
}
