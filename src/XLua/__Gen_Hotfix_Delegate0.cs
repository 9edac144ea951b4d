/*
 * Declares a delegate type taking one object and returning nothing.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate0(object p0);
}
