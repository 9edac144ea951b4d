/*
 * Shows one teammate row on the dungeon result screen. SetPlayerData fills the head sprite, name
 * and level from a team_teammate, or hides the row for null; the caller then sets the leader mark
 * and the friend and clan button states. The clan button state arrives later, from a remote player
 * info query. Clicks on the active buttons, wired in Awake, send a friend request or a clan invite
 * using the stored cid.
 */
#region Using directives
using Cross;
using UnityEngine;
using NetSocket;
using NetSocket.Request;
using XLua;
#endregion

/// <summary>
/// 副本结算玩家界面
/// </summary>
[Hotfix]
public class CopyEndPlayerItem : MonoBehaviour {
		
		[SerializeField]
		public GameObject 					ShowMsg;

		[SerializeField]
		public UILabel 						PlayerName;

		[SerializeField]
		public UILabel 						PlayerLv;
		//头像
		[SerializeField]
		public UISprite 					headSpriteName;
	    //队长
		[SerializeField]
		public GameObject 					Leader;

		//加好友按钮
		[SerializeField]
		public GameObject 					btnFriendGrey;
		//加门派按钮
		[SerializeField]
		public GameObject 					btnMenPaiGrey;

		//加好友按钮
		[SerializeField]
		public GameObject 					btnFriend;

		//加门派按钮
		[SerializeField]
		public GameObject 					btnMenPai;

		[SerializeField]
		public UILabel						menPaiLable;

		private team_teammate 				_data;
		private uint 						cid;
		private string 						plName;


		private void Awake()
		{
			UIEventListener.Get (btnFriend).onClick = _addFrd;
			UIEventListener.Get (btnMenPai).onClick = _addMenpai;
		}

		public void SetPlayerData(team_teammate data)
		{
			_data = data;

			// A null entry hides the row but leaves cid and plName from the previous player.
			if (data == null) {
				ShowMsg.SetActive (false);
				return;
			} else {
				// cid is stored before _setPlayerName, which compares it with the local player's
				// id to colour the name.
				cid = data.cid;
				// The leader mark is reset here, so SetTeamLeader must be called after this to
				// show it.
				Leader.SetActive(false);
				_setheadSpriteName ((int)data.sex, data.camp, (int)data.carr);
				_setPlayerName (data.name);
				_setLv ((int)data.level);
				ShowMsg.SetActive (true);
			}
		}

		public team_teammate data{
			get{
				return _data;
			}
		}
		
		// 是否是队长
		public void SetTeamLeader(bool b)
		{
		    Leader.SetActive(b);
		}
		
		public string plname
		{
			get{
				return plName;
			}
		}

		// 设置玩家等级
		private void _setLv(int lv)
		{
			if (PlayerLv != null)
			{
				PlayerLv.text = lv + SystemManager.database.GetLanguagePark("newpanel","level");
			}
		}

		//设置玩家姓名
		private void _setPlayerName(string txt)
		{
			if (PlayerName != null)
			{
				// plName is only updated when the PlayerName label exists.
				plName = data.name;
				if (PlayerManager.characterInfo.cid == cid)
				{
					// The local player's own name is wrapped in a green colour tag.
					PlayerName.text = "[00ff00]" + txt + "[-]";
				}
				else
				{
					PlayerName.text = txt;
				}
			}
		}

		// 设置头像sprite
		private void _setheadSpriteName(int sex,uint camp, int carr =0)
		{
			if (headSpriteName != null)
			{
				// Camp 0 uses a sex-only sprite; otherwise, for example, carr 2, sex 1 and camp 3
				// give head_2_1_3.
				if(camp == 0){
					headSpriteName.spriteName = "head_" + sex;
				}
				else{
					headSpriteName.spriteName = "head_" + carr.ToString() + "_" + sex + "_" + camp;
				}
			}
		}

		//加好友按钮
		public void SetButtonFriend()
		{
		  // Checks list type 1 for this cid; a match shows the grey button in place of the active
		  // one.
		  if(GameDataManager.buddyData.isBuddyInList(1u, cid)){
			btnFriend.SetActive(false);
			btnFriendGrey.SetActive(true);
		  }else{
			btnFriend.SetActive(true);
			btnFriendGrey.SetActive(false);
		  }
		}

		//加门派按钮
		public void SetButtonMenPai()
		 {
		   if(_data == null){
			  return;
		   }
		   // The result comes back through onGetPlyModeChallengeInfoRes, so the button keeps its
		   // old state until then.
		   RemotePlayerManager.Instance.GetPlayerInfoByCid( _data.cid, onGetPlyModeChallengeInfoRes, 1, false, true );
		 }

		 private void onGetPlyModeChallengeInfoRes( uint cid, s2c_query_ply_info_res data ) 
		{
			  // If the target is already in a clan, or the local player has no clan, only the grey
			  // button is shown, with a label explaining why. The active button is shown only when
			  // the local player has a clan and the target has none.
			  if(data.clanid > 0 ){
				if (PlayerManager.characterInfo.clanid > 0 && PlayerManager.characterInfo.clanid == data.clanid ){
					menPaiLable.text = SystemManager.database.GetLanguagePark("newpanel","sameClan");
				}else{
					menPaiLable.text = SystemManager.database.GetLanguagePark("newpanel","hasClan");
				}
				btnMenPai.SetActive(false);
		  		btnMenPaiGrey.SetActive(true);
			  }else if (PlayerManager.characterInfo.clanid <= 0){
				  btnMenPai.SetActive(false);
				  btnMenPaiGrey.SetActive(true);
				  menPaiLable.text = SystemManager.database.GetLanguagePark("newpanel","InvitToClan");
			  }else{
		  	  	btnMenPai.SetActive(true);
		  		btnMenPaiGrey.SetActive(false);
			}
			
		}
		
		//加好友
		private void _addFrd(GameObject go)
		{
		  GUIManager.FriendPanel.changeFriendType(3u, 1u, cid);
		  GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1","jm_ty_1", false, true);
		}
		
		//加门派
		private void _addMenpai(GameObject go)
		{
		  // Invites only players of the same camp; otherwise it shows the text for server error
		  // code -1451. The click sound plays in both cases.
		  if(PlayerManager.characterInfo.camp == data.camp){
            GameDataManager.clanData.invite_add_clan(cid);
		  }else{
			UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("ServerErrorCode", "-1451"), PopTipMsgType.SYSMSG_TYPE_RB1, 0, false);
		  }
		  GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1","jm_ty_1", false, true);
		}
}
