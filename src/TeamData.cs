/*
 * Keeps the local player's team state (team id, leader cid, member list, pending join requests and
 * setting flags) and a cache of multiplayer rooms, and mirrors every change into the GUI panels.
 * Server replies enter through handlers such as on_create_team, set_teammates, add_teammate,
 * remove_teammate and OnRoomOperateRes; each updates the fields first and then refreshes
 * Teampanel, MainGUIPanel, TeamConfirm and remote player alliance types. Outgoing requests are
 * built as c2s messages and sent through NetworkManager.ClientHandle, and many of them share
 * c2s_create_team or c2s_room_operate with a tp code that selects the operation. Some intents span
 * a request and its reply: create_teamToCid leaves a cid and a callback that on_create_team
 * consumes, and JoinRoom's reply sets _joinRoom for the next room info message.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;
using NetSocket.Request;
using Mogo.Util;

/// <summary>
/// Other code reaches the shared instance through GameDataManager.teamData, which add_req and
/// Add_join_req also read.
/// </summary>
public class TeamData {
    protected uint _ltpid;
    /// <summary>
    /// Zero means "no team": remove_teammate resets it to 0, onChatJoinTeam and JoinTeam refuse to
    /// send a request while it is above 0, and MainGUIPanel is told whether it is non-zero.
    /// </summary>
    protected uint _teamid; 
    /// <summary>
    /// Leader cid, or 0 when there is no team; isLeader compares it with the local character's cid.
    /// </summary>
    protected uint _team_leader;
    /// <summary>
    /// Cached team settings; on_create_team and a self-leave reset both to false, while
    /// msg_set_dir_join and msg_set_memb_inv only send requests and do not write them.
    /// </summary>
    protected bool _dir_join;
    protected bool _memb_inv;

	/// <summary>
	/// Null until on_create_team, set_teammates or initTeamData assigns a list; isSelfTeamMate and
	/// Add_join_req read it without a null check, so they expect a list to exist.
	/// </summary>
	protected List<team_teammate> _teammate = null;
	/// <summary>
	/// Pending requests to join this team, one per cid because add_req skips duplicates; set_reqs
	/// and on_create_team replace the whole list.
	/// </summary>
	protected List<team_join_reqs> _join_team_reqs = new List<team_join_reqs>();//申请队伍请求列表 

	/// <summary>
	/// Set by JoinTeam just before it sends a join request; set_teammates clears it when the
	/// incoming list did not contain the local player.
	/// </summary>
	protected bool _flag = false;

    /// <summary>
    /// -1 means no invite is pending; create_teamToCid stores a cid here and on_create_team invites
    /// it once the team exists, then resets the field to -1.
    /// </summary>
    protected int _fastCreatTeamAndInvCid = -1;
    
	/// <summary>
	/// 获取隊伍的id
	/// </summary>
	public uint team_id
	{
		get{
			return this._teamid;
		}
		set{
			// Stores the id only; unlike team_ltpid, this setter triggers no GUI refresh.
			this._teamid = value;
		}
	}
	public uint team_ltpid
	{
		get{
			return this._ltpid;
		}
		set{
			this._ltpid = value;
            // Every write is also pushed to Teampanel, cast to int.
            GUIManager.Teampanel.SetNowServCopyltpid((int)this._ltpid);
		}
	}
	/// <summary>
	/// 取队伍的成员列表数据
	/// </summary>
	public List<team_teammate> teamdata{
		get{
			// Returns the live list rather than a copy, and the result may be null before any team
			// data has arrived.
			return this._teammate;
		}
	}
    
    /// <summary>
    /// Returns 0 instead of failing when the member list is null.
    /// </summary>
    public int TeamPlayNum()
    {
        if(_teammate != null)
        {
            return _teammate.Count;
        }
        return 0;
    }

	public uint team_leader
	{
		get{
			return this._team_leader;
		}
		set{
			// Skipped when there was no previous leader (0): the old leader loses the leader flag
			// and gets the member flag back.
			if(this._team_leader != 0){
				_change_flag(this._team_leader,false,true);
				_change_flag(this._team_leader,true,false);
			}

			this._team_leader = value;
			// The GUI is refreshed with the new leader before the flags are swapped below.
			GUIManager.Teampanel.set_team_leader(this._team_leader);//队长数据刷新
			
			// The new leader's member flag is removed and the leader flag is added, mirroring the
			// two calls for the old leader.
			_change_flag(this._team_leader,false,false);
			_change_flag(this._team_leader,true,true);

            // When the local player has just become leader, the auto-accept checkbox is sent as
            // dir_join so the server setting matches the toggle.
            if(this.isLeader)
            {
                msg_set_dir_join(this.CheckBoxInvStatus);
            }
		}
	}
	/// <summary>
	/// Refreshes both member-list views from the current list without changing any state.
	/// </summary>
	public void ChangeleaderCallBack()
	{
		GUIManager.MainGUIPanel.set_Team_reqs(this._teammate);
		GUIManager.TeamConfirm.Set_Team_Confirm(this._teammate);
	}

	public bool dir_join
	{
		get{
			return this._dir_join;
		}
		set{
			this._dir_join = value;
		}
	}
    //为了更细力度的控制自动允许组队的操作
    protected bool _checkBoxInvStatus = false;

    public bool CheckBoxInvStatus
    {
        get { return _checkBoxInvStatus; }
        set { 
            _checkBoxInvStatus = value;
            // Writing the property also moves the Teampanel toggle, so the UI follows changes made
            // in code.
            GUIManager.Teampanel._receiveApply.value = value;
        }
    }

    //为了更细力度的控制是否自动允许拒绝邀请
    protected bool _checkBoxApplyStatus = false;
    public bool CheckBoxApplyStatus
    {
        get { return _checkBoxApplyStatus; }
        set
        {
             _checkBoxApplyStatus = value;
        }
    }
	/// <summary>
	/// 获取设置允许组队邀请开启或关闭
	/// </summary>
	public bool memb_inv{
		get{
			return this._memb_inv;
		}
		set{
			this._memb_inv = value;
		}
	}
	/// <summary>
	/// 是否自己为队长
	/// </summary>
	public bool isLeader{
		get{
			// True only when the stored leader cid equals the local character's cid; with no team
			// the stored leader is 0.
			return (this._team_leader == PlayerManager.characterInfo.cid)? true:false;
		}
	}
	/// <summary>
	/// 自己是否组队
	/// </summary>
	public bool selfHasTeam{
		get{
			// Null and empty are both treated as "not in a team", so the empty list left by
			// remove_teammate or initTeamData also counts as no team.
			if(this._teammate == null || this._teammate.Count == 0){
				return false;
			}else{
				return true;
			}
		}
	}

	/// <summary>
	/// 检查cid是否為自己球隊的成員
	/// </summary>
	public bool isSelfTeamMate(uint cid){
		// Iterates _teammate directly; inviteJoinTeam calls this only after selfHasTeam has
		// confirmed the list is non-null.
		foreach(team_teammate data in this._teammate){
			if(data != null && data.cid == cid){
				return true;
			}
		}
		return false;
	}
    /// <summary>
    /// Sends a create request with ltpid 0, cost 0, diff 1 and buy false, and remembers the cid to
    /// invite; the invite and the callback run later in on_create_team, when the server confirms. A
    /// null _act keeps any callback stored earlier.
    /// </summary>
    public void create_teamToCid(int cid, System.Action _act = null)
    {
        _fastCreatTeamAndInvCid = cid;

        this.create_teamToLtpid(0, 0, 1, false);
        if (_act != null)
        {
            addTeam = _act;
        }
    }
    /// <summary>
    /// One-shot callback run and cleared at the end of on_create_team.
    /// </summary>
    System.Action addTeam;
	/// <summary>
	/// Handles the server's confirmation of a new team: builds a fresh list holding only the local
	/// player as leader and resets the settings. _team_leader is written directly, so the
	/// property's flag swap and dir_join send do not happen here. The list and leader must be set
	/// before the pending invite below, because inviteJoinTeam does nothing unless selfHasTeam is
	/// true.
	/// </summary>
	public void on_create_team(uint tid)
	{
		this.team_id = tid;
		RoleInfo p = PlayerManager.characterInfo;
		team_teammate data = new team_teammate();
		data.cid = p.cid;
		data.carr = (uint)p.carr;
		data.vip = p.vip;
		data.sex = p.sex;
		data.camp = p.camp;
		data.level = p.level;
		data.name = p.name;
		data.online = true;
		data.eqp = p.eqp;
		this._teammate = new List<team_teammate>();
		this._teammate.Add(data);
		this._team_leader = p.cid;
		this._dir_join = false;
		this._memb_inv = false;

		GUIManager.Teampanel.SetIsAddTeam(true);

		GUIManager.Teampanel.set_teammates(this._teammate);		
         _change_flag(this._team_leader,true,true);

		// A new team starts with an empty request list, and Teampanel receives that same list
		// instance.
		this._join_team_reqs = new List<team_join_reqs>();
		GUIManager.Teampanel.set_join_reqs(this._join_team_reqs);

        // Example: create_teamToCid(42) stores 42; when the team is confirmed, this sends an
        // invite to 42 and restores -1 so later creations invite nobody.
        if (_fastCreatTeamAndInvCid != -1)
        {
            this.inviteJoinTeam((uint)_fastCreatTeamAndInvCid);
            _fastCreatTeamAndInvCid = -1;
        }
        GUIManager.MainGUIPanel.set_Team_reqs(this._teammate);
		GUIManager.TeamConfirm.Set_Team_Confirm(this._teammate);
        GUIManager.MainGUIPanel.OnClickTeamBtnWithoutLUA();
        GUIManager.MainGUIPanel.ChanegeAutoffSpriteWhenTidChanege(this.team_id != 0);

		// RemotePlayerManager.Instance can be null, so the alliance refresh after a membership
		// change is guarded.
		if(RemotePlayerManager.Instance != null){
			RemotePlayerManager.Instance.UpdateAllPlayerAllianceType();
		}
        // The callback runs after all state and GUI updates and is then cleared, so it fires at
        // most once per stored action.
        if (addTeam != null)
        {
            addTeam();
            addTeam = null;
        }
	}

    /// <summary>
    /// Looks up the player's base attributes by cid and, when the player is found, chooses the
    /// TeamLeader or TeamMemb prop type index according to isLeader; callers pass isadd true when a
    /// player joins or takes a role and false when leaving it. An unknown cid is ignored.
    /// </summary>
    void _change_flag(uint cid, bool isadd, bool isLeader)
    {
        BaseAttrInfo ply = PlayerManager.Instance.get_ply_base_attr_by_cid(cid);
        if (ply != null)
        {
            int flagIdx = (isLeader) ? (int)PropSystemData.PropTypeE.TeamLeader : (int)PropSystemData.PropTypeE.TeamMemb;
            if (isadd)
            {
            }
        }
    }

    /// <summary>
    /// Holds the last publish result code and the last page of published teams received from the
    /// server.
    /// </summary>
    protected team_published _publishedTeamData = new team_published();
	/// <summary>
	/// 设置入队申请列表
	/// </summary>
	public void set_reqs(List<team_join_reqs> reqs){
		// Replaces the reference; add_req and HasApplyTeam read Count without a null check, so a
		// non-null list is expected.
		this._join_team_reqs = reqs;
	}
	/// <summary>
	/// 获取入队申请列表
	/// </summary>
	public List<team_join_reqs> get_team_join_reqs(){
		return this._join_team_reqs;
	}

	/// <summary>
	/// 处理收到的入队请求
	/// </summary>
	public void add_req(s2c_join_team_req req){
		team_join_reqs data = new team_join_reqs();
		data.cid = req.cid;
		data.carr = req.carr;
		data.vip = req.vip;
		data.sex = req.sex;
		data.level = req.level;
		data.name = req.name;
		data.camp = req.camp;

		// A repeated request from the same cid is not added again, but the leader prompt below
		// still runs for it.
		bool alreadyHas = false;
		for(int i = 0; i < this._join_team_reqs.Count; i++){
			if(this._join_team_reqs[i].cid == data.cid){
				alreadyHas = true;
				break;
			}
		}

		if(!alreadyHas){
			this._join_team_reqs.Add(data);
		}

        // The prompt appears only when auto-accept is off and the local player is leader; the
        // leader is read through GameDataManager.teamData rather than this.
        if (!_checkBoxInvStatus && PlayerManager.characterInfo.cid == GameDataManager.teamData._team_leader)
        {
            GUIManager.MainGUIPanel.ShowBottomTip((int)MainGuiTipIndex.Apply, true);
            GUIManager.Teampanel.setApplyRed(true);
            UIToolTipManager.Instance.ToolApplyPanelTip.SetApplyData();
        }
	}

    public void Add_join_req()
    {
        // A leader with fewer than 5 members gets tip type 1 together with the request list;
        // everyone else, including a leader of a full 5-member team, gets tip type 1 without it.
        if (GameDataManager.teamData.isLeader && GameDataManager.teamData.teamdata.Count < 5)
        {
            UIToolTipManager.Instance.ShowMainGuiTeamTip(1, this._join_team_reqs);
            return; 
        }
        UIToolTipManager.Instance.ShowMainGuiTeamTip(1);
    }
    /// <summary>
    /// 是否申请了组队 true 是 false 没有
    /// </summary>
    /// <returns></returns>
    public bool HasApplyTeam()
    {
        // True while at least one join request is pending.
        if (_join_team_reqs.Count > 0)
        {
            return true;
        }
        else
            return false;
    }

	/// <summary>
	/// 删除申请列表中的某条申请
	/// </summary>
	public void remove_req(uint cid){

		// Removes only the first entry with this cid, then refreshes the apply panel and calls
		// Add_join_req so the tip reflects what is left.
		if(this._join_team_reqs != null){
			for(int i = 0; i < this._join_team_reqs.Count; i++){
				team_join_reqs data = this._join_team_reqs[i];
				if(data.cid == cid){
					this._join_team_reqs.RemoveAt(i);
					break;
				}
			}
		}
        UIToolTipManager.Instance.ToolApplyPanelTip.SetApplyData();
        
        Add_join_req();
    }
    
    /// <summary>
    /// 处理新成员加入
    /// </summary>
    public void add_teammate(s2c_player_join_team data){
        // A join notice is ignored while no member list exists locally.
        if (this._teammate == null)
        {
            return;
        }

        team_teammate tm = new team_teammate();
		tm.cid = data.cid;
		tm.carr = data.carr;
		tm.vip = data.vip;
		tm.sex = data.sex;
		tm.camp = data.camp;
		tm.online = true;
		tm.level = data.level;
		tm.combat = data.combpt;
		tm.name = data.name;
		this._teammate.Add(tm);
		// A newly joined player becomes leader only if their cid already matches the stored
		// leader.
		bool isleader = (data.cid == this._team_leader);

		_change_flag(data.cid,true,(bool)isleader);

		GUIManager.Teampanel.add_teammate(tm);

        GUIManager.MainGUIPanel.set_Team_reqs(this._teammate);
		GUIManager.TeamConfirm.Set_Team_Confirm(this._teammate);
        GUIManager.MainGUIPanel.OnClickTeamBtnWithoutLUA();

		if(RemotePlayerManager.Instance != null){
			RemotePlayerManager.Instance.UpdateAllPlayerAllianceType();
		}
        GUIManager.MainGUIPanel.ChanegeAutoffSpriteWhenTidChanege(this.team_id != 0);

	   // Drops the new member's pending request, which also refreshes the apply tip.
	   remove_req(data.cid);
    }

	/// <summary>
	/// 队伍成员全部数据接收处理
	/// </summary>
	public void set_teammates(List<team_teammate> plys){
		// Adopts the server's list by reference and sets member or leader flags for everyone
		// except the local player. If the local player is missing, an entry built from
		// characterInfo is appended, _flag is cleared and associated levels are requested.
		RoleInfo ply = PlayerManager.characterInfo;
		this._teammate = plys;

		bool hasSelf = false;

		// Null entries are skipped, and the local player's own entry gets no flag update in this
		// loop.
		foreach(team_teammate data in this._teammate){
			if(data != null && data.cid == ply.cid){
				hasSelf = true;
			}else if(data != null){
				bool isleader = (data.cid == this._team_leader);
				_change_flag(data.cid,true,isleader);
			}
		}
		// Runs when the server list lacks the local player, as after a join request; the appended
		// entry keeps the receiver's own data in the shared list.
		if(!hasSelf){
			if(this._flag)
			    this._flag = false;

			team_teammate tm = new team_teammate();
			tm.cid = ply.cid;
			tm.carr = (uint)ply.carr;
			tm.vip = ply.vip;
			tm.sex = ply.sex;
			tm.level = ply.level;
			tm.name = ply.name;
            tm.eqp = ply.eqp;
			tm.camp = ply.camp;
			this._teammate.Add(tm);
			bool isleader = (ply.cid == this._team_leader);
			_change_flag(ply.cid,true,isleader);
			GameDataManager.levelData.get_associate_lvls(2,false);
		}

		// GUI refreshes run after the list is complete, so panels see the local player's entry.
		GUIManager.Teampanel.set_teammates(this._teammate);
        GUIManager.Teampanel.SetIsAddTeam(true);
		GUIManager.Teampanel.setTitleMsg();

        GUIManager.MainGUIPanel.set_Team_reqs(this._teammate);
		GUIManager.TeamConfirm.Set_Team_Confirm(this._teammate);
        GUIManager.MainGUIPanel.OnClickTeamBtnWithoutLUA();
        if (RemotePlayerManager.Instance != null)
        {
			RemotePlayerManager.Instance.UpdateAllPlayerAllianceType();
		}
	}
    public void SetTeamTeamData()
    {
        GUIManager.Teampanel.SetTeamTeamData();
    }
	/// <summary>
	/// 队伍成员离开
	/// </summary>
	public void remove_teammate(s2c_leave_team data){
		uint cid = data.cid;
        if (this._teammate == null)
        {
            return;
        }
		for(int i = 0; i < this._teammate.Count; i++){
			team_teammate tm = this._teammate[i];

			// The local player's own departure; data.kick chooses between the kicked and the left
			// message.
			if(tm.cid == cid && cid == PlayerManager.characterInfo.cid){
                if(data.kick)
                {
				UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("gamedata","teamdata1") ,PopTipMsgType.SYSMSG_TYPE_MIDMSG);
                }
                else
                {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("gamedata", "teamdata2"), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
                }

				GameDataManager.levelData.on_ply_teamid_chang();
				GUIManager.Teampanel.changeAllTeamMate();

				// Flags are cleared for every remaining member before the list is emptied, while
				// their cids are still readable.
				foreach(team_teammate ttm in this._teammate){
					if(ttm != null){
						bool isleader = (ttm.cid == this._team_leader);
						_change_flag(ttm.cid,false,isleader);
					}
				}

				// Clear keeps the list non-null, so selfHasTeam becomes false while the
				// null-guarded handlers still run.
				this._teammate.Clear();
				this.team_id = 0;
				// Written to the field, not the property, so no flag swap or dir_join message is
				// triggered by the reset.
				this._team_leader = 0;
				this._dir_join = false;
				this._memb_inv = false;
				break;
			}else if(tm.cid == cid){
				bool isleader = (tm.cid == this._team_leader);
				_change_flag(cid,false,isleader);
                if (data.kick)
                {
                    UIToolTipManager.Instance.ShowPopTipMessage(DebugTrace.Printf(SystemManager.database.GetLanguagePark("gamedata", "teamdata3"), tm.name), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
                }
                else
                {
                    UIToolTipManager.Instance.ShowPopTipMessage(DebugTrace.Printf(SystemManager.database.GetLanguagePark("gamedata", "teamdata4"), tm.name), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
                }
				// Removing and then breaking at once avoids skipping the next element after the
				// shift.
				this._teammate.RemoveAt(i);
				break;
			}
		}

		GUIManager.Teampanel.remove_teammate(cid);

        GUIManager.MainGUIPanel.set_Team_reqs(this._teammate);
		GUIManager.TeamConfirm.Set_Team_Confirm(this._teammate);

        GUIManager.MainGUIPanel.OnClickTeamBtnWithoutLUA();
		if(RemotePlayerManager.Instance != null){
			RemotePlayerManager.Instance.UpdateAllPlayerAllianceType();
		}

        GUIManager.MainGUIPanel.ChanegeAutoffSpriteWhenTidChanege(this.team_id != 0);

        // Only when the local player left: the main panel switches out of team mode and
        // QuXiaoGenSui is called.
        if(cid == PlayerManager.characterInfo.cid)
        {
            GUIManager.MainGUIPanel.JoinTeam(false);
			GUIManager.MainGUIPanel.QuXiaoGenSui();
        }
	}
    /// <summary>
    /// 刷新组队玩家数据
    /// </summary>
    public void refresh_teammate_RemotePlayerData(s2c_member_att_change data)
    {
        // Passes attribute changes straight to the main panel; the member list is not touched.
        GUIManager.MainGUIPanel.refresh_teamRemotePlayerData(data);
    }
    /// <summary>
    /// 更新队伍成员数据(在线状态等)
    /// </summary>
    public void modify_teammate_data(uint cid,bool useOnline, bool online){
		if(this._teammate == null){
			return;
		}

		bool isSuccess = false;
		for(int i = 0; i < this._teammate.Count; i++){
			team_teammate tm = this._teammate[i];
			if(tm.cid == cid){
				if(useOnline) {
					tm.online = online;
					isSuccess = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// 检查参数cid是否为自己的队友
	/// </summary>
	public bool IsTeamate(uint cid){
		// Returns false for a null list and skips null entries, so it can be called before any
		// team exists.
		if(this._teammate == null){
			return false;
		}

		foreach(team_teammate data in this._teammate){
			if(data != null){
				if(data.cid == cid){
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// Calls refreshTeamInfo once if the cid belongs to a member; otherwise does nothing.
    /// </summary>
    public void TeamPlyLeave(uint cid)
    {
        if (this._teammate == null)
        {
            return;
        }

        foreach (team_teammate data in this._teammate)
        {
            if (data != null)
            {
                if (data.cid == cid)
                {
                    refreshTeamInfo();
                    break;
                }
            }
        }
    }

    public void refreshTeamInfo()
    {
    }

    /// <summary>
    /// 邀请加入队伍
    /// </summary>
    public void inviteJoinTeam(uint cid){
		// Sends nothing when the local player has no team or the cid is already a member; no name
		// is passed, so no pop tip is shown.
		if(this.selfHasTeam){
			if(this.isSelfTeamMate(cid)){
				return;
			}
			invite_join_team(cid);
        }
	}

	/// <summary>
	/// 发送发布队伍后server返回的错误码
	/// </summary>
	public void publish_team_res(s2c_publish_team_res data){
		// Stores only the result code; the GUI is not notified here.
		this._publishedTeamData.res = data.res;
	}
	/// <summary>
	/// 发布队伍列表获取回应
	/// </summary>
	public void pulished_team_res(s2c_get_pubed_team_res data){
		// Copies the page bounds, ltpid and team info, then hands the raw message to both team
		// panels.
		this._publishedTeamData.total_cnt = data.total_cnt;
		this._publishedTeamData.idx_begin = data.idx_begin;
        this._publishedTeamData.ltpid = data.ltpid;
		this._publishedTeamData.teaminfo = data.teaminfo;
		GUIManager.Teampanel.get_publish_team(data);
		UIToolTipManager.Instance.ToolTeamPanelTip.get_publish_team(data);
	}

    /// <summary>
    /// Ignores the click while already in a team; otherwise requests to join the given team with
    /// ltpid 0, cost 0 and diff 1.
    /// </summary>
    public void onChatJoinTeam(int teamid)
    {
        string color = string.Empty ;
        if (this.team_id > 0) {
			return;
		}
		
		RoleInfo ply = PlayerManager.characterInfo;
		join_team_req((uint)teamid, 0, 0, 1);
    }

    /// <summary>
    /// 点击聊天内容中的组队信息登记入队
    /// </summary>
    public void JoinTeam(Cross.Variant data)
    {
        string color = string.Empty;
        // Already in a team: shows a message and sends nothing.
        if (this.team_id > 0)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("gamedata", "teamdata5"), PopTipMsgType.SYSMSG_TYPE_FUNBAR3);
            return;
        }

        RoleInfo ply = PlayerManager.characterInfo;
        // A payload marked offline stops here; a payload without an "online" key is treated as
        // online.
        if (data.ContainsKey("online") && !data["online"]._bool)
        {
            return;
        }

        RemotePlayerEnter player = RemotePlayerManager.Instance.get_player_by_cid(data["cid"]._uint);

        // A known player with a non-zero team id gets a join request; a known player with no team
        // gets nothing.
        if (player != null)
        {
            if (player.teamid != 0)
            {
                _flag = true;
                this.join_team_req(player.teamid, 0, 0, 1);
            }
        }
        else
        {
            // An unknown player is queried instead, and this call sends no join request.
            RemotePlayerManager.Instance.query_ply_info(data["cid"]._uint, -1);
        }

    }
    /// <summary>
    /// 受到邀请加入队伍
    /// </summary>
    public void OnInviteAddTeam(s2c_invite_join_team data)
    {
        // Without auto-accept, the invite is kept in tmpInvite and a bottom tip is shown; with
        // auto-accept, acceptance is sent at once.
        if (!_checkBoxApplyStatus)
        {
            GUIManager.MainGUIPanel.ShowBottomTip((int)MainGuiTipIndex.Team, true);
            tmpInvite = data;
        }
        else
            cofirm_invite_join_team(data.cid, true);
    }

    /// <summary>
    /// The most recent pending invitation; a newer one replaces it, and ShowInviteTip passes it on,
    /// possibly null.
    /// </summary>
    s2c_invite_join_team tmpInvite = null;
    public void ShowInviteTip()
    {
        UIToolTipManager.Instance.ShowMainGuiTeamTip(2, null, tmpInvite);
    }

	/// <summary>
	/// 组队状态改变
	/// </summary>
	public void OnTeamChange(s2c_team_change data)
    {
        // Updates the cached team id of the player with that cid and refreshes Teampanel; an
        // unknown cid is ignored.
        BaseAttrInfo ply = PlayerManager.Instance.get_ply_base_attr_by_cid(data.cid);
        if (ply != null)
        {
            ply.teamid = data.teamid;

            GUIManager.Teampanel.OnTeamChange();
        }
    }
    /// <summary>
    /// 修改名字时
    /// </summary>
    /// <param name="cid"></param>
    /// <param name="name"></param>
    public void Refresh_teammate_data(uint cid, string name)
    {
        // Renames the first member with this cid; a null list or a non-member cid is ignored.
        if (this._teammate == null)
        {
            return;
        }

        for (int i = 0; i < this._teammate.Count; i++)
        {
            team_teammate tm = this._teammate[i];
            if (tm.cid == cid)
            {
                tm.name = name;
                break;
            }
        }
    }

    /// <summary>
    /// _selfRoom is the room the local player is in, or null; _roomData maps a room value to the
    /// rooms listed under it, keyed by rid.
    /// </summary>
    s2c_room_operate_res _selfRoom = null;
    Dictionary<uint, System.Collections.Generic.Dictionary<uint, team_rooms>> _roomData = new Dictionary<uint, System.Collections.Generic.Dictionary<uint, team_rooms>>();//一个房间列表里面由许多的房间对象保存起来
    /// <summary>
    /// Dispatches room replies by tp: 1 room list, 2 one room's info, 3 own creation result, 4
    /// limit change, 5 join, 6 leave, 7 ready, 8 owner change. Branches 4, 7 and 8 and the
    /// other-player case of 5 use _selfRoom without a null check, so they expect the local player
    /// to be in a room.
    /// </summary>
    public void OnRoomOperateRes(s2c_room_operate_res msgData)
    {
        RoleInfo ply = PlayerManager.characterInfo;
        Dictionary<uint, team_rooms> ld;
        team_rooms room;
        if (msgData.tp == 1)
        {
            // Rooms are indexed by rid first, so duplicate rids in one message keep the last one.
            var rooms = new Dictionary<uint, team_rooms>();
            foreach (team_rooms troom in msgData.rooms)
            {
                if (troom != null)
                {
                    rooms[troom.rid] = troom;
                }
            }

            // A non-zero room refreshes only its own bucket, while room 0 discards every cached
            // bucket before the new rooms are stored.
            if (msgData.room != 0)
            {
                _roomData[msgData.room] = null;
            }
            else
            {
                _roomData = new Dictionary<uint, Dictionary<uint, team_rooms>>();
            }
            foreach (var kvp in rooms)
            {
                room = kvp.Value;
                if (!_roomData.ContainsKey(room.room) || _roomData[room.room] == null)
                {
                    _roomData[room.room] = new Dictionary<uint, team_rooms>();
                }
                ld = _roomData[room.room];
                ld[room.rid] = room;
            }

            // Builds the bucket for the requested room as a list sorted by ascending rid.
            Dictionary<uint, team_rooms> nd;
            _roomData.TryGetValue(msgData.room, out nd);
            var rds = new List<team_rooms>();
            if (nd != null)
            {
                foreach (var item in nd)
                {
                    team_rooms teamR = item.Value;
                    rds.Add(teamR);
                }
            }
            if (rds.Count > 0)
            {
                rds.Sort(sortArrayByRid);
            }
        }
        else if (msgData.tp == 2)
        {
            // Upserts one room into its bucket, creating the bucket when it is missing or null.
            if (!_roomData.ContainsKey(msgData.room) || _roomData[msgData.room] == null)
            {
                _roomData[msgData.room] = new Dictionary<uint, team_rooms>();
            }
            ld = _roomData[msgData.room];
            room = new team_rooms();
            room.owner = msgData.owner;
            room.rid = msgData.rid;
            room.cnt = msgData.cnt;
            room.ready = msgData.ready;
            room.passwd = msgData.passwd;
            room.bpt = msgData.bpt;
            room.room = msgData.room;
            ld[msgData.rid] = room;

            if (msgData.owner == ply.cid)
            {
                _selfRoom = msgData;
            }
            // The first room info after the local player's join (tp 5) becomes _selfRoom; if that
            // room is already ready, the player leaves at once.
            if (_joinRoom)
            {
                _joinRoom = false;
                _selfRoom = msgData;//别的玩家的房间数据信息  这样判断是房间是否允许加入
                if (msgData.ready)
                {
                    LeaveRoom();
                }
            }
        }
        else if (msgData.tp == 3)
        {//自己的创建房间的操作接受结果
            // The local player owns the new room and is its only listed player.
            _selfRoom = msgData;
            _selfRoom.owner = ply.cid;
            _selfRoom.plys = new List<uint>();
            _selfRoom.plys.Add(ply.cid);
            // Applies parameters stored by SetCreateParam once: bpt counts only when above 1, and
            // SetRoomLimit is sent only when bpt or the password is set. Example: bpt 1 with no
            // password sends nothing.
            if (_param != null)
            {//这里是设置房间的参数
                int bpt = 0;
                string pass = string.Empty;
                if ((int)_param["bpt"] > 1)
                {
                    bpt = (int)_param["bpt"];
                }
                if ((bool)_param["pass"])
                {
                    pass = (string)_param["pass"];
                }
                if (bpt != 0 || pass != string.Empty)
                {
                    SetRoomLimit(bpt, pass);
                }
                _param = null;
            }
        }
        else if (msgData.tp == 4)
        {//设置房间按人数数量控制
            // Stores the new player limit and password on the own room; a bpt of 0 clears the
            // limit.
            if (msgData.bpt > 0)
            {
                _selfRoom.bpt = msgData.bpt;
            }
            else
            {
                _selfRoom.bpt = 0;
            }
            _selfRoom.passwd = msgData.passwd;
        }
        else if (msgData.tp == 5)
        {//有人加入房间
            // When the local player joined, room info is requested by cid and the tp 2 reply fills
            // _selfRoom; another player joining is appended to the own room's player list.
            if (msgData.cid == ply.cid)
            {
                _joinRoom = true;
                _selfRoom = null;
                GetRoomInof(0, (int)msgData.cid);
            }
            else
            {
                var a = _selfRoom.plys;
                a.Add(msgData.cid);
            }
        }
        else if (msgData.tp == 6)
        {
            // Decrements the own room's listed count and removes the listing when it reaches
            // exactly 0, for example cnt 1 becomes 0; a non-zero owner in the message becomes the
            // new owner.
            ld = null;
            if (_selfRoom != null)
            {
                _roomData.TryGetValue(_selfRoom.room, out ld);
            }
            if (ld != null && ld.Count > 0)
            {
                ld.TryGetValue(_selfRoom.rid, out room);
                if (room != null)
                {
                    if ((room.cnt = (uint)(room.cnt - 1)) <= 0)
                    {
                        ld.Remove(_selfRoom.rid);
                    }
                    if (msgData.owner > 0)
                    {
                        room.owner = msgData.owner;
                    }
                }
            }
            // The local player leaving clears _selfRoom and exits the level if one is running;
            // another player leaving is removed from the list, searching from the end.
            if (msgData.cid == ply.cid)
            {
                _selfRoom = null;
                if (GameDataManager.levelData.in_level)
                {
                    GameDataManager.levelData.leave_lvl();
                }
            }
            else if (_selfRoom != null)
            {
                var a = _selfRoom.plys;
                for (int i = a.Count - 1; i >= 0; i--)
                {
                    if (a[i] == msgData.cid)
                    {
                        a.RemoveAt(i);
                        break;
                    }
                }
                if (msgData.owner > 0)
                {
                    _selfRoom.owner = msgData.owner;
                }
            }
        }
        else if (msgData.tp == 7)
        {
            // Mirrors the ready flag into the own room and its listing; only the owner then enters
            // the level whose multi-level config matches the room.
            _selfRoom.ready = msgData.ready;
            if (_selfRoom.room > 0)
            {
                ld = _roomData[_selfRoom.room];
                if (ld.Count > 0)
                {
                    room = ld[_selfRoom.rid];
                    if (room != null)
                    {
                        room.ready = msgData.ready;
                    }
                }
            }
            if (_selfRoom.owner == ply.cid)
            {
                var sl = LoadConfigManager.svrLevelConfig.GetMultiLevel();
								foreach (Cross.Variant sd in sl)
                {
                    if ((uint)sd["room"] == _selfRoom.room)
                    {
                        GameDataManager.levelData.enter_scritp((uint)sd["tpid"]);
                        break;
                    }
                }
            }
        }
        else if (msgData.tp == 8)
        {
            // Moves ownership to msgData.cid on the own room and on its listing.
            _selfRoom.owner = msgData.cid;
            ld = _roomData[_selfRoom.room];
            if (ld.Count > 0)
            {
                room = ld[_selfRoom.rid];
                if (room != null)
                {
                    room.owner = msgData.cid;
                }
            }
        }
    }
    /// <summary>
    /// 获取存储自己房间信息因为buyer服什么数据都没有存储
    /// </summary>
    /// <returns></returns>
    public s2c_room_operate_res GetSelfRoom()
    {
        // Returns the locally kept copy of the own room, or null when not in a room.
        return _selfRoom;
    }
    /// <summary>
    /// 判断自己是否创建房间
    /// </summary>
    /// <returns></returns>
    public bool IsInRoom()
    {
        return _selfRoom != null;
    }
    /// <summary>
    /// Next allowed refresh time for the room list; each refresh adds FLUSHTIME to the current
    /// server time.
    /// </summary>
    Cross.Variant _flushTm = new Cross.Variant();
    int FLUSHTIME = 1000;
    /// <summary>
    /// 获得所有房间列表
    /// </summary>
    /// <param name="room"></param>
    /// <param name="par"></param>
    public void GetRoomData(int room = 0, int par = 0)
    {
        // Once the stored time has passed, records the next allowed time and asks the server;
        // before that, the cached bucket for the room is sorted by rid instead, and that bucket
        // must already exist in _roomData.
        long nowTm = NetSocket.Connection.cur_server_tm;
        int oldTm = 0;
        if (_flushTm.ContainsKey("room"))
        {
            oldTm = (int)_flushTm["room"];
        }
        if (nowTm >= oldTm)
        {
            _flushTm[room] = (float)(nowTm + FLUSHTIME);
            getRoomList(room, par);
        }
        else
        {
            var ld = _roomData[(uint)room];
            var rds = new List<team_rooms>();
            foreach (var item in ld)
            {
                rds.Add(item.Value);
            }
            if (rds.Count > 0)
            {
                rds.Sort(sortArrayByRid);
            }
        }

    }
    /// <summary>
    /// 1 * 60 * 1000 = 60000 is added to the server time to get a cached entry's expiry.
    /// </summary>
    int playerInfo = 1 * 60 * 1000;
    /// <summary>
    /// 获得玩家信息
    /// </summary>
    /// <param name="cid"></param>
    /// <returns></returns>
    public RoleInfo GetPlayerInfo(int cid)
    {
        // Example: at server time 1000 the first call creates an entry expiring at 61000 and
        // returns null; calls before 61000 return the entry's playerInfo, and later calls reset it
        // and return null again.
        long nowTm = NetSocket.Connection.cur_server_tm;
        if (!_plyInfo.ContainsKey((uint)cid))
        { _plyInfo[(uint)cid] = null; }
        if (_plyInfo[(uint)cid] == null || _plyInfo[(uint)cid].tm < nowTm)
        {//没有获取到或者已经过期了就会的重新获取
            _plyInfo[(uint)cid] = new PlayerInfoC();
            _plyInfo[(uint)cid].tm = nowTm + playerInfo;
            return null;
        }
        else
        {
            return _plyInfo[(uint)cid].playerInfo;
        }
    }

    Dictionary<uint, PlayerInfoC> _plyInfo = new Dictionary<uint, PlayerInfoC>();//获得玩家信息缓存
    /// <summary>
    /// Indexes _plyInfo by uFcid, so an entry must already exist, as GetPlayerInfo creates it.
    /// </summary>
    void onPlayerInfoback(uint uFcid, Cross.Variant objDetailInfo)
    {//获得玩家返回信息的回调
        long tm = _plyInfo[uFcid].tm;
        _plyInfo[uFcid].tm = tm;

        if (_selfRoom != null)
        {
            var a = _selfRoom.plys;
            foreach (uint plyCid in a)
            {
                if (plyCid == uFcid)
                {
                    break;
                }
            }
        }

    }

    /// <summary>
    /// 根据副本的id获得对应副本的数据
    /// </summary>
    /// <returns></returns>
    public int GetCurRoomPar()
    {
        // Returns the tpid of the multi-level config whose room matches the own room, or 0 when
        // not in a room or nothing matches.
        if (_selfRoom != null)
        {
            var sl = LoadConfigManager.svrLevelConfig.GetMultiLevel();
            foreach (Cross.Variant sd in sl)
            {
                if ((uint)sd["room"] == _selfRoom.room)
                {
                    return (int)sd["tpid"];
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// 用协议获得房间信息数据
    /// </summary>
    /// <param name="room"></param>
    /// <param name="par"></param>
    void getRoomList(int room = 0, int par = 0)
    {
        // tp 1 requests a room list; par is left unset unless positive. The reply is handled in
        // the tp 1 branch of OnRoomOperateRes.
        c2s_room_operate msg = new c2s_room_operate();
        msg.tp = 1;
        msg.room = (uint)room;
        if (par > 0)
        {
            msg.par = (uint)par;
        }
        room_operate(msg);
    }
    /// <summary>
    /// 用协议通过副本的id或者要查询的角色id获得所要查的数据
    /// </summary>
    /// <param name="rid"></param>
    /// <param name="cid"></param>
    public void GetRoomInof(int rid = 0, int cid = 0)
    {
        // tp 2 queries by rid or cid; a zero argument leaves that field unset.
        c2s_room_operate msg = new c2s_room_operate();
        msg.tp = 2;
        if (cid > 0)
        {
            msg.cid = (uint)cid;
        }
        if (rid > 0)
        {
            msg.rid = (uint)rid;
        }
        room_operate(msg);
    }
    /// <summary>
    /// 发送创建房间的协议
    /// </summary>
    /// <param name="room"></param>
    /// <param name="par"></param>
    public void CreateRoom(int room, int par = 0)
    {
        // Creation is refused while in a level; the reply arrives as tp 3.
        if (GameDataManager.levelData.in_level)
        {
            return;
        }
        c2s_room_operate msg = new c2s_room_operate();
        msg.tp = 3;
        msg.room = (uint)room;
        if (par > 0)
        {
            msg.par = (uint)par;
        }
        room_operate(msg);
    }
    /// <summary>
    /// 设置加入房间的人数限制
    /// </summary>
    /// <param name="bpt"></param>
    /// <param name="passwdkey"></param>
    public void SetRoomLimit(int bpt = 0, string passwdkey = "")
    {
        // tp 4 sets limits; a zero bpt or an empty password is omitted from the message.
        c2s_room_operate msg = new c2s_room_operate();
        msg.tp = 4;
        if (bpt > 0)
        {
            msg.bpt = (uint)bpt;
        }
        if (passwdkey != string.Empty)
        {
            msg.passwdkey = passwdkey;
        }
        room_operate(msg);
    }
    /// <summary>
    /// 设置加入房间的id
    /// </summary>
    /// <param name="rid"></param>
    /// <param name="passwd"></param>
    public void JoinRoom(int rid, string passwd = "")
    {
        // Refused while in a level; the password is always sent, empty by default, and the reply
        // arrives as tp 5.
        if (GameDataManager.levelData.in_level)
        {
            return;
        }
        c2s_room_operate msg = new c2s_room_operate();
        msg.tp = 5;
        msg.rid = (uint)rid;
        msg.passwdkey = passwd;
        room_operate(msg);
    }
    /// <summary>
    /// 离开房间
    /// </summary>
    public void LeaveRoom()
    {
        c2s_room_operate msg = new c2s_room_operate();
        msg.tp = 6;
        room_operate(msg);
    }
    /// <summary>
    /// 设置房间加入的状态
    /// </summary>
    /// <param name="ready"></param>
    public void ReadyRoom(bool ready)
    {
        c2s_room_operate msg = new c2s_room_operate();
        msg.tp = 7;
        msg.ready = ready;
        room_operate(msg);
    }
    /// <summary>
    /// 设置创建房间的参数给服务器
    /// </summary>
    /// <param name="param"></param>
    public void SetCreateParam(Cross.Variant param)
    {
        // Consumed once by the next tp 3 reply, which then clears it.
        _param = param;
    }

    Cross.Variant _param = null;
    /// <summary>
    /// Set by a tp 5 reply for the local player and cleared by the next tp 2 reply.
    /// </summary>
    bool _joinRoom = false;

    public void room_operate(c2s_room_operate data)
    {
        // The single send point for every room operation.
        NetworkManager.ClientHandle.Send(data);
    }
    /// <summary>
    /// 设置允许队员设置组队邀请
    /// 只有队长自己才可以设置
    /// </summary>
    public void msg_set_dir_join(bool b)
    {
        // Sends only dir_join; the local _dir_join field is not updated here.
        c2s_team_setting request = new c2s_team_setting();
        request.dir_join = b;
        NetworkManager.ClientHandle.Send(request);
    }

    public void msg_set_memb_inv(bool b)
    {
        c2s_team_setting request = new c2s_team_setting();
        request.memb_inv = b;
        NetworkManager.ClientHandle.Send(request);
    }
    /// <summary>
    /// 创建队伍的时候选择传送
    /// </summary>
    /// <param name="cid"></param>
    public void msg_set_chuansong(uint cid)
    {
        // tp 10 on the create-team message carries the chosen cid.
        c2s_create_team request = new c2s_create_team();
        request.tp = 10;
        request.cid = cid;
        NetworkManager.ClientHandle.Send(request);
    }
    /// <summary>
    /// 刷新左下角的传送取消按钮
    /// </summary>
    /// <param name="data"></param>
    public void refreshChuansong(s2c_create_team_res data)
    {
        GUIManager.MainGUIPanel.SetChuanAndGen(data);
    }
    /// <summary>
    /// 选择主城
    /// </summary>
    /// <param name="sid"></param>
    public void msg_set_chuansongSid(uint sid)
    {
        // tp 11 carries a city sid; refreshChuansongSid echoes the sid from the server reply back
        // through this.
        c2s_create_team request = new c2s_create_team();
        request.tp = 11;
        request.sid = sid;
        NetworkManager.ClientHandle.Send(request);
    }
    public void refreshChuansongSid(s2c_create_team_res data)
    {
        msg_set_chuansongSid(data.sid);
    }
	/// <summary>
	/// 创建队伍
	/// </summary>
	public void create_teamToLtpid(uint ltpid,uint cost,uint diff,bool buy){
		// tp 1 creates a team; cost_tp is sent only when non-zero, unlike change_teamType, which
		// always sends it.
		c2s_create_team request = new c2s_create_team();
		request.tp = 1;
		if (cost != 0)
			request.cost_tp = cost;
		request.ldiff = diff;
		request.buy_enter_lvl = buy;
		request.ltpid = ltpid;

		NetworkManager.ClientHandle.Send(request);
	}
    
	/// <summary>
	/// 改变队伍类型
	/// </summary>
	public void change_teamType(uint ltpid,uint cost,uint diff,bool buy = false){
		c2s_create_team request = new c2s_create_team();
		// tp 2 changes the team's level type, difficulty and cost.
		request.tp = 2;
		request.ltpid = ltpid;
		request.ldiff = diff;

		request.cost_tp = cost;
		request.buy_enter_lvl = buy;
		NetworkManager.ClientHandle.Send(request);
	}

	/// <summary>
	/// 询问
	/// </summary>
	public void AskTeamCondition(uint ltpid,uint cost,uint diff,bool buy = false){
		c2s_create_team request = new c2s_create_team();
		// tp 3 asks members about a level condition; the answer goes back through AskTeamBack as
		// tp 4.
		request.tp = 3;
		request.ltpid = ltpid;
		request.ldiff = diff;

		request.cost_tp = cost;
		request.buy_enter_lvl = buy;
		NetworkManager.ClientHandle.Send(request);
	}
    /// <summary>
    /// 刷新队长询问给他
    /// </summary>
    /// <param name="data"></param>
    public void refreshAskTeamCondition(s2c_create_team_res data)
    {
        GUIManager.Teampanel.SetAskTeamCondition();
    }

	/// <summary>
	/// 回应询问
	/// </summary>
	public void AskTeamBack(bool cent,uint cid = 0){
		c2s_create_team request = new c2s_create_team();
		request.tp = 4;
		request.back = cent;
		request.cid = cid;
		NetworkManager.ClientHandle.Send(request);
	}
    public void refreshAskTeamBack(s2c_create_team_res data)
    {
        GUIManager.Teampanel.AskTeamBack(data);
    }
    /// <summary>
    /// 刷新发消息给队员
    /// </summary>
    /// <param name="data"></param>
    public void SetSvreCentPly(s2c_create_team_res data)
    {
        GUIManager.TeamConfirm.SendSvreCentPly(data);
    }
    /// <summary>
    /// 刷新队长消息信息
    /// </summary>
    /// <param name="data"></param>
    public void SetShowCentPly(s2c_create_team_res data)
    {
        GUIManager.Teampanel.SetShowCentPly(data);
    }
    /// <summary>
    /// 发送
    /// </summary>
    public void SetSendTp7(s2c_create_team_res data)
    {
        // Only the leader relays tp 7 for the cid in the reply; other players send nothing.
        if (team_leader == PlayerManager.characterInfo.cid)
        {
            c2s_create_team request = new c2s_create_team();
            request.tp = 7;
            request.cid = data.cid;
            
            NetworkManager.ClientHandle.Send(request);
        }
    }
    /// <summary>
    /// 发送
    /// </summary>
    public void SetSendTp8(s2c_create_team_res data)
    {
        // Same leader-only relay as tp 7, using tp 8.
        if (team_leader == PlayerManager.characterInfo.cid)
        {
            c2s_create_team request = new c2s_create_team();
            request.tp = 8;
            request.cid = data.cid;
            NetworkManager.ClientHandle.Send(request);
        }
    }
	public void AskEnterCondition(uint ltpid,uint cost,uint diff,bool buy = false){
		c2s_create_team request = new c2s_create_team();
		// tp 5 asks about the entry condition with the same level fields as tp 3.
		request.tp = 5;
		request.ltpid = ltpid;
		request.ldiff = diff;

		request.cost_tp = cost;
		request.buy_enter_lvl = buy;
		NetworkManager.ClientHandle.Send(request);
	}
	/// <summary>
	/// team_id selects the team to join; diff is passed as ldiff.
	/// </summary>
	public void join_team_req(uint team_id,uint ltpid,uint cost,uint diff,bool buy = false){
		c2s_join_team_req request = new c2s_join_team_req();
		request.team_id = team_id;
		request.ltpid = ltpid;
		request.ldiff = diff;
		request.cost_tp = cost;
		request.buy_enter_lvl = buy;
		NetworkManager.ClientHandle.Send(request);
	}

	public void cancel_join_team_req(uint team_id){
		c2s_cancel_join_team_req request = new c2s_cancel_join_team_req();
		request.team_id = team_id;
		NetworkManager.ClientHandle.Send(request);
	}

	public void cofirm_join_team_req(uint cid,bool approved){
		c2s_cofirm_join_team_req request = new c2s_cofirm_join_team_req();
		request.cid = cid;
		request.approved = approved;
		NetworkManager.ClientHandle.Send(request);
	}

	public void leave_team(){
		c2s_leave_team request = new c2s_leave_team();
		NetworkManager.ClientHandle.Send(request);
	}

	public void invite_join_team(uint cid,string name=""){
		c2s_invite_join_team request = new c2s_invite_join_team();
		request.cid = cid;
		NetworkManager.ClientHandle.Send(request);
		// A pop tip naming the invitee is shown only when a name is passed.
		if(name != string.Empty){
            UIToolTipManager.Instance.ShowPopTipMessage(DebugTrace.Printf(SystemManager.database.GetLanguagePark("gamedata", "teamdata6"), name), PopTipMsgType.SYSMSG_TYPE_FUNBAR3);
		}
	}

	public void cancel_invite_join_team(uint cid){
		c2s_cancel_invite_join_team request = new c2s_cancel_invite_join_team();
		request.cid = cid;
		NetworkManager.ClientHandle.Send(request);
	}

	public void cofirm_invite_join_team(uint cid,bool cofirmed){
		c2s_cofirm_invite_join_team request = new c2s_cofirm_invite_join_team();
		request.cid = cid;
		request.cofirmed = cofirmed;
		NetworkManager.ClientHandle.Send(request);
	}
	
	public void publish_team(uint pub,uint tpid,uint diff,string teaminfo = ""){
		c2s_publish_team request = new c2s_publish_team();
		request.pub = pub;
		request.ltpid = tpid;
		request.ldiff = diff;
		request.teaminfo = teaminfo;

		NetworkManager.ClientHandle.Send(request);
	}
	public void kick_team_member(uint cid){
		c2s_kick_team_member request = new c2s_kick_team_member();
		request.cid = cid;
		NetworkManager.ClientHandle.Send(request);
	}
	public void change_team_leader(uint cid){
		c2s_change_team_leader request = new c2s_change_team_leader();
		request.cid = cid;
		NetworkManager.ClientHandle.Send(request);
	}
	public void get_pubed_team(uint sidx,uint eidx,uint nearteam){
		// nearteam is set on the request only when it equals 1; other values leave the field
		// unset.
		if(nearteam == 1){
			c2s_get_pubed_team request = new c2s_get_pubed_team();
			request.idx_begim = sidx;
			request.idx_end = eidx;
			request.nearteam = nearteam;
			NetworkManager.ClientHandle.Send(request);
		}else{
			c2s_get_pubed_team request = new c2s_get_pubed_team();
			request.idx_begim = sidx;
			request.idx_end = eidx;
			NetworkManager.ClientHandle.Send(request);

		}
	}
	#region 
	/// <summary>
	/// 解散队伍
	/// </summary>
	public void dismiss_team(){
		c2s_dismiss_team request = new c2s_dismiss_team();
		NetworkManager.ClientHandle.Send(request);
	}
	#endregion
	#region

    /// <summary>
    /// 进行排序
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public int  sortArrayByRid(team_rooms a, team_rooms b)
    {
        // Orders by ascending rid with explicit comparisons, since subtracting uint values would
        // wrap; for example rids 3 and 7 give -1.
        uint x = a.rid;
        uint y = b.rid;
        if (x > y)
        {
            return 1;

        }
        else if (x < y)
        {
            return -1;
        }
        else
        {
            return 0;

        }

    }
	/// <summary>
	/// 队伍状态初始化
	/// </summary>
	public void initTeamData(){
		// Resets the id and leader and installs an empty, non-null list, then refreshes the
		// panels; join requests, settings flags and room data are left as they are.
		this._teamid = 0;
		this._team_leader = 0;
		this._teammate = new List<team_teammate>();
		GUIManager.MainGUIPanel.set_Team_reqs(this._teammate);
		GUIManager.TeamConfirm.Set_Team_Confirm(this._teammate);
        GUIManager.MainGUIPanel.JoinTeam(false);
	}
	#endregion

}
