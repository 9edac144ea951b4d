/*
 * Declares a delegate type with no parameters that returns a string.
 */
namespace XLua
{
    public delegate string __Gen_Hotfix_Delegate72();
}
