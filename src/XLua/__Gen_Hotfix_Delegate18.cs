/*
 * Declares a delegate type taking three objects and returning nothing at all.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate18(object p0, object p1, object p2);
}
