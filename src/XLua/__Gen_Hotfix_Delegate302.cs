/*
 * Declares a delegate type taking one bool and returning nothing at all.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate302(bool p0);
}
