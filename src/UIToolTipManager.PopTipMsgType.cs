/*
 * The global using lets other files write PopTipMsgType without the UIToolTipManager prefix.
 */
global using PopTipMsgType = UIToolTipManager.PopTipMsgType;

public partial class UIToolTipManager
{
	public enum PopTipMsgType
	{
		SYSMSG_TYPE_MIDMSG,
		SYSMSG_TYPE_CENTER3,
		SYSMSG_TYPE_FUNBAR3,
		SYSMSG_TYPE_RB1
	}
}
