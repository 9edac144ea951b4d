/*
 * Declares a delegate type taking an object, strings and two Action callbacks.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate301(object p0, string p1, string p2, string p3, System.Action p4, string p5, System.Action p6);
}
