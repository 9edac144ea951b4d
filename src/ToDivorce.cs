/*
 * Handles the divorce dialogs. A toggle in group 302 records the name of the chosen divorce type.
 * OnClickDivorce asks the player to confirm, and confirming routes that name to the matching
 * request on marryData. OpenDivorceSelect asks the player to accept or refuse a divorce and sends
 * the answer with ReplyDivorce.
 */
using UnityEngine;
using Mogo.Util;

public class ToDivorce : MonoBehaviour
{
	private string curToggle;
	public int lastlogoff;
	public void ToggleValueChange()
	{
		// Only records a toggle that is being switched on in group 302. Switching a toggle off
		// does not clear the choice.
		if (UIToggle.current.value && UIToggle.current.group == 302)
		{
			curToggle = UIToggle.current.gameObject.name;
		}
	}

	public void OpenDivorceSelect()
	{
		string curText = SystemManager.database.GetLanguagePark("marry", "Divorce_1");
		// Confirming agrees to the divorce and the other button refuses it.
		UIToolTipManager.Instance.ShowDialogTip(curText, OpenDivorce, OpenfDisagreeDivorce,true,SystemManager.database.GetLanguagePark("ui_text", "tileClanApply_5"), SystemManager.database.GetLanguagePark("ui_text", "tileApplyTeam_3"));
	}

	//离婚成功
	public void DivorForceSucess()
	{ 
		string curText = SystemManager.database.GetLanguagePark("marry", "DivorceAgree");
		UIToolTipManager.Instance.ShowPopTipMessage(curText, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
	}

	//离婚失败
	public void DivorForceDefeated()
	{
		string curText = SystemManager.database.GetLanguagePark("marry", "DivorceForce");
		UIToolTipManager.Instance.ShowPopTipMessage(curText, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
	}

	//离婚
	private void OpenDivorce()
	{
		GameDataManager.marryData.ReplyDivorce(true);
	}

	//拒绝离婚
	private void OpenfDisagreeDivorce()
	{
		GameDataManager.marryData.ReplyDivorce(false);
	}

	//强制离婚
	public void DivorceForce()
	{
		string curText = SystemManager.database.GetLanguagePark("marry", "Divorceselect");
	}

	//消失解除
	public void DisappearDivrce()
	{
		string curText = SystemManager.database.GetLanguagePark("marry", "DisappearDivrce");
	}

	private void openDivorceBox(string data)
	{
		var curText = SystemManager.database.GetLanguagePark("marry", "clickbox");
		var curText1 = SystemManager.database.GetLanguagePark("marry", data);
		// Inserts the localized text for the chosen type into the confirmation message. There is
		// no cancel callback.
		curText = DebugTrace.Printf(curText, curText1);
		UIToolTipManager.Instance.ShowDialogTip(curText, () =>
		{ opennextbox(data); }, null, true, "确 定", "取 消");
	}
	private void opennextbox(string type)
	{
		// Only agreement, force and disappear do anything. Both forced types also close the
		// marriage panel.
		if (type == "agreement")
		{
			GameDataManager.marryData.ApplyDivorce();
		}
		else if (type == "force")
		{
			GameDataManager.marryData.ForceDivorce(true);
			GUIManager.MarryPanel.CloseMarry();
		}
		else if (type == "disappear")
		{
			GameDataManager.marryData.ForceDivorce(false);
			GUIManager.MarryPanel.CloseMarry();
		}
	}

	public void OnClickDivorce()
	{
		// A choice is required before the confirmation box can open.
		if (string.IsNullOrEmpty(curToggle))
		{
			UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "choseDivorce"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
		}
		else
		{
			openDivorceBox(curToggle);
		}
	}
}
