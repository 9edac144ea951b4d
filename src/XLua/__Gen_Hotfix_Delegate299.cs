/*
 * Declares a delegate type with no parameters that returns a ConfirmDialogUpdate.
 */
namespace XLua
{
    public delegate ConfirmDialogUpdate __Gen_Hotfix_Delegate299();
}
