/*
 * Switches among the mail, friend and system panels: each jump shows its target and hides the
 * other two, doing nothing when the target's sprite already has the name checked.
 */
using UnityEngine;

public class MFSJumpCtr: MonoBehaviour {

	public UISprite mail;
	public UISprite friend;
	public UISprite setting;

	public void JumpToMail()
	{
		if(mail.spriteName == "侧边按钮1")
			return;
		GUIManager.MailPanel.ShowPad(true);
		GUIManager.FriendPanel.ShowPad(false);
		GUIManager.SystemPanel.ShowPad(false);
	}

	public void JumpToFriend()
	{
		if(friend.spriteName == "侧边按钮1")
			return;
		GUIManager.FriendPanel.ShowPad(true);
		GUIManager.MailPanel.ShowPad(false);
		GUIManager.SystemPanel.ShowPad(false);
	}

	public void JumpToSetting()
	{
		if(setting.spriteName == "侧边按钮1")
			return;
		GUIManager.SystemPanel.ShowPad(true);
		GUIManager.FriendPanel.ShowPad(false);
		GUIManager.MailPanel.ShowPad(false);
	}

}
