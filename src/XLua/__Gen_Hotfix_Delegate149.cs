/*
 * Declares a delegate type taking an object, string and byte array, returning bool.
 */
namespace XLua
{
    public delegate bool __Gen_Hotfix_Delegate149(object p0, string p1, byte[] p2);
}
