/*
 * Declares a delegate type with no parameters that returns a bool.
 */
namespace XLua
{
    public delegate bool __Gen_Hotfix_Delegate139();
}
