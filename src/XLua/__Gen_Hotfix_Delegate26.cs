/*
 * Declares a delegate type taking an object and an int, returning nothing.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate26(object p0, int p1);
}
