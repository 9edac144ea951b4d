/*
 * Declares a delegate type taking an object and returning GameFileVersionConfig lists.
 */
namespace XLua
{
    public delegate System.Collections.Generic.List<GameFileVersionConfig> __Gen_Hotfix_Delegate303(object p0);
}
