/*
 * Declares a delegate type taking two objects and returning nothing at all.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate3(object p0, object p1);
}
