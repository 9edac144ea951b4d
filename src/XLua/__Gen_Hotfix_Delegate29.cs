/*
 * Declares a delegate type taking an object and a bool, returning nothing.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate29(object p0, bool p1);
}
