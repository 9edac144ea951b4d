/*
 * Declares a delegate type taking a string and returning an IPlatformUpdate.
 */
namespace XLua
{
    public delegate IPlatformUpdate __Gen_Hotfix_Delegate305(string p0);
}
