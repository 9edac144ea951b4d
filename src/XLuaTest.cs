/*
 * An empty class marked for stateless xLua hotfix patching.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XLuaTest
{
    public XLuaTest()
    { 
    
    }

    public void test()
    {
    }
    
}
