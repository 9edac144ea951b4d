/*
 * Declares a delegate type with no parameters and no return value.
 */
namespace XLua
{
    public delegate void __Gen_Hotfix_Delegate81();
}
