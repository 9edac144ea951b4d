/*
 * Declares a delegate type taking an object, three strings and an Action.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate300(object p0, string p1, string p2, string p3, System.Action p4);
}
