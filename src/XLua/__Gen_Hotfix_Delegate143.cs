/*
 * Declares a delegate type taking an int and returning a string.
 */
namespace XLua
{
    public delegate string __Gen_Hotfix_Delegate143(int p0);
}
