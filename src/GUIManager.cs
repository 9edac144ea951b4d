/*
 * Builds the game's NGUI interface in code and hands out its panels. Each static panel property
 * creates its panel on first use as an inactive child of the GUIManager object and caches it in a
 * static field. _initPanel then adds the child objects that panel expects and wires their buttons,
 * toggles and messages. Awake registers the shared server-message listeners once, makes sure a
 * tooltip layer exists and adds back-key handling. The helpers _node, _objects, _children and
 * _part always make new objects, while _button first looks for an existing direct child by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cross;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 界面管理: 持有UI根节点, 面板在第一次取用时创建并缓存
/// </summary>
public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake and cleared by OnDestroy; UIRoot creates a new GUIManager whenever it is null.
    /// </summary>
    private static GUIManager _instance;

    /// <summary>
    /// Panel caches filled by _getPanel. They are static, so they outlive any single GUIManager
    /// instance.
    /// </summary>
    private static ActivityHallPanel _activityHallPanel;
    private static BagPad _bagPanel;
    private static chattingroomPanel _chattingroomPanel;
    private static ClanPanel _clanPanel;
    private static CloakConvertPanel _cloakConvertPanel;
    private static ComposePanel _composePanel;
    private static CopyEndPanel _copyEndPanel;
    private static CopyGuidePanel _copyGuidePanel;
    private static crossServiceHall _crossServiceHall;
    private static CutscenePad _cutscenePad;
    private static ExperiencePanel _experiencePanel;
    private static Pad_FestivalActive _festivalPanel;
    private static ForgePanel _forgePanel;
    private static FriendPanel _friendPanel;
    private static GetItmSuccess _getItmSuccessPanel;
    private static GetTreasure _getTreasure;
    private static headsDisplay _headsDisplay;
    private static mailPanel _mailPanel;
    private static MainGUIPanel _mainGUIPanel;
    private static MapPanel _mapPanel;
    private static MarryPanel _marryPanel;
    private static NewServerActive _newServerActive;
    private static NpcPanel _npcPanel;
    private static Pad_CopyMap _pad_CopyMap;
    private static Pad_Cloak _padCloak;
    private static Pad_GiftBag _padGiftBad;
    private static PlayCrapsPanel _padPlayCraps;
    private static Pad_SceneName _padSceneName;
    private static Pad_Shop _padShop;
    private static Pad_Vip _padVip;
    private static FirstRecharge _firstRecharge;
    private static PlayerShopPanel _playerShopPanel;
    private static RoleInfoPanel _roleInfoPanel;
    private static GUIScriptEnter _scriptEnter;
    private static SkillPanel _skillPanel;
    private static SystemPanel _systemPanel;
    private static TaskPanel _taskPanel;
    private static TeamConfirm _teamConfirm;
    private static TeamScript _teampanel;
    private static TradPanel _tradPanel;
    private static TutorialPad _tutorialPad;
    private static WuxunPanel _wuxunPanel;
    private static UIEffectManager _effectManager;

    /// <summary>
    /// Atlases keyed by lower-cased name. A null value means a load has started but not finished.
    /// </summary>
    private Dictionary<string, UIAtlas> _preloadedAtlas = new Dictionary<string, UIAtlas>();

    public static GUIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Static guard so the listeners in _addReceivers are added only once, however many GUIManager
    /// objects wake.
    /// </summary>
    private static bool _receiversAdded = false;

    private void Awake()
    {
        // The newest GUIManager to wake becomes the instance.
        _instance = this;
        _addReceivers();
        // An existing tooltip manager is filled in place. Otherwise a new one is built under this
        // object, unless a child manager, even an inactive one, is already present.
        if (UIToolTipManager.Instance != null)
        {
            FillToolTips(UIToolTipManager.Instance);
        }
        else if (GetComponentInChildren<UIToolTipManager>(true) == null)
        {
            CreateToolTips(transform);
        }
        //返回键: 关闭打开着的面板, 没有时询问是否离开游戏
        if (GetComponent<exit_control>() == null)
        {
            // exit_control goes on this GameObject, so its toolbox part is a child of the
            // GUIManager.
            exit_control exit = gameObject.AddComponent<exit_control>();
            exit.toolbox = _part<UIToolBoxTip>(exit.transform, "toolbox");
            // _children names the buttons btnSure0 and btnCancel0. Their handlers are bound by
            // method name, so renaming OnClickSure or OnClickCancel breaks them without a compile
            // error.
            EventDelegate.Add(_children<UIButton>(exit.toolbox.transform, "btnSure", 1)[0].onClick, new EventDelegate(exit.toolbox, "OnClickSure"));
            EventDelegate.Add(_children<UIButton>(exit.toolbox.transform, "btnCancel", 1)[0].onClick, new EventDelegate(exit.toolbox, "OnClickCancel"));
            exit.toolbox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 面板自己接收的服务器消息
    /// </summary>
    private static void _addReceivers()
    {
        if (_receiversAdded)
        {
            return;
        }
        _receiversAdded = true;
        // Each lambda forwards one reply type to a panel handler; nothing here removes these
        // listeners.
        NetSocket.MsgManager.AddListener<s2c_enter_lvl_res>(msg => CopyGuidePanel.OnEnterLevel(msg));
        NetSocket.MsgManager.AddListener<s2c_itm_merge_res>(msg => ComposePanel.OnItmMergeRes(msg));
        NetSocket.MsgManager.AddListener<s2c_get_ply_auc_list_res>(msg => PlayerShopPanel.OnAucList(msg));
        NetSocket.MsgManager.AddListener<s2c_buy_auc_itm_res>(msg => PlayerShopPanel.OnBuyAucItmRes(msg));
    }

    private static T _addTip<T>(T old, Transform parent, string name) where T : Component
    {
        //已有的提示换成带着自己控件的
        if (old != null)
        {
            // The old tooltip is hidden at once because Destroy only takes effect at the end of
            // the frame.
            old.gameObject.SetActive(false);
            Destroy(old.gameObject);
        }
        // The replacement starts inactive, so the new component's Awake waits until the tooltip is
        // first shown.
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// 建立提示层: UIToolTipManager 和它的各个提示
    /// </summary>
    public static UIToolTipManager CreateToolTips(Transform parent)
    {
        // Built inactive and activated only after FillToolTips, so the manager's Awake and
        // OnEnable run with every tooltip field already set.
        GameObject go = new GameObject("UIToolTipManager");
        go.transform.parent = parent;
        go.SetActive(false);
        UIToolTipManager tips = go.AddComponent<UIToolTipManager>();
        FillToolTips(tips);
        go.SetActive(true);
        return tips;
    }

    /// <summary>
    /// 给提示层换上完整的提示(带自己的控件); 已经完整时不动
    /// </summary>
    public static void FillToolTips(UIToolTipManager tips)
    {
        // A ToolPopTip that has a msgLabel counts as complete; a second call on a filled manager
        // changes nothing.
        if (tips.ToolPopTip != null && tips.ToolPopTip.msgLabel != null)
        {
            return;
        }
        Transform root = tips.transform;
        // Each call destroys the old tooltip and stores the new one back in the same field.
        // Tooltips not listed here keep whatever the manager already had.
        tips.useRndItem = _addTip<UIToolUseRndTitem>(tips.useRndItem, root, "useRndItem");
        tips.ToolTipEquip = _addTip<UIToolTipBase>(tips.ToolTipEquip, root, "ToolTipEquip");
        tips.ToolTipSkill = _addTip<UIToolSkilltip>(tips.ToolTipSkill, root, "ToolTipSkill");
        tips.ToolTipItem = _addTip<UIToolTipBase>(tips.ToolTipItem, root, "ToolTipItem");
        tips.ToolPopTip = _addTip<UIToolPopTip>(tips.ToolPopTip, root, "ToolPopTip");
        tips.ToolInfoTip = _addTip<UIToolInfoTip>(tips.ToolInfoTip, root, "ToolInfoTip");
        tips.ToolDialogTip = _addTip<UIToolDialogTip>(tips.ToolDialogTip, root, "ToolDialogTip");
        tips.ToolTipShop = _addTip<UIToolTipShop>(tips.ToolTipShop, root, "ToolTipShop");
        tips.ToolPvpBuyCountTip = _addTip<UIToolPvpBuyCountTip>(tips.ToolPvpBuyCountTip, root, "ToolPvpBuyCountTip");
        tips.ToolTipMarketBuy = _addTip<UIToolMarketBuy>(tips.ToolTipMarketBuy, root, "ToolTipMarketBuy");
        tips.ToolHelpTip = _addTip<UIToolHelpTip>(tips.ToolHelpTip, root, "ToolHelpTip");
        tips.ToolBatchUse = _addTip<UIToolBatchUseTip>(tips.ToolBatchUse, root, "ToolBatchUse");
        tips.ToolWriteTip = _addTip<UIToolWriteTip>(tips.ToolWriteTip, root, "ToolWriteTip");
        tips.ToolCheckInfoTip = _addTip<UIToolCheckInfoTip>(tips.ToolCheckInfoTip, root, "ToolCheckInfoTip");
        tips.ToolChangePk = _addTip<UIToolChangePK>(tips.ToolChangePk, root, "ToolChangePk");
        tips.ToolSystemTip = _addTip<UIToolSystemTip>(tips.ToolSystemTip, root, "ToolSystemTip");
        tips.ToolRightBottonTip = _addTip<UIToolRightBottonTip>(tips.ToolRightBottonTip, root, "ToolRightBottonTip");
        tips.ToolSkillUseTip = _addTip<UISKillUseTipManager>(tips.ToolSkillUseTip, root, "ToolSkillUseTip");
        tips.ToolRollTip = _addTip<UIToolRollTip>(tips.ToolRollTip, root, "ToolRollTip");
        tips.ToolmissonTip = _addTip<UIToolmissonTip>(tips.ToolmissonTip, root, "ToolmissonTip");
        tips.ToolTextTip = _addTip<UIToolTextTip>(tips.ToolTextTip, root, "ToolTextTip");
        tips.ToollinkbagTip = _addTip<UIToolLinkBag>(tips.ToollinkbagTip, root, "ToollinkbagTip");
        tips.ToolReconnect = _addTip<UIToolReconnect>(tips.ToolReconnect, root, "ToolReconnect");
        tips.ToolTeamTip = _addTip<UIToolTeamTip>(tips.ToolTeamTip, root, "ToolTeamTip");
        tips.ToolBuffTip = _addTip<UIToolBuffTip>(tips.ToolBuffTip, root, "ToolBuffTip");
        tips.ToolDeathTip = _addTip<UIToolDeathTip>(tips.ToolDeathTip, root, "ToolDeathTip");
        tips.ToolEquipShow = _addTip<UIToolTipEquipShow>(tips.ToolEquipShow, root, "ToolEquipShow");
        tips.ToolApplyPanelTip = _addTip<UIToolApplyPanel>(tips.ToolApplyPanelTip, root, "ToolApplyPanelTip");
        tips.ToolInvitePanelTip = _addTip<UIToolInvitePanel>(tips.ToolInvitePanelTip, root, "ToolInvitePanelTip");
        tips.ToolTeamPanelTip = _addTip<UIToolTeamPanel>(tips.ToolTeamPanelTip, root, "ToolTeamPanelTip");
        tips.ToolItemOri = _addTip<ItemOrigion>(tips.ToolItemOri, root, "ToolItemOri");
        tips.ToolRichManTip = _addTip<RichManTip>(tips.ToolRichManTip, root, "ToolRichManTip");
        tips.ToolQuickTip = _addTip<ToolQuickTip>(tips.ToolQuickTip, root, "ToolQuickTip");
        //首领说明(跨服大厅), 点它关上
        UIToolTextBossInfo bossInfo = _addTip<UIToolTextBossInfo>(tips.GetComponentInChildren<UIToolTextBossInfo>(true), root, "ToolTextBossInfo");
        // The boss-info lookup passes true, so an inactive existing tip is found and replaced like
        // the others.
        _button(bossInfo.transform, "btn_close", () => crossServiceHall.OnClickBossInfo(false));
        //提示里的物品格子和模型
        tips.ToolTipEquip.uiItem = _part<GuiBagItem>(tips.ToolTipEquip.transform, "uiItem");
        // _part creates a child named exactly after the field and returns its component.
        tips.ToolTipItem.uiItem = _part<GuiBagItem>(tips.ToolTipItem.transform, "uiItem");
        tips.ToolRightBottonTip.GUI_Bagitem = _part<GuiBagItem>(tips.ToolRightBottonTip.transform, "GUI_Bagitem");
        //右下角小助手提示: 按钮(穿上/使用)和关闭
        _button(tips.ToolRightBottonTip.transform, "btn_use", tips.ToolRightBottonTip.OnClickBtn);
        // The right-bottom tip's use and close buttons are found by name among its direct
        // children, or created there.
        _button(tips.ToolRightBottonTip.transform, "btn_close", tips.ToolRightBottonTip.CLoseThis);
        tips.ToolItemOri.ShowItem = _part<GuiBagItem>(tips.ToolItemOri.transform, "ShowItem");
        tips.ToolEquipShow.modelParent = _part<GuiModelBag>(tips.ToolEquipShow.transform, "modelParent");
        //玩家操作菜单: 每个操作一个按钮
        UIToolCheckInfoTip check = tips.ToolCheckInfoTip;
        // One button per TipsEnum value, named by the value's ToString. A child with that name is
        // reused if present, otherwise created. o is a per-iteration copy, so each handler passes
        // its own value.
        foreach (UIToolTipManager.TipsEnum op in System.Enum.GetValues(typeof(UIToolTipManager.TipsEnum)))
        {
            UIToolTipManager.TipsEnum o = op;
            _button(check.transform, o.ToString(), () => check.OnClickBtn(o));
        }
        //组队提示: 入队申请页和邀请页, 同意/拒绝
        UIToolTeamTip teamTip = tips.ToolTeamTip;
        // Both pages start hidden, even though the tip object itself is activated at the end of
        // this block.
        teamTip.JoinPage.SetActive(false);
        teamTip.InvitePage.SetActive(false);
        _button(teamTip.JoinPage.transform, "btn_agree", teamTip.OnClickAgree);
        _button(teamTip.JoinPage.transform, "btn_refuse", teamTip.OnClickRefuse);
        _button(teamTip.InvitePage.transform, "btn_agree", teamTip.OnClickAgree);
        _button(teamTip.InvitePage.transform, "btn_refuse", teamTip.OnClickRefuse);
        teamTip._team_join_reqs.AddComponent<temp_add_join>();
        teamTip._team_join_reqs.AddComponent<UIToggle>();
        teamTip._team_join_reqs.SetActive(false);
        teamTip.gameObject.SetActive(true);
        //多人匹配: 发布的队伍列表, 列表项自己带申请按钮
        UIToolTeamPanel teamPanel = tips.ToolTeamPanelTip;
        // The team list gets a grid; the row object gets its teamItem component and is hidden.
        teamPanel.listPos.gameObject.AddComponent<UIGrid>();
        teamPanel.listItem.AddComponent<teamItem>();
        teamPanel.listItem.SetActive(false);
        _button(teamPanel.transform, "btn_close", teamPanel.OnClickClose);
        //入队申请列表: 同意/拒绝第一个申请
        UIToolApplyPanel applyPanel = tips.ToolApplyPanelTip;
        // Agree and refuse act on the first pending request, and only when HasApplyTeam reports
        // one. The list is read at click time.
        _button(applyPanel.transform, "btn_agree", () => { if (GameDataManager.teamData.HasApplyTeam()) applyPanel.OnClickAgree(GameDataManager.teamData.get_team_join_reqs()[0].cid); });
        _button(applyPanel.transform, "btn_refuse", () => { if (GameDataManager.teamData.HasApplyTeam()) applyPanel.OnClickRefuse(GameDataManager.teamData.get_team_join_reqs()[0].cid); });
        _button(applyPanel.transform, "btn_close", applyPanel.OnClickClose);
        //邀请在线好友: 每个好友一个按钮
        UIToolInvitePanel invitePanel = tips.ToolInvitePanelTip;
        // Five fixed slots, friend0 to friend4. index is copied because i is shared by the loop;
        // without the copy, every handler would see 5.
        for (int i = 0; i < 5; i++)
        {
            int index = i;
            _button(invitePanel.transform, "friend" + i, () => invitePanel.OnClickInvite(index));
        }
        _button(invitePanel.transform, "btn_close", invitePanel.OnClickClose);
        //快捷购买: 减, 加, 购买, 关闭
        _button(tips.ToolTipShop.transform, "btn_sub", tips.ToolTipShop.OnClickSub);
        // Count buttons and buy all act on the shop tip's own state.
        _button(tips.ToolTipShop.transform, "btn_add", tips.ToolTipShop.OnClickAdd);
        _button(tips.ToolTipShop.transform, "btn_buy", tips.ToolTipShop.OnClickBuy);
        _button(tips.ToolTipShop.transform, "btn_close", tips.ToolTipShop.OnClickClose);
        //商会购买: 购买, 关闭
        _button(tips.ToolTipMarketBuy.transform, "btn_buy", tips.ToolTipMarketBuy.OnClickBuy);
        _button(tips.ToolTipMarketBuy.transform, "btn_close", tips.ToolTipMarketBuy.OnClickClose);
        //装备提示: 看装备的模型; 物品提示: 使用一个
        _button(tips.ToolTipEquip.transform, "btnModel", () => tips.ToolEquipShow.ShowModel(tips.ToolTipEquip.curItem.info.tpid));
        // Like the model button above, this handler reads curItem at click time. It uses one of
        // that item's template id, cast to int.
        _button(tips.ToolTipItem.transform, "btnUse", () => GameDataManager.itemData.UseItem((int)tips.ToolTipItem.curItem.info.tpid));
        //系统提示的确定/取消按钮(按钮上是它们的文字)
        tips.ToolSystemTip.SureBtnLab.transform.parent = _button(tips.ToolSystemTip.transform, "btnSure", tips.ToolSystemTip.OnClickSure).transform;
        // _button returns the button object, so each existing label is moved under its button;
        // both labels must already exist on the system tip.
        tips.ToolSystemTip.CanelBtnLab.transform.parent = _button(tips.ToolSystemTip.transform, "btnCancel", tips.ToolSystemTip.OnClickCancel).transform;
        //活动提示图标: 打开活动大厅
        _button(tips.TipSprite.transform.parent, tips.TipSprite.name, tips.OpenActivity);
    }

    private void OnDestroy()
    {
        // Clears only when this is the current instance, so destroying an older GUIManager does
        // not drop a newer one.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// UI根节点, 没有时创建
    /// </summary>
    private static Transform UIRoot
    {
        get
        {
            // The new GameObject is active, so AddComponent runs Awake at once. Listeners and
            // tooltips are therefore set up before the transform is returned.
            if (_instance == null)
            {
                GameObject go = new GameObject("GUIManager");
                _instance = go.AddComponent<GUIManager>();
            }
            return _instance.transform;
        }
    }

    private static T _getPanel<T>(ref T panel) where T : MonoBehaviour
    {
        // Only a missing panel is built. The field is assigned before _initPanel, so a lookup of
        // the same property during initialisation returns this panel instead of building another.
        if (panel == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.parent = UIRoot;
            // Deactivated before AddComponent, so the panel's Awake and OnEnable wait until it is
            // first shown, after _initPanel has added its children.
            go.SetActive(false);
            panel = go.AddComponent<T>();
            _initPanel(panel);
        }
        return panel;
    }

    /// <summary>
    /// 面板里由面板预设带着的子界面
    /// </summary>
    private static void _initPanel(MonoBehaviour panel)
    {
        // Each branch handles one panel type; types without a branch get no children. After the
        // chain, the mail, friend and system panels also get the side tabs, and the system panel
        // gets its account buttons.
        if (panel is MarryPanel)
        {
            MarryPanel marry = (MarryPanel)panel;
            //第2页: 收到的求婚(同意/拒绝)
            AskMarry ask = marry.GetMarryPage.AddComponent<AskMarry>();
            // AskMarry sits on the existing GetMarryPage object; its ring slot and agree/disagree
            // buttons are new children.
            ask.RingItem = _part<GuiBagItem>(ask.transform, "RingItem");
            _button(ask.transform, "btn_agree", ask.OnClickAgree);
            _button(ask.transform, "btn_disagree", ask.OnClickDisagree);
            //第2页: 求婚(好友列表, 戒指列表, 求婚按钮)
            GetMarryPage page = marry._getMarryPage;
            page.friendTemp = _part<temp_friend_info>(page.transform, "friendTemp");
            // Both row templates are hidden right after they are created.
            page.friendTemp.gameObject.SetActive(false);
            page.ringTemp = _part<MarryRingitem>(page.transform, "ringTemp");
            page.ringTemp.Ringitem = _part<GuiBagItem>(page.ringTemp.transform, "Ringitem");
            page.ringTemp.gameObject.SetActive(false);
            _button(page.transform, "btn_propose", page.OnClickPropose);
            //第1页: 配偶, 去求婚, 送花, 记录, 离婚
            Transform info = marry.MarryInfoPage.transform;
            // Opens page 2, the proposal page, of the same panel.
            _button(info, "btn_getmarry", () => marry.ShowPad(true, 2));
            SendFlowers flowers = _part<SendFlowers>(info, "SendFlowers");
            flowers.NeedItem = _part<GuiBagItem>(flowers.transform, "NeedItem");
            // Auto-buy and the count popup report changes through their own onChange lists.
            EventDelegate.Add(flowers.Autobuy.onChange, flowers.OnClickAutobuy);
            EventDelegate.Add(flowers.PopupList.onChange, flowers.PopuplistChange);
            _button(flowers.transform, "btn_add", flowers.OnClickAdd);
            _button(flowers.transform, "btn_minus", flowers.OnClickMinus);
            _button(flowers.transform, "btn_max", flowers.OnClickMax);
            _button(flowers.transform, "btn_send", flowers.OnClickSend);
            _button(flowers.transform, "btn_close", flowers.OnClickClose);
            // The flower page starts hidden and is stored on the panel only after its buttons are
            // wired; the open button is bound after that.
            flowers.gameObject.SetActive(false);
            marry.sendFlowers = flowers;
            _button(info, "btn_flower", marry.OpenFlowers);
            MarryLogPage log = _part<MarryLogPage>(info, "MarryLogPage");
            log.ParentList.gameObject.AddComponent<UIGrid>();
            // The log row template gets two labels and is then hidden.
            _children<UILabel>(log.Temp.transform, "Label", 2);
            log.Temp.SetActive(false);
            _button(log.transform, "btn_close", log.Close);
            log.gameObject.SetActive(false);
            marry.logPage = log;
            _button(info, "btn_log", () => GameDataManager.marryData.GetMarryLog());
            //离婚方式: 协议, 强制, 对方消失
            ToDivorce divorce = _part<ToDivorce>(info, "ToDivorce");
            // The three divorce options share group 302, so only one can be checked; every change
            // calls ToggleValueChange.
            foreach (string way in new string[] { "agreement", "force", "disappear" })
            {
                UIToggle tog = _node(divorce.transform, way).gameObject.AddComponent<UIToggle>();
                tog.group = 302;
                EventDelegate.Add(tog.onChange, divorce.ToggleValueChange);
            }
            _button(divorce.transform, "btn_divorce", divorce.OnClickDivorce);
            divorce.gameObject.SetActive(false);
            marry.toDivorce = divorce;
            // This button only shows the divorce page; nothing here hides it again.
            _button(info, "btn_divorce", () => divorce.gameObject.SetActive(true));
            _button(panel.transform, "btn_close", marry.CloseMarry);
        }
        else if (panel is Pad_GiftBag)
        {
            Pad_GiftBag gift = (Pad_GiftBag)panel;
            //签到一个月, 活跃度, 经验找回6项, 问卷
            gift.GiftChilds = _children<LuaInterface.GiftChildCtr>(panel.transform, "GiftChild", 31);
            // The counts fix the layout: 31 sign-in days, 10 activity entries, 6 recovery rows and
            // 5 questions. The loops below walk these arrays, so changing a count changes how many
            // buttons get wired.
            gift.ActiveChilds = _children<LuaInterface.ActiveChild>(panel.transform, "ActiveChild", 10);
            gift.GetBackChilds = _children<LuaInterface.GetBackChild>(panel.transform, "GetBackChild", 6);
            gift.questionChildren = _children<LuaInterface.QuestionChildCtr>(panel.transform, "QuestionChild", 5);
            //页签5个, 红点6个; 签到宝箱6个(按钮下 背景/天数标签); 活跃度宝箱5个
            gift.Toggles = _objects(panel.transform, "Toggle", 5);
            // 5 tabs and 6 red points, as GameObjects named Toggle0.. and TipsRed0...
            gift.TipsRed = _objects(panel.transform, "TipsRed", 6);
            gift.LoginItems = _children<UIButton>(panel.transform, "LoginItem", 6);
            for (int i = 0; i < gift.LoginItems.Length; i++)
            {
                //宝箱以序号命名, 点击领取累计签到奖励
                GameObject box = gift.LoginItems[i].gameObject;
                // Each box is renamed to its index, 0 to 5, before the handler is attached. box is
                // declared inside the loop, so each handler passes its own object.
                box.name = i.ToString();
                EventDelegate.Add(gift.LoginItems[i].onClick, () => gift.onClkRadioBtn(box));
                // Each box gets a bg0 child holding a day0 label.
                _children<UILabel>(_objects(box.transform, "bg", 1)[0].transform, "day", 1);
            }
            //左侧页签同组, 切换时换页
            gift.QuestionToggle.name = "Q&A";
            // The five left tabs share group 311 so only one stays on; every change calls
            // LeftOptionValueChanged.
            foreach (UIToggle tog in new UIToggle[] { gift.Login, gift.Active, gift.GetBack, gift.ActiveItem, gift.QuestionToggle })
            {
                tog.group = 311;
                EventDelegate.Add(tog.onChange, gift.LeftOptionValueChanged);
            }
            gift.BoxEffect = _objects(panel.transform, "BoxEffect", 6);
            gift.dayCount = _children<UILabel>(panel.transform, "dayCount", 6);
            gift.BingYBtn = _children<UIButton>(panel.transform, "BingYBtn", 5);
            gift.ActiveBoxItem = _children<GuiBagItem>(panel.transform, "ActiveBoxItem", 5);
            foreach (GuiBagItem item in gift.ActiveBoxItem)
            {
                // The activity box items get colliders, which NGUI needs in order to deliver
                // clicks.
                item.gameObject.AddComponent<BoxCollider>();
            }
            // ActiveEarned holds GameObjects, so the created sprites are converted to their
            // objects.
            gift.ActiveEarned = Array.ConvertAll(_children<UISprite>(panel.transform, "ActiveEarned", 5), e => e.gameObject);
            gift.ActiveEarnedEffect = _objects(panel.transform, "ActiveEarnedEffect", 5);
            gift.OffLineItems = _children<GuiBagItem>(panel.transform, "OffLineItem", 4);
            gift.bagitems = _children<GuiBagItem>(panel.transform, "QuestionItem", 4);
            //签到日历: 点一天补签; 活跃度宝箱领取
            for (int i = 0; i < gift.GiftChilds.Length; i++)
            {
                // day is the 0-based index. Each day item was created directly under the panel, so
                // the name lookup puts the button on the day item itself.
                int day = i;
                _button(panel.transform, gift.GiftChilds[i].name, () => gift.onClkPatch(day));
            }
            // Order matters: BingYBtn[i] calls the i-th callback, so box 0 gets GetItem1. The
            // array and the button count must both stay at 5.
            EventDelegate.Callback[] boxes = { gift.GetItem1, gift.GetItem2, gift.GetItem3, gift.GetItem4, gift.GetItem5 };
            for (int i = 0; i < boxes.Length; i++)
            {
                EventDelegate.Add(gift.BingYBtn[i].onClick, boxes[i]);
            }
            //离线经验: 免费, 元宝(及确认), 买道具, VIP; 资源找回: 全部/单项
            Transform offline = gift.OfflineContent.transform;
            // The offline buttons are found or created directly under OfflineContent.
            _button(offline, "FreeGetOffLineExp", gift.FreeGetOffLineExp);
            _button(offline, "MoneyGetOffLineExp", gift.MoneyGetOffLineExp);
            _button(offline, "MoneyGetOffLineExpSure", gift.MoneyGetOffLineExpSure);
            _button(offline, "MoneyGetOffLineExpSure10", gift.MoneyGetOffLineExpSure10);
            _button(offline, "VipBuy", gift.VipBuy);
            //领取方式: 免费, 双倍, 十倍(同组), 按选中的方式领取; 说明; 未开放的提示
            UIToggle[] ways = _children<UIToggle>(offline, "getback", 3);
            for (int i = 0; i < ways.Length; i++)
            {
                // Renamed getback1 to getback3 (1-based) from the getback0..2 names _children gave
                // them. All three share group 110.
                ways[i].name = "getback" + (i + 1);
                ways[i].group = 110;
                EventDelegate.Add(ways[i].onChange, gift.GetBackValueChanged);
            }
            _button(offline, "GetOutlineExp", gift.GetOutlineExp);
            _button(offline, "ShowGetBackInfo", gift.ShowGetBackInfo);
            // The name lookup uses the panel as parent, so it reaches the existing NotOpen object
            // only when that object sits directly under the panel; otherwise a new empty node gets
            // the button.
            _button(panel.transform, gift.NotOpen.name, gift.NotOpenTips);
            // These two look up each button under its own parent, so the handler always lands on
            // that button object.
            _button(gift.BuyJYJBtn.transform.parent, gift.BuyJYJBtn.name, gift.BuyJYJ);
            _button(gift.BuyBBBtn.transform.parent, gift.BuyBBBtn.name, gift.BuyBB);
            //左: 离线经验页(取离线时间), 右: 资源找回页
            _button(panel.transform, gift.LeftButton.name, () => { gift.OfflineRes(); gift.OpenWelfarePanel(Pad_GiftBag.OFFLINE_EXP); });
            // OfflineRes runs before the offline page opens.
            _button(panel.transform, gift.RightButton.name, gift.GetBackRes);
            _button(gift.GetBackResContent.transform, "FreeGetAll", gift.FreeGetAll);
            _button(gift.GetBackResContent.transform, "MoneyGetAll", gift.MoneyGetAll);
            for (int i = 0; i < gift.GetBackChilds.Length; i++)
            {
                //一项找回它所示的类型
                LuaInterface.GetBackChild child = gift.GetBackChilds[i];
                // child is a per-iteration copy and its data is read at click time, so each row
                // recovers the tp value it holds when clicked.
                _button(child.transform, "FreeGetOne", () => gift.FreeGetOne(child.data["tp"]._int));
                _button(child.transform, "MoneyGetOne", () => gift.MoneyGetOne(child.data["tp"]._int));
            }
            //问卷: 每题3个答案(同组), 提交; 兑换码; 帮助; 关闭
            for (int i = 0; i < gift.questionChildren.Length; i++)
            {
                // Each question gets three answers, answer0 to answer2.
                gift.questionChildren[i].answers = _children<UIToggle>(gift.questionChildren[i].transform, "answer", 3);
                foreach (UIToggle answer in gift.questionChildren[i].answers)
                {
                    // Each question has its own group, 400 plus its index (400 to 404), so answers
                    // exclude each other only within one question.
                    answer.group = 400 + i;
                }
            }
            EventDelegate.Add(gift.QuestionButton.onClick, gift.QuestionClick);
            _button(gift.ActiveItemPage.transform, "ExBtn", gift.onExBtnClk);
            _button(panel.transform, "HelpBtn", gift.OnClickHelpTip);
            _button(panel.transform, "Closed", gift.Closed);
        }
        else if (panel is Pad_FestivalActive)
        {
            Pad_FestivalActive fes = (Pad_FestivalActive)panel;
            //关闭按钮, 左侧8个页签(各带红点), 6页内容(第2页带4张可拖的卡片)
            _node(_node(_node(panel.transform, "LeftUp"), "Title"), "Close");
            // Eight left buttons under leftBtnGrid. The red-point array is sized to match, and
            // each button's Red0 child is stored in order.
            fes.LeftButton = _children<UISprite>(fes.leftBtnGrid.transform, "LeftButton", 8);
            fes.LeftButtonRed = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                fes.LeftButtonRed[i] = _objects(fes.LeftButton[i].transform, "Red", 1)[0];
            }
            fes.Contents = _objects(panel.transform, "Content", 6);
            // The second content page gets four card nodes, 01 to 04.
            Transform cards = _node(fes.Contents[1].transform, "CardsContent");
            foreach (string card in new string[] { "01", "02", "03", "04" })
            {
                _node(cards, card);
            }
            //连续登录7天: 标题, 4个奖励格子(Item/01:GuiBagItem ...), 领取按钮(带文字)
            fes.Content1_Obj = _objects(fes.Contents[0].transform, "Day", 7);
            // Seven day rows, each with a Title0 label, four slots named like "01:GuiBagItem"
            // under Item, and a GetBtn holding Label0.
            fes.Content1_GetBtn = new UIButton[7];
            for (int i = 0; i < 7; i++)
            {
                Transform day = fes.Content1_Obj[i].transform;
                _children<UILabel>(day, "Title", 1);
                Transform items = _node(day, "Item");
                foreach (string slot in new string[] { "01", "02", "03", "04" })
                {
                    _node(items, slot + ":GuiBagItem").gameObject.AddComponent<GuiBagItem>();
                }
                fes.Content1_GetBtn[i] = _node(day, "GetBtn").gameObject.AddComponent<UIButton>();
                _children<UILabel>(fes.Content1_GetBtn[i].transform, "Label", 1);
            }
            //在线奖励7档
            fes.Content2_OnLineLabel = _children<UILabel>(fes.Contents[1].transform, "OnLineLabel", 7);
            // Seven tiers on Contents[1]: tier label, time label and reward item.
            fes.Content2_OnLineTimeLabel = _children<UILabel>(fes.Contents[1].transform, "OnLineTimeLabel", 7);
            fes.Content2_Items = _children<GuiBagItem>(fes.Contents[1].transform, "OnLineItem", 7);
            //每日礼包7档, 累计充值/消费/目标战力7档: 标题, 奖励格子(Item下4个), 领取按钮
            fes.Content3_Obj = _objects(fes.Contents[2].transform, "Gift", 7);
            // One loop builds both the daily gift rows on Contents[2] and the goal rows on
            // Contents[4], so both sets must have 7 entries.
            fes.Content3_Title = new UILabel[7];
            fes.Content3_GetBtn = new UIButton[7];
            fes.Content3_GetBtnLabel = new UILabel[7];
            fes.Content5_Obj = _objects(fes.Contents[4].transform, "Goal", 7);
            fes.Content5_Title = new UILabel[7];
            fes.Content5_GetBtn = new UIButton[7];
            fes.Content5_YBObj = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                Transform gift = fes.Content3_Obj[i].transform;
                fes.Content3_Title[i] = _children<UILabel>(gift, "Title", 1)[0];
                _children<GuiBagItem>(_node(gift, "Item"), "Item", 4);
                fes.Content3_GetBtn[i] = _children<UIButton>(gift, "GetBtn", 1)[0];
                fes.Content3_GetBtnLabel[i] = _children<UILabel>(fes.Content3_GetBtn[i].transform, "Label", 1)[0];
                Transform goal = fes.Content5_Obj[i].transform;
                fes.Content5_Title[i] = _children<UILabel>(goal, "Title", 1)[0];
                _children<GuiBagItem>(_node(goal, "Item"), "Item", 4);
                fes.Content5_GetBtn[i] = _children<UIButton>(goal, "GetBtn", 1)[0];
                _children<UILabel>(fes.Content5_GetBtn[i].transform, "Label", 1);
                fes.Content5_YBObj[i] = _objects(goal, "YB", 1)[0];
            }
            //BOSS来袭的4个奖励格子
            fes.Content4_Items = _children<GuiBagItem>(fes.Contents[3].transform, "BossItem", 4);
        }
        else if (panel is Pad_CopyMap)
        {
            Pad_CopyMap copyMap = (Pad_CopyMap)panel;
            //爬塔: 9层(每层 台阶/特效/站位/层名), 4个掉落格子
            NineContent nine = copyMap.NineContentObj.AddComponent<NineContent>();
            // NineContent is added to the existing tower object. Floors are Floor0 to Floor8 under
            // FatherPos, each with Step, Effect, ModelPos and a Name0 label.
            nine.ModelTrans = _part<GuiModelBag>(nine.transform, "ModelTrans");
            for (int i = 0; i < 9; i++)
            {
                Transform floor = _node(nine.FatherPos, "Floor" + i);
                _node(floor, "Step");
                _node(floor, "Effect");
                _node(floor, "ModelPos");
                _children<UILabel>(floor, "Name", 1);
            }
            // Four drop slots, DropItem0 to DropItem3, under ItemList.
            _children<GuiBagItem>(nine.ItemList, "DropItem", 4);
            nine.IndexLevel = _part<TextureManager>(nine.transform, "IndexLevel");
            nine.IndexLevel.TextureName = string.Empty;
            nine.IndexLevel.gameObject.AddComponent<UITexture>();
            //披风, 积分商店
            _button(nine.transform, "btn_cloak", nine.OpenCloak);
            // The cloak and score-shop buttons are found or created directly under the tower page.
            _button(nine.transform, "btn_scoreshop", nine.OpenScoreShop);
            //扫荡: 列表(格子, 可拖动)和一行的模板(隔行底纹在第一个子节点)
            SweepPanel sweep = copyMap.SweepPanelObj.AddComponent<SweepPanel>();
            // The sweep list gets a grid and a scroll view. The row template sweepChild is hidden,
            // and its first child Bg0 holds the alternating-row shading.
            sweep.ChilidList.gameObject.AddComponent<UIGrid>();
            sweep.ChilidList.gameObject.AddComponent<UIScrollView>();
            sweep.sweepChild.SetActive(false);
            _children<UISprite>(sweep.sweepChild.transform, "Bg", 1);
            SweepPrefab row = sweep.sweepChild.AddComponent<SweepPrefab>();
            row.DayIndex = _part<TextureManager>(row.transform, "DayIndex");
            row.DayIndex.TextureName = string.Empty;
            row.DayIndex.gameObject.AddComponent<UITexture>();
            //进入, 爬塔, 扫荡, 关闭; 扫荡页关闭; 爬塔页的披风, 积分商店
            _button(panel.transform, "enterBtn", copyMap.OnClickEnter);
            // Each button is found or created directly under the panel.
            _button(panel.transform, "btn_tower", copyMap.OnClickTower);
            _button(panel.transform, "btn_sweep", copyMap.OnClickSweep);
            _button(panel.transform, "btn_close", copyMap.OnClickClose);
            _button(sweep.transform, "btn_close", sweep.Close);
            _button(nine.transform, "btn_cloak", nine.OpenCloak);
            _button(nine.transform, "btn_scoreshop", nine.OpenScoreShop);
            //买次数进入当前层
            _button(nine.transform, "btn_buycnt", () => ScriptEnter.ToEnterScript(copyMap.curLtpid, 0, 1, true));
            //扫荡奖励: 3个格子, 关闭时领取
            GameObject awd = new GameObject("towerReceiveAwd");
            awd.transform.parent = panel.transform;
            awd.SetActive(false);
            copyMap.towerReceiveAwd = awd.AddComponent<TowerReceiveAwd>();
            _button(awd.transform, "btn_close", copyMap.towerReceiveAwd.Close);
        }
        else if (panel is PlayCrapsPanel)
        {
            PlayCrapsPanel craps = (PlayCrapsPanel)panel;
            //奖励预览4个, 各关的奖励标签; 棋盘格子预制件
            craps.Tips = _children<GuiBagItem>(panel.transform, "Tip", 4);
            // Four reward previews, Tip0 to Tip3.
            foreach (GuiBagItem tip in craps.Tips)
            {
                GuiBagItem t = tip;
                // Assigning onClick replaces any earlier click handler on that object. t is a
                // per-iteration copy, so each preview shows its own item.
                UIEventListener.Get(t.gameObject).onClick = (go) => craps.ShowadventureTips(t);
            }
            craps.getLables = _objects(panel.transform, "getLable", 3);
            // The board tile prefab is hidden before its component and children are added.
            craps._eachpoint.SetActive(false);
            eachpoint tile = craps._eachpoint.AddComponent<eachpoint>();
            tile._bagitem = _part<GuiBagItem>(tile.transform, "_bagitem");
            tile.chineseIcon = _part<TextureManager>(tile.transform, "chineseIcon");
            tile.chineseIcon.TextureName = string.Empty;
            tile.chineseIcon.gameObject.AddComponent<UITexture>();
            craps.CurGateSp = _part<TextureManager>(panel.transform, "CurGateSp");
            craps.CurGateSp.TextureName = string.Empty;
            craps.CurGateSp.gameObject.AddComponent<UITexture>();
            //角色模型, 购买次数页
            craps.RoleBag = _part<GuiModelBag>(panel.transform, "RoleBag");
            // The buy-count page gets its four buttons and then starts hidden.
            craps.BuyPage = _part<BuyTimesPanel>(panel.transform, "BuyPage");
            _button(craps.BuyPage.transform, "btn_add", craps.BuyPage.OnClickAdd);
            _button(craps.BuyPage.transform, "btn_sub", craps.BuyPage.OnClickSub);
            _button(craps.BuyPage.transform, "btn_buy", craps.BuyPage.OnClickBuy);
            _button(craps.BuyPage.transform, "btn_close", craps.BuyPage.OnClickClose);
            craps.BuyPage.gameObject.SetActive(false);
            //掷骰子, 博饼/元宝购买次数, 清除冷却, 关闭, 规则; 奇遇提示的关闭
            _button(panel.transform, "btn_row", craps.OnClickrownum);
            // Each action button is found or created directly under the panel.
            _button(panel.transform, "btn_bybuy", craps.OnClickBYbuy);
            _button(panel.transform, "btn_ybbuy", craps.OnClickYBbuy);
            _button(panel.transform, "btn_clearcd", craps.OnClickClearCD);
            _button(panel.transform, "btn_close", craps.CloseBtn);
            _button(panel.transform, "btn_help", craps.OpenHelpTip);
            // Bound by method name, so renaming closeadventureTpis breaks it without a compile
            // error.
            EventDelegate.Add(_node(panel.transform, "btn_closetips").gameObject.AddComponent<UIButton>().onClick, new EventDelegate(craps, "closeadventureTpis"));
        }
        else if (panel is crossServiceHall)
        {
            crossServiceHall hall = (crossServiceHall)panel;
            //首领3格(各带模型), 点格子选中; 奖励: 掉落4格, 最后一击1格, 排名3档(各3格); 说明, 关闭
            hall.crossBoss = _children<CrossBossCtrl>(panel.transform, "crossBoss", 3);
            // Three boss slots, crossBoss0 to crossBoss2.
            foreach (CrossBossCtrl boss in hall.crossBoss)
            {
                CrossBossCtrl b = boss;
                b.ItemAwd = _part<GuiBagItem>(b.transform, "ItemAwd");
                b.modelBag = _part<GuiModelBag>(b.transform, "modelBag");
                // The boss item is looked up under its own parent, so the button lands on the item
                // itself; clicking selects b.
                _button(b.transform.parent, b.name, () => hall.OnClickBoss(b));
            }
            hall.bossAwdCtr = _part<BossAwdCtr>(panel.transform, "bossAwdCtr");
            // Four drop slots and one last-hit slot.
            hall.bossAwdCtr.BossDrop = _children<GuiBagItem>(hall.bossAwdCtr.transform, "BossDrop", 4);
            hall.bossAwdCtr.LastHitAwd = _children<GuiBagItem>(hall.bossAwdCtr.transform, "LastHitAwd", 1);
            hall.bossAwdCtr.rankItems = new awdItemData[3];
            for (int i = 0; i < 3; i++)
            {
                awdItemData rank = new awdItemData();
                // Every pass creates a child named rank0 and then renames it, giving rank0, rank1
                // and rank2 in order. Each gets a title label and three item slots.
                rank.obj = _objects(hall.bossAwdCtr.transform, "rank", 1)[0];
                rank.obj.name = "rank" + i;
                rank.title = _children<UILabel>(rank.obj.transform, "title", 1)[0];
                rank.items = _children<GuiBagItem>(rank.obj.transform, "item", 3);
                hall.bossAwdCtr.rankItems[i] = rank;
            }
            _button(panel.transform, "btn_info", () => hall.OnClickBossInfo(true));
            _button(panel.transform, "btn_close", hall.OnClickClose);
        }
        else if (panel is BagPad)
        {
            BagPad bag = (BagPad)panel;
            bag.freeWareNPCId = new List<uint>();
            //页签: 属性, 背包, 出售, 称号
            bag.toggleAttribut.name = "BtnAttribut";
            // Each tab is renamed before use. All four share group 201 and call SwitchToggle,
            // which is bound by method name.
            bag.toggleBag.name = "BtnBag";
            bag.toggleSale.name = "BtnSale";
            UIToggle title = _children<UIToggle>(panel.transform, "Btnappellation", 1)[0];
            title.name = "Btnappellation";
            foreach (UIToggle tog in new UIToggle[] { bag.toggleAttribut, bag.toggleBag, bag.toggleSale, title })
            {
                tog.gameObject.AddComponent<UISprite>();
                tog.group = 201;
                EventDelegate.Add(tog.onChange, new EventDelegate(bag, "SwitchToggle"));
            }
            //物品分类: 全部, 装备, 材料, 道具; 打开时显示全部
            UIToggle[] kinds = _children<UIToggle>(bag.goBagPanel.transform, "kind", 4);
            // kindNames must line up one-to-one with the four kind toggles; all four share group
            // 202.
            string[] kindNames = { "BtnAll", "BtnEquipment", "BtnMaterial", "BtnGoods" };
            for (int i = 0; i < kinds.Length; i++)
            {
                kinds[i].name = kindNames[i];
                kinds[i].group = 202;
                EventDelegate.Add(kinds[i].onChange, new EventDelegate(bag, "SwitchToggleShowItemByType"));
            }
            // The All filter is the one that starts on.
            kinds[0].startsActive = true;
            //背包和仓库的格子
            bag.templateBg = _part<GuiBagItem>(panel.transform, "templateBg");
            // Both grids are created after templateBg is assigned and before it is hidden.
            bag.creatBag();
            bag.creatckbag();
            //格子按序号命名
            for (int i = 0; i < bag.gbisBagItem.Length; i++)
            {
                // Slots are renamed to their positions: 0, 1, 2 and so on.
                bag.gbisBagItem[i].name = i.ToString();
            }
            for (int i = 0; i < bag.gbisWareItem.Length; i++)
            {
                bag.gbisWareItem[i].name = i.ToString();
            }
            bag.templateBg.gameObject.SetActive(false);
            // The old warehouse list object is destroyed at the end of the frame, and the field
            // now points at tfWareHouseTtems.
            Destroy(bag.WareItemList.gameObject);
            bag.WareItemList = bag.tfWareHouseTtems;
            //属性页: 战力, 血量, 经验 各一行(名字, 数值, 进度条); 详细属性 24行(名字, 数值)
            for (int i = 0; i < 3; i++)
            {
                // Each pass creates a new row0 child, so the attribute panel gets three siblings
                // named row0, each with Label0, Label1 and Slider0.
                Transform row = _objects(bag.goAttributePanel.transform, "row", 1)[0].transform;
                _children<UILabel>(row, "Label", 2);
                _children<UISlider>(row, "Slider", 1);
            }
            // Same pattern on goRoleAtt: 24 row0 siblings with two labels each.
            for (int i = 0; i < 24; i++)
            {
                _children<UILabel>(_objects(bag.goRoleAtt.transform, "row", 1)[0].transform, "Label", 2);
            }
            //人物和宝宝的模型
            bag.modelParent = _part<GuiModelBag>(panel.transform, "modelParent");
            // Model slots for the character and the pet, plus the money bar and link-tips parts.
            bag.BaobaoParent = _part<GuiModelBag>(panel.transform, "BaobaoParent");
            bag._titleShow = _part<TitleShow>(panel.transform, "_titleShow");
            bag.BagLinkTips = _part<BagLinkTips>(panel.transform, "BagLinkTips");
            //属性页只随页签显示
            bag.goAttributePanel.SetActive(false);
            //关闭; 转职页签, 转职和购买道具
            _button(panel.transform, "btnClose", bag.OnClickClose);
            // onClick is assigned, replacing any earlier handler on the transfer tab.
            UIEventListener.Get(bag.toggleTrans.gameObject).onClick = (go) => bag.OnClickTrans();
            // Moving both transfer buttons under goTransPanel lets the name lookup below find the
            // existing transBtn there instead of making a new node.
            bag.transBtn.transform.parent = bag.goTransPanel.transform;
            bag.transBtnGr.transform.parent = bag.goTransPanel.transform;
            _button(bag.goTransPanel.transform, bag.transBtn.name, bag.TransferButton);
            _button(bag.goTransPanel.transform, "btnBuy", bag.ClickBuyitem);
            //背包页: 整理, 摆摊, 商会, 仓库(可用时和不可用时的按钮)
            _button(bag.goBagPanel.transform, "btnArrange", bag.OnClickBtnArrange);
            // The arrange, market and shop buttons are found or created directly under goBagPanel.
            _button(bag.goBagPanel.transform, "btnMarket", bag.OnClickMarket);
            _button(bag.goBagPanel.transform, "btnShop", bag.OnClickShop);
            // Same pattern: both store buttons move under goBagPanel first. The usable one also
            // initialises the warehouse after OnClickStore.
            bag.btnStore.transform.parent = bag.goBagPanel.transform;
            bag.btnNoStore.transform.parent = bag.goBagPanel.transform;
            _button(bag.goBagPanel.transform, bag.btnStore.name, () => { bag.OnClickStore(); bag.InitWareHouse(); });
            _button(bag.goBagPanel.transform, bag.btnNoStore.name, bag.OnClickStore);
            //出售页: 出售, 一键放入(白色/蓝色以下的装备)
            _button(bag.goSalePanel.transform, "btnSale", bag.OnClickBtnSale);
            // The sell and put buttons are found or created directly under goSalePanel.
            _button(bag.goSalePanel.transform, "btnPut", bag.OnClickBtnPut);
            // The two put filters are renamed PutEquipW and PutEquipR and share group 203.
            UIToggle[] puts = _children<UIToggle>(bag.goSalePanel.transform, "PutEquip", 2);
            puts[0].name = "PutEquipW";
            puts[1].name = "PutEquipR";
            foreach (UIToggle tog in puts)
            {
                tog.group = 203;
                EventDelegate.Add(tog.onChange, bag.SwitchTogglePutEquip);
            }
            //仓库: 一键取回, 整理
            _button(bag.Warehouse.transform, "btnOneKeyGet", bag.OnClickOneKeyGet);
            // Take-all and sort are found or created directly under the warehouse.
            _button(bag.Warehouse.transform, "btnWareSort", bag.WareSort);
            //称号页: 全部属性页的打开/关闭, 佩戴, 卸下
            foreach (GameObject go in new GameObject[] { bag.WearBtn, bag.TakeOfBtn, bag.AllAttPage })
            {
                // Wear, take-off and the all-attributes page move under Appellation, so the name
                // lookups below find them there.
                go.transform.parent = bag.Appellation.transform;
            }
            // The open button sits on Appellation; the close button sits on the all-attributes
            // page.
            _button(bag.Appellation.transform, "btnAllAtt", bag.OnClickOpenAllAttPage);
            _button(bag.AllAttPage.transform, "btnClose", bag.OnClickCloseAllAttPage);
            _button(bag.Appellation.transform, bag.WearBtn.name, bag.onClkTitleBtn);
            _button(bag.Appellation.transform, bag.TakeOfBtn.name, bag.onGetDownTitle);
            //称号列表(非持续性, 持续性)和列表项的模板: 点击选中该称号
            foreach (TweenScale list in new TweenScale[] { bag._uitable, bag._uitable2 })
            {
                // Each title list gets a grid and a scroll view.
                list.gameObject.AddComponent<UIGrid>();
                list.gameObject.AddComponent<UIScrollView>();
            }
            //两组称号的标题: 点击展开该组
            bag.Com.gameObject.AddComponent<UISprite>();
            // Both group headers get sprites and are found by name directly under the panel.
            bag.Special.gameObject.AddComponent<UISprite>();
            _button(panel.transform, bag.Com.name, bag.OnClickTable);
            _button(panel.transform, bag.Special.name, bag.OnClickTable2);
            // Title rows share group 204, so only one stays selected. Clones share one click
            // handler, which asks UIButton.current which button fired and calls that row's
            // TitleItem.
            bag.TitlePrefab.AddComponent<UIToggle>().group = 204;
            bag.TitlePrefab.AddComponent<TitleItem>();
            EventDelegate.Add(bag.TitlePrefab.AddComponent<UIButton>().onClick, () => UIButton.current.GetComponent<TitleItem>().OnClickTitleSprite());
            bag.TitlePrefab.transform.parent = _node(panel.transform, "templates");
            // The prefab sits under a new templates node, and deactivating that node keeps the
            // prefab hidden.
            bag.TitlePrefab.transform.parent.gameObject.SetActive(false);
            //称号属性, 全部称号的属性
            _children<UILabel>(bag.AchiveAttList, "att", 6);
            // Six attribute labels, att0 to att5, in each list.
            _children<UILabel>(bag.AchiveAllAttList, "att", 6);
            //金钱栏的充值按钮
            _button(bag._titleShow.transform, "btnAddGold", bag._titleShow.OnCLickAddGold);
            // Each top-up button is found or created directly under the money bar.
            _button(bag._titleShow.transform, "btnAddYB", bag._titleShow.OnCLickAddYB);
            _button(bag._titleShow.transform, "btnAddBndYB", bag._titleShow.OnCLickAddBndYB);
        }
        else if (panel is TaskPanel)
        {
            TaskPanel task = (TaskPanel)panel;
            //页签: 主线, 支线, 日常(按名字末尾的序号选中)
            UIToggle[] tabs = _children<UIToggle>(task.toggleCont.transform, "btn_toggle_", 3);
            // Tabs are renamed btn_toggle_1 to btn_toggle_3, all in group 321; ToggleTab is bound
            // by method name.
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].name = "btn_toggle_" + (i + 1);
                tabs[i].group = 321;
                EventDelegate.Add(tabs[i].onChange, new EventDelegate(task, "ToggleTab"));
            }
            //任务列表和一组任务的模板
            task.misParent.AddComponent<UIPanel>();
            // The mission list parent gets its own UIPanel and a UITable.
            task.misParent.AddComponent<UITable>();
            // The assigned template object is destroyed and replaced by a new template_mis child,
            // which is hidden straight away.
            Destroy(task.Template_mis);
            task.Template_mis = _children<template_mis>(panel.transform, "Template_mis", 1)[0].gameObject;
            task.Template_mis.SetActive(false);
            //任务奖励格子的模板
            task.templateBg = _part<GuiBagItem>(panel.transform, "templateBg");
            // The reward grid is created after templateBg is assigned.
            task.creatckbag();
            //前往, 刷新星级, 关闭
            _button(task.btn_go.transform.parent, task.btn_go.name, task.OnClickGoTo);
            // The go button is wired on the existing object through its parent and name. The
            // refresh button uses its own onClick list and gets a Label child.
            EventDelegate.Add(task.btn_reFresh.onClick, task.OnClickRfreshStar);
            _part<UILabel>(task.btn_reFresh.transform, "Label");
            //品质星星 star1..star5
            UISprite[] stars = _children<UISprite>(task.starCont.transform, "star", 5);
            // Renamed star1 to star5 (1-based), unlike the 0-based star names on the copy-end
            // panel.
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].name = "star" + (i + 1);
            }
            _button(panel.transform, "btn_close", task.OnClickClose);
        }
        else if (panel is NpcPanel)
        {
            //接任务/交任务, 关闭
            NpcPanel npc = (NpcPanel)panel;
            // The mission button is wired through its own parent, so the handler lands on the
            // existing button.
            _button(npc.btnMission.transform.parent, npc.btnMission.name, npc.OnClickMission);
            _button(panel.transform, "btn_close", npc.OnClickClose);
        }
        else if (panel is MapPanel)
        {
            //换线, 关闭; 分线列表由面板按当前地图填
            MapPanel map = (MapPanel)panel;
            // The line list gets a grid; close and change-line are found or created directly under
            // the panel.
            map.lineGrid.AddComponent<UIGrid>();
            _button(panel.transform, "btn_changeline", map.OnClickChangeLine);
            _button(panel.transform, "btn_close", map.OnClickClose);
        }
        else if (panel is TeamScript)
        {
            TeamScript team = (TeamScript)panel;
            // Five member slots, teamMember0 to teamMember4.
            team._teamMemberArr = _children<teamprefab>(panel.transform, "teamMember", 5);
            //队员格子: 队长点队员可提升队长/踢出, 踢人按钮
            foreach (teamprefab member in team._teamMemberArr)
            {
                // The kick button sends OnClickKick to its own member object.
                teamprefab m = member;
                _message(m.kickBtn, m.gameObject, "OnClickKick");
                _button(panel.transform, m.name, () =>
                {
                    // The member menu opens only for the leader, only on an occupied slot (cid not
                    // 0), and never for the player's own slot.
                    if (GameDataManager.teamData.isLeader && m.cid != 0 && m.cid != PlayerManager.characterInfo.cid)
                    {
                        UIToolTipManager.Instance.ShowCheckTip(new List<UIToolTipManager.TipsEnum> { UIToolTipManager.TipsEnum.promoteToCap, UIToolTipManager.TipsEnum.kickTeam }, m.nameLabel.text, m.cid, true);
                    }
                });
            }
            // Each team button is looked up by its name directly under the panel.
            _button(panel.transform, team.CreatTeamBtn.name, team.creatTeam);
            _button(panel.transform, team.QuitTeamBtn.name, team.leaveTeam);
            _button(panel.transform, team.recruitBtn.name, team.openSendTeamMsg);
            _button(panel.transform, team.ExitNoBtn.name, team.OnClickExitNo);
            _button(panel.transform, team.enterCopyBtn.name, team.OnClickEnterLevel);
            _button(panel.transform, team.ChangeGoalBtn.name, team.OnClickChangeTeamType);
            // The change-goal and add-goal buttons both call OnClickChangeTeamType.
            _button(panel.transform, team.AddGoalBtn.name, team.OnClickChangeTeamType);
            //副本目标的选择: 经验副本, 宝石副本
            _button(team.list2Tween.transform, "btn_expfb", team.OnClickExpfb);
            // Goal choices sit under list2Tween; the apply button also gets a TweenScale.
            _button(team.list2Tween.transform, "btn_baoshifb", team.OnClickBaoShifb);
            _button(panel.transform, team.applyBtn.name, team.OnClickApplyBtn);
            team.applyBtn.AddComponent<TweenScale>();
            _button(panel.transform, "btn_findTeam", team.OnClickFindTeam);
            _button(panel.transform, "btn_refresh", team.refrsh);
            _button(panel.transform, "btn_close", team.close);
            //队伍/副本标签
            team.toggle1.name = "Title";
            // Both title tabs share group 110 and call ChangTogNew.
            team.toggle1.group = 110;
            EventDelegate.Add(team.toggle1.onChange, team.ChangTogNew);
            team.toggle2.name = "Title1";
            team.toggle2.group = 110;
            EventDelegate.Add(team.toggle2.onChange, team.ChangTogNew);
            //附近队伍列表和列表项的模板: 申请加入
            team.teamTeamLis.gameObject.AddComponent<UIGrid>();
            // Nearby-team list items: the apply button sends OnClickApply to the row it belongs
            // to, and the row template is hidden.
            teamTeamItem item = team.teamTeamItem.AddComponent<teamTeamItem>();
            _message(_node(item.transform, "btn_apply").gameObject, item.gameObject, "OnClickApply");
            team.teamTeamItem.SetActive(false);
        }
        else if (panel is TeamConfirm)
        {
            //组队进副本的确认: 同意, 拒绝
            TeamConfirm confirm = (TeamConfirm)panel;
            // Agree and refuse are looked up by the buttons' own names directly under the panel.
            _button(panel.transform, confirm.btnAgree.name, confirm.OnClickAgree);
            _button(panel.transform, confirm.btnRefuse.name, confirm.OnClickRefuse);
        }
        else if (panel is FriendPanel)
        {
            FriendPanel friend = (FriendPanel)panel;
            //按钮下 背景/文字
            foreach (GameObject btn in new GameObject[] { friend.DeleteBtn, friend.BackBtn, friend.DeleteAllBtn })
            {
                // Each of the three buttons gets a Background0 object and a Label0 label.
                _objects(btn.transform, "Background", 1);
                _children<UILabel>(btn.transform, "Label", 1);
            }
            //红点: 好友申请(两处), 邮件
            friend.RedPoint = _objects(panel.transform, "RedPoint", 3);
            // Three red points, RedPoint0 to RedPoint2; the list parent gets a UITable.
            friend.listParent.AddComponent<UITable>();
            //好友列表项的模板
            friend._friend = _children<template_firend>(panel.transform, "template_firend", 1)[0];
            // A null target makes the friend row itself receive OnClickOpt.
            _message(friend._friend.gameObject, null, "OnClickOpt");
            //删除多个好友时每项的勾选
            friend._friend.DeleteSelectTog.AddComponent<UIToggle>();
            // The delete checkbox sends SelectAct to its row, and the row template is then hidden.
            _message(friend._friend.DeleteSelectTog, friend._friend.gameObject, "SelectAct");
            friend._friend.gameObject.SetActive(false);
            //标签: 好友, 仇人, 黑名单, 申请
            for (int i = 1; i <= 4; i++)
            {
                // Tabs Toggle_1 to Toggle_4 share group 21, and only Toggle_1 starts on.
                UIToggle tab = _node(panel.transform, "Toggle_" + i).gameObject.AddComponent<UIToggle>();
                tab.group = 21;
                tab.startsActive = i == 1;
                EventDelegate.Add(tab.onChange, friend.OnToggleTab);
            }
            // Add, delete and back buttons are looked up by their own names directly under the
            // panel.
            _button(panel.transform, friend.btn_add.name, friend.OnClickAddFriend);
            _button(panel.transform, friend.addAll.name, friend.OnClickAndAllFriend);
            _button(panel.transform, "btn_change", friend.OnClickChangeALot);
            _button(panel.transform, "btn_close", friend.OnClickCLose);
            _button(friend.addfriendPanel.transform, "btn_sure", friend.OnClickSure);
            _button(friend.addfriendPanel.transform, "btn_cancel", friend.OnClickCancle);
            _button(panel.transform, friend.DeleteAllBtn.name, friend.DeleteAllFriends);
            _button(panel.transform, friend.DeleteBtn.name, friend.OnClickDeleteAll);
            _button(panel.transform, friend.BackBtn.name, friend.OnClickBack);
            //选中好友/仇人/黑名单时的操作
            _button(friend.OptPanel.transform, "btn_close", friend.OnClickCloseOPT);
            // Each option page gets its own buttons; add-to-blacklist appears on both the friend
            // and enemy pages.
            _button(friend.FriendOptPanel.transform, "btn_private", friend.OnClickPrivate);
            _button(friend.FriendOptPanel.transform, "btn_invite", friend.OnClickInvite);
            _button(friend.FriendOptPanel.transform, "btn_join", friend.OnClickJoin);
            _button(friend.FriendOptPanel.transform, "btn_view", friend.OnClickView);
            _button(friend.FriendOptPanel.transform, "btn_copy", friend.OnClickCopy);
            _button(friend.FriendOptPanel.transform, "btn_del", friend.OnClickDel);
            _button(friend.FriendOptPanel.transform, "btn_black", friend.OnClickAddBlack);
            _button(friend.EmemyOptPanel.transform, "btn_add", friend.OnClickAdd);
            _button(friend.EmemyOptPanel.transform, "btn_black", friend.OnClickAddBlack);
            _button(friend.EmemyOptPanel.transform, "btn_del", friend.OnClickDelEmemy);
            _button(friend.BlackOptPanel.transform, "btn_add", friend.OnClickAdd);
            _button(friend.BlackOptPanel.transform, "btn_del", friend.OnClickDelBlack);
        }
        else if (panel is mailPanel && ((mailPanel)panel).RedPoint == null)
        {
            // Runs only while RedPoint is still null, so a mail panel that already has red points
            // skips this setup.
            mailPanel mail = (mailPanel)panel;
            //红点: 好友申请, 邮件
            mail.RedPoint = _objects(panel.transform, "RedPoint", 2);
            //邮件列表和列表项的模板
            mail.mailParant.AddComponent<UITable>();
            // The mail row template gets a toggle and is hidden.
            mail.tmail = _children<template_mail>(panel.transform, "template_mail", 1)[0];
            mail.tmail.gameObject.AddComponent<UIToggle>();
            mail.tmail.gameObject.SetActive(false);
            //附件格子
            mail.templateBg = _children<GuiBagItem>(panel.transform, "templateBg", 1)[0];
            // The attachment grid is created from templateBg before the template is hidden.
            mail.creatckbag();
            mail.templateBg.gameObject.SetActive(false);
            _button(panel.transform, "btn_get", mail.OnClickGet);
            _button(panel.transform, "btn_del", mail.OnClickDel);
            _button(panel.transform, "btn_delAll", mail.OnClickDelAll);
            _button(panel.transform, "btn_oneKey", mail.OnClickOneKey);
            _button(panel.transform, "btn_close", mail.OnClickClose);
        }
        else if (panel is chattingroomPanel)
        {
            chattingroomPanel chat = (chattingroomPanel)panel;
            // Send and close are found or created directly under the chat panel.
            _button(panel.transform, "btn_send", chat.OnClickSend);
            _button(panel.transform, "btn_close", chat.OnClickClose);
        }
        else if (panel is MainGUIPanel)
        {
            //技能栏: 普攻, 技能1-3, 披风技能, 轻功技能; 怒气技能, 飞出的新技能
            GameObject bar = new GameObject("SkillBar");
            // The skill bar is a new child of the panel, holding both the cooldown controller and
            // the use controller.
            bar.transform.parent = panel.transform;
            bar.AddComponent<SkillCdController>();
            PlayerSkillUseController skillBar = bar.AddComponent<PlayerSkillUseController>();
            // Positions 0 to 7: six regular buttons, the rage button at 6 and the fly skill at 7,
            // which starts hidden.
            skillBar.skillbutton0 = _skillBtn(bar.transform, "skillbutton0", 0);
            skillBar.skillbutton1 = _skillBtn(bar.transform, "skillbutton1", 1);
            skillBar.skillbutton2 = _skillBtn(bar.transform, "skillbutton2", 2);
            skillBar.skillbutton3 = _skillBtn(bar.transform, "skillbutton3", 3);
            skillBar.skillbutton4 = _skillBtn(bar.transform, "skillbutton4", 4);
            skillBar.skillbutton5 = _skillBtn(bar.transform, "skillbutton5", 5);
            skillBar.angrybutton = _skillBtn(bar.transform, "angrybutton", 6);
            skillBar.FlySKillbtn = _skillBtn(bar.transform, "FlySKillbtn", 7);
            skillBar.FlySKillbtn.skillGo.SetActive(false);
            // Passing true includes inactive children, so the hidden fly button's cooldown
            // component is in the list too.
            skillBar.skills = new List<SkillCoolDownCom>(bar.GetComponentsInChildren<SkillCoolDownCom>(true));
            UIEventListener.Get(skillBar.switchTargetBtn).onClick = (go) => skillBar.OnClickSwitchEnemy();
            //挂机按钮(图标随挂机状态换); 没有队伍时的组队按钮打开组队面板
            MainGUIPanel main = (MainGUIPanel)panel;
            // The auto-play sprite gets a UIButton whose click runs OnClickAutoGame; the team
            // button's onClick is assigned, replacing any earlier handler.
            EventDelegate.Add(main.autoGameSprite.gameObject.AddComponent<UIButton>().onClick, main.OnClickAutoGame);
            UIEventListener.Get(main.teamBtn).onClick = (go) => Teampanel.ShowPad(true, 1);
            //任务追踪: 点击时执行其中第一个链接(自动做任务)
            UIEventListener.Get(main.taskTrackLabel.gameObject).onClick = (go) =>
            {
                string track = main.taskTrackLabel.text;
                // Takes the text between the first "[url=" and the next "]". For
                // "[url=go]Talk[/url]", start is 0, the "]" is at 7, and the link is "go". When no
                // "]" follows, the length is negative and Substring throws
                // ArgumentOutOfRangeException.
                int start = track.IndexOf("[url=");
                if (start >= 0)
                {
                    UrlTrigger.Linkfun(track.Substring(start + 5, track.IndexOf("]", start) - start - 5));
                }
            };
            //有队伍时的队伍列表也打开组队面板; 底部提示: 组队邀请, 入队申请
            UIEventListener.Get(main.teamContainer).onClick = (go) => Teampanel.ShowPad(true, 1);
            // Seven bottom tips, all hidden. The Team and Apply entries pick their objects by
            // MainGuiTipIndex, so those values must stay within 0 to 6.
            main.BottomTips = _objects(panel.transform, "BottomTip", 7);
            foreach (GameObject tip in main.BottomTips)
            {
                tip.SetActive(false);
            }
            // Each handler hides its own tip before showing the related team dialog.
            _button(panel.transform, main.BottomTips[(int)MainGuiTipIndex.Team].name, () => { main.ShowBottomTip((int)MainGuiTipIndex.Team, false); GameDataManager.teamData.ShowInviteTip(); });
            _button(panel.transform, main.BottomTips[(int)MainGuiTipIndex.Apply].name, () => { main.ShowBottomTip((int)MainGuiTipIndex.Apply, false); UIToolTipManager.Instance.ShowMainGuiTeamTip(1, GameDataManager.teamData.get_team_join_reqs()); });
            //功能按钮: 各自打开一个界面
            Transform btns = _node(panel.transform, "FunctionBtns");
            // Each handler reads the panel property at click time, so a panel is built only the
            // first time its button is pressed.
            _button(btns, "btn_bag", () => { BagPanel.SetTransShow(); BagPanel.ShowPad(true, 1); });
            _button(btns, "btn_skill", () => SkillPanel.OpenShowPad(true, 1));
            _button(btns, "btn_task", () => TaskPanel.ShowPad(true, 1));
            _button(btns, "btn_mail", () => MailPanel.ShowPad(true));
            _button(btns, "btn_friend", () => FriendPanel.ShowPad(true));
            _button(btns, "btn_setting", () => SystemPanel.ShowPad(true));
            _button(btns, "btn_clan", () => ClanPanel.ShowPad(true));
            _button(btns, "btn_marry", () => MarryPanel.ShowPad(true, 1));
            _button(btns, "btn_shop", () => { PadShop.SetCurrentToggle(1); PadShop.ShowPad(true); });
            _button(btns, "btn_vip", () => PadVip.ShowPad(true));
            _button(btns, "btn_firstrecharge", () => FirstRecharge.ShowPad(true));
            _button(btns, "btn_welfare", () => PadGiftBad.openPanel(true, 0));
            _button(btns, "btn_festival", () => FestivalPanel.ShowPad(true));
            _button(btns, "btn_newserver", () => NewServerActive.ShowPad(true));
            _button(btns, "btn_activity", () => UIToolTipManager.Instance.OpenActivity());
            _button(btns, "btn_copymap", () => { pad_CopyMap.ShowPad(true); pad_CopyMap.reflushPageData(0); });
            _button(btns, "btn_crossboss", () => crossServiceHall.ShowPad(true));
            _button(btns, "btn_dice", () => PadPlayCraps.ShowPad(true));
            _button(btns, "btn_map", () => MapPanel.ShowPad(true));
        }
        else if (panel is NewServerActive)
        {
            //页签: 冲榜, 限量领奖, 排行, 阵营排行, 超值礼包(显示方式 1, 2, 3, 4, 9), 各带一页
            NewServerActive kf = (NewServerActive)panel;
            // Display mode per tab, in tab order. The tab number passed is 1-based, and mode and
            // tab are copied so each handler keeps its own pair.
            int[] modes = { 1, 2, 3, 4, 9 };
            kf.Contents = _objects(panel.transform, "Content", modes.Length);
            GameObject[] tabs = _objects(panel.transform, "Tab", modes.Length);
            for (int i = 0; i < modes.Length; i++)
            {
                int mode = modes[i];
                int tab = i + 1;
                UIEventListener.Get(tabs[i]).onClick = (go) => kf.OnClickTab(mode, tab);
            }
            //领取当前活动的奖励(超值礼包页是购买), 关闭
            EventDelegate.Add(kf.giftBuyBtn.onClick, () =>
            {
                // Mode 9 buys with "0"; every other mode claims the current reward with an empty
                // argument.
                if (kf.curType == 9)
                {
                    GameDataManager.lguiNewKfActivityData._onEvtBack("buyShopAct", "0");
                }
                else
                {
                    GameDataManager.lguiNewKfActivityData._onEvtBack("getAwd", string.Empty);
                }
            });
            _button(panel.transform, "btn_close", kf.OnClickClose);
        }
        else if (panel is ClanPanel)
        {
            ClanPanel clan = (ClanPanel)panel;
            //页签: 列表, 申请, 任务, 贡献, 商店, 记录
            string[] tabs = { "ClanList", "ClanApply", "ClanTask", "ClanGongXian", "ClanShop", "ClanLog" };
            // The toggle count comes from the tabs array, so adding a name adds a toggle. All
            // toggles share group 331.
            clan.Toggles = _children<UIToggle>(panel.transform, "tab", tabs.Length);
            for (int i = 0; i < tabs.Length; i++)
            {
                clan.Toggles[i].name = tabs[i];
                clan.Toggles[i].group = 331;
                EventDelegate.Add(clan.Toggles[i].onChange, clan.OnToggleChange);
            }
            //列表项的模板
            clan.clanTemp = _part<clanlist>(panel.transform, "clanTemp");
            // Each list template is hidden right after it is created.
            clan.clanTemp.gameObject.SetActive(false);
            clan.applyTemp = _part<applyListprefab>(panel.transform, "applyTemp");
            clan.applyTemp.gameObject.SetActive(false);
            clan.shopTemp = _part<template_clan_shop>(panel.transform, "shopTemp");
            clan.shopTemp.gameObject.SetActive(false);
            clan.logTemp = _part<clanLog>(panel.transform, "logTemp");
            clan.logTemp.gameObject.SetActive(false);
            //贡献页: 金币/元宝/材料 的加减/最大/输入/捐献, 工资, 升级
            ClanGongXian gx = clan.GongXianPage.AddComponent<ClanGongXian>();
            // ClanGongXian is added to the existing page. Gold, yuanbao and material each get min,
            // plus and max buttons, an input whose onChange is wired, and donate buttons; the page
            // starts hidden.
            Transform g = gx.transform;
            _button(g, "btn_mingold", gx.OnClickMinGold);
            _button(g, "btn_plusgold", gx.OnClickPlusGold);
            _button(g, "btn_maxgold", gx.OnClickMaxGold);
            EventDelegate.Add(gx.gold.onChange, gx.OnInputGoldChange);
            _button(g, "btn_donategold", gx.OnDonationGold);
            _button(g, "btn_donategoldmax", gx.OnDonationGoldMAx);
            _button(g, "btn_donategold100", gx.OnDonationGold100);
            _button(g, "btn_donategold300", gx.OnDonationGold300);
            _button(g, "btn_donategold500", gx.OnDonationGold500);
            _button(g, "btn_minyb", gx.OnClickMinYB);
            _button(g, "btn_plusyb", gx.OnClickPlusYB);
            _button(g, "btn_maxyb", gx.OnClickMaxYB);
            EventDelegate.Add(gx.yb.onChange, gx.OnInputYBChange);
            _button(g, "btn_donateyb", gx.OnDonationYB);
            _button(g, "btn_donateybmax", gx.OnDonationYBMAx);
            _button(g, "btn_minmpl", gx.OnClickMinMPL);
            _button(g, "btn_plusmpl", gx.OnClickPlusMPL);
            _button(g, "btn_maxmpl", gx.OnClickMaxMPL);
            EventDelegate.Add(gx.mpl.onChange, gx.OnInputMPLChange);
            _button(g, "btn_donatempl", gx.OnDonationMPL);
            _button(g, "btn_get", gx.OnClickGet);
            _button(g, "btn_upgrade", gx.OnClickUpgrade);
            clan.GongXianPage.SetActive(false);
            _button(panel.transform, "btn_close", clan.OnClickClose);
        }
        else if (panel is CloakConvertPanel)
        {
            //披风兑换页: 兑换成的披风格子
            Cloakexchange exchange = ((CloakConvertPanel)panel).CloakExchange.AddComponent<Cloakexchange>();
            // The exchange script is added to the existing CloakExchange object, and its item slot
            // is a new child.
            exchange.guibagitem = _part<GuiBagItem>(exchange.transform, "guibagitem");
            //数量减/加/最大, 兑换, 关闭页; 关闭面板
            _button(exchange.transform, "minus", exchange.minus);
            // Count and action buttons are found or created directly under the exchange page.
            _button(exchange.transform, "plus", exchange.plus);
            _button(exchange.transform, "plusToMax", exchange.plusToMax);
            _button(exchange.transform, "ExchangeItem", exchange.ExchangeItem);
            _button(exchange.transform, "Close", exchange.Close);
            _button(panel.transform, "btn_close", ((CloakConvertPanel)panel).OnClickClose);
        }
        else if (panel is Pad_Cloak)
        {
            //外观一览: 4类外观各一行
            Pad_Cloak cloak = (Pad_Cloak)panel;
            // Four info rows, CloakInfoChild0 to CloakInfoChild3, laid out by a UIGridAuto.
            cloak.cloakInfo = _part<ToolCloakInfoTips>(panel.transform, "cloakInfo");
            cloak.cloakInfo.CloakInfoChilds = _children<ToolCloakInfoChildCtr>(cloak.cloakInfo.transform, "CloakInfoChild", 4);
            cloak.cloakInfo.autoGrid = cloak.cloakInfo.gameObject.AddComponent<UIGridAuto>();
            //去披风兑换页, 关闭
            _button(panel.transform, "btn_exchange", () => CloakConvertPanel.ShowPad(true, 1));
            // The exchange button opens the convert panel on its first page.
            _button(panel.transform, "btn_close", ((Pad_Cloak)panel).OnClickClose);
        }
        else if (panel is ActivityHallPanel)
        {
            //参加选中的活动, 关闭
            ActivityHallPanel hall = (ActivityHallPanel)panel;
            // The join button is looked up by its own name directly under the panel.
            _button(panel.transform, hall.JoinIn.name, hall.OnClickJoin);
            _button(panel.transform, "btn_close", hall.OnClickClose);
        }
        else if (panel is CopyEndPanel)
        {
            //奖励格子的模板
            ((CopyEndPanel)panel).templateBg = _part<GuiBagItem>(panel.transform, "templateBg");
            //星星3颗, 爬塔奖励3格; 离开, 下一层
            CopyEndPanel end = (CopyEndPanel)panel;
            // Stars are renamed star0 to star2 (0-based); there are three tower reward slots.
            UISprite[] stars = _children<UISprite>(end.starParent.transform, "star", 3);
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].name = "star" + i;
            }
            _children<GuiBagItem>(end.TowerItemsParent, "TowerItem", 3);
            _button(end.SimplePage.transform, "btn_exit", end.OnClickExit);
            // The tower leave button calls the same OnClickExit as the simple page's exit.
            _button(end.TowerlevelBtn.transform.parent, end.TowerlevelBtn.name, end.OnClickExit);
            _button(end.TowerToNextBtn.transform.parent, end.TowerToNextBtn.name, end.OnClickNextTower);
            //组队页: 4个队友(加门派时, 稍后问对方要不要入帮)
            end.TeamPlayerItems = _children<CopyEndPlayerItem>(end.ZuDuiPage.transform, "TeamPlayerItem", 4);
            // Four teammate rows on the team page.
            foreach (CopyEndPlayerItem item in end.TeamPlayerItems)
            {
                CopyEndPlayerItem mate = item;
                // mate is a per-iteration copy, and its data.cid is read at click time.
                EventDelegate.Add(mate.btnMenPai.AddComponent<UIButton>().onClick, () => end.SendPly_msg60(mate.data.cid));
            }
        }
        else if (panel is Pad_Vip)
        {
            //特权奖励格子的模板
            Pad_Vip vip = (Pad_Vip)panel;
            // The reward template is created; the four buttons are found or created directly under
            // the panel.
            vip.templateBg = _part<GuiBagItem>(panel.transform, "templateBg");
            //领取/购买, 续费, 充值, 关闭
            _button(panel.transform, "btn_buy", vip.OnClickBuy);
            // The close button hides the pad directly, not through a panel method.
            _button(panel.transform, "btn_continue", vip.ContineBuyVip);
            _button(panel.transform, "btn_charge", vip.OnClickCharge);
            _button(panel.transform, "btn_close", () => vip.ShowPad(false));
        }
        else if (panel is FirstRecharge)
        {
            //领取(没充值过时去充值), 关闭
            FirstRecharge first = (FirstRecharge)panel;
            // Receive and close are found or created directly under the panel.
            _button(panel.transform, "btn_receive", first.OnClickReceive);
            _button(panel.transform, "btn_close", first.Close);
        }
        else if (panel is PlayerShopPanel)
        {
            // This panel only gets its close button here.
            _button(panel.transform, "btn_close", ((PlayerShopPanel)panel).OnClickClose);
        }
        else if (panel is Pad_Shop)
        {
            //页签: 热卖, 充值, 特权, 金币; 关闭
            Pad_Shop shop = (Pad_Shop)panel;
            // Tabs are renamed tab1 to tab4 (1-based) and share group 501.
            shop.Toggles = _children<UIToggle>(panel.transform, "tab", 4);
            for (int i = 0; i < shop.Toggles.Length; i++)
            {
                shop.Toggles[i].name = "tab" + (i + 1);
                shop.Toggles[i].group = 501;
                EventDelegate.Add(shop.Toggles[i].onChange, shop.OnClickToggle);
            }
            _button(panel.transform, "btn_close", shop.OnClickClose);
        }
        else if (panel is SkillPanel)
        {
            //三页: 技能, 技能栏设置, 天赋; 关闭按钮
            SkillPanel skill = (SkillPanel)panel;
            // Three pages, Page0 to Page2; the skill list moves under Page0.
            skill.Pages = _objects(panel.transform, "Page", 3);
            skill.SkillList.parent = skill.Pages[0].transform;
            //天赋页: 泰坦技能位(图标, 锁), 选中框, 技能名字和说明
            TaitanSkillPage taitan = skill.Pages[2].AddComponent<TaitanSkillPage>();
            // Talent slots are new nodes named 0, 1 and 2, each with an icon sprite and a lock
            // node. Assigning onClick sends every slot to OnClickSkill.
            for (int i = 0; i < 3; i++)
            {
                GameObject item = _node(taitan.SkillList, i.ToString()).gameObject;
                _children<UISprite>(item.transform, "icon", 1);
                _node(item.transform, "lock");
                UIEventListener.Get(item).onClick = taitan.OnClickSkill;
            }
            taitan.Selects = _objects(taitan.transform, "Select", 3);
            skill.TaitanPage = taitan;
            _button(panel.transform, "btn_close", skill.OnClickClose);
        }
        else if (panel is headsDisplay)
        {
            //头顶信息层一直显示
            panel.gameObject.SetActive(true);
        }
        else if (panel is SystemPanel)
        {
            SystemPanel system = (SystemPanel)panel;
            //画质档位 0-3 同组, 同屏人数滑条, 关闭
            system.SettingLevelToggles = _children<UIToggle>(panel.transform, "SettingLevel", 4);
            // Quality tiers 0 to 3 share group 331. The player-count slider reports through its
            // own onChange.
            foreach (UIToggle tog in system.SettingLevelToggles)
            {
                tog.group = 331;
                EventDelegate.Add(tog.onChange, system.OnToggleSettingLevel);
            }
            EventDelegate.Add(system.showPlayerNum.onChange, system.OnPlayerNumChange);
            _button(panel.transform, "btn_close", system.OnClickClose);
        }
        else if (panel is CopyGuidePanel)
        {
            //修炼副本: 经验道具格子
            PracticeGuide practice = ((CopyGuidePanel)panel).Practice.AddComponent<PracticeGuide>();
            // PracticeGuide is added to the existing Practice object, and its item slot is a new
            // child.
            practice.guibagitem = _part<GuiBagItem>(practice.transform, "guibagitem");
            //各引导的退出
            CopyGuidePanel guide = (CopyGuidePanel)panel;
            // Each handler looks up its guide field at click time, so the field can be filled
            // after this wiring.
            _button(guide.Battle.transform, "btn_exit", () => guide._battleGuide.OnClickExit());
            _button(guide.Fight.transform, "btn_exit", () => guide._fightGuide.OnClickExit());
            _button(guide.Pvp.transform, "btn_exit", () => guide._pvpGuide.OnClickExit());
            _button(guide.Point.transform, "btn_exit", () => guide._pointGuide.OnClickExit());
            _button(guide.Practice.transform, "btn_exit", () => guide._practiceGuide.OnClickExit());
            _button(guide.Treasure.transform, "btn_exit", () => guide._getTreasureGuild.OnClickExit());
            _button(guide.CrossBoss.transform, "btn_exit", () => guide._crossBossGuide.OnClickExit());
            _button(guide.ClanWar.transform, "btn_exit", () => guide._clanWarGuide.OnClickExit());
            _button(guide.Marry.transform, "btn_exit", () => guide._marryGuide.OnClickExit());
            //爬塔和普通副本没有自己的退出: 和其他引导一样确认后离开
            EventDelegate.Callback quit = () => UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "quitCurLvl"), () => GameDataManager.levelData.OutLevel(), null, true, "确 定", "取 消");
            // Simple and tower levels share one handler: a confirm dialog whose OK leaves the
            // level, with no cancel action.
            _button(guide.Simple.transform, "btn_exit", quit);
            _button(guide.Tower.transform, "btn_exit", quit);
        }
        //邮件, 好友, 设置三个界面的侧边页签, 当前界面的页签是选中的样子
        if (panel is mailPanel || panel is FriendPanel || panel is SystemPanel)
        {
            // Runs after the type branch for all three panels. The conditional marks only the
            // current panel's tab with the selected sprite.
            MFSJumpCtr jump = _part<MFSJumpCtr>(panel.transform, "MFSJumpCtr");
            _button(jump.transform, "mail", jump.JumpToMail);
            _button(jump.transform, "friend", jump.JumpToFriend);
            _button(jump.transform, "setting", jump.JumpToSetting);
            (panel is mailPanel ? jump.mail : panel is FriendPanel ? jump.friend : jump.setting).spriteName = "侧边按钮1";
        }
        //设置: 换角色回到选角, 登出回到登录界面
        if (panel is SystemPanel)
        {
            // Changing role runs the change-role coroutine on the SystemManager instance with
            // siginLevel.
            _button(panel.transform, "btn_changerole", () => SystemManager.instance.StartCoroutine(SystemManager.instance.OnClickChangeRole(SystemManager.siginLevel)));
            _button(panel.transform, "btn_logout", () =>
            {
                // The SDK logout gets a callback that clears the server list and runs the same
                // change-role coroutine. The stored credentials are overwritten before
                // OnClickLogout is called.
                PlatformSdkManager.Instance.Connector.Logout(() =>
                {
                    SystemManager.serverList.Clear();
                    SystemManager.instance.StartCoroutine(SystemManager.instance.OnClickChangeRole(SystemManager.siginLevel));
                });
                SystemManager.Username = "getlist";
                SystemManager.Password = "getlist";
                PlatformSdkManager.Instance.OnClickLogout();
            });
        }
    }

    /// <summary>
    /// 技能栏上的一个技能位: 按钮(图标, 锁, 锁底, 锁文字, 可解锁动画)
    /// </summary>
    private static SkillBtnContainer _skillBtn(Transform parent, string name, int pos)
    {
        // A plain container gathers the button's pieces. The GameObject takes the given name, and
        // both the container and its cooldown component get the same pos.
        SkillBtnContainer btn = new SkillBtnContainer();
        btn.skillPos = pos;
        btn.skillGo = new GameObject(name);
        btn.skillGo.transform.parent = parent;
        btn.skillbtn = btn.skillGo.AddComponent<SkillBtn>();
        btn.skillicon = _children<UISprite>(btn.skillGo.transform, "skillicon", 1)[0];
        btn.skillLock = _objects(btn.skillGo.transform, "skillLock", 1)[0];
        btn.skillLock.AddComponent<UISprite>();
        btn.lockbg = _children<UISprite>(btn.skillGo.transform, "lockbg", 1)[0];
        btn.locklable = _children<UILabel>(btn.skillLock.transform, "locklable", 1)[0];
        new GameObject("Sprite").transform.parent = btn.locklable.transform;
        btn.canunlockAnimation = _children<UISprite>(btn.skillGo.transform, "canunlockAnimation", 1)[0];
        btn.canunlockAnimation.gameObject.AddComponent<UISpriteAnimation>();
        btn.canunlockAnimation.gameObject.SetActive(false);
        //冷却遮罩和剩余秒数
        SkillCoolDownCom cd = btn.skillGo.AddComponent<SkillCoolDownCom>();
        // The cooldown component shares the slot's pos, and its mask starts hidden.
        cd.skillPos = pos;
        cd.cdMask.gameObject.SetActive(false);
        return btn;
    }

    /// <summary>
    /// 预设里的一个按钮: 点击时调用它的处理
    /// </summary>
    private static GameObject _button(Transform parent, string name, EventDelegate.Callback handler)
    {
        // Transform.Find checks only direct children (or an explicit path), so a button deeper in
        // the tree is not found and a new empty node is made instead.
        Transform t = parent.Find(name);
        GameObject go = t != null ? t.gameObject : _node(parent, name).gameObject;
        // An existing UIButton is reused, so several _button calls on one object all add to the
        // same onClick list.
        UIButton btn = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
        EventDelegate.Add(btn.onClick, handler);
        return go;
    }

    /// <summary>
    /// 列表项模板里的按钮: 点击时向目标(空时自己)发消息, 复制出的列表项调用自己的
    /// </summary>
    private static void _message(GameObject go, GameObject target, string functionName)
    {
        UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
        Destroy(msg.target);
        msg.target = target ?? go;
        msg.functionName = functionName;
    }

    /// <summary>
    /// 面板预设里按名字找的一个节点
    /// </summary>
    private static Transform _node(Transform parent, string name)
    {
        // Always creates a new empty child and never searches, so calling it twice with one name
        // gives two siblings.
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go.transform;
    }

    /// <summary>
    /// 面板预设里的一组节点
    /// </summary>
    private static GameObject[] _objects(Transform parent, string name, int count)
    {
        GameObject[] arr = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Names are name plus a 0-based index, such as Tab0 to Tab4.
            arr[i] = new GameObject(name + i);
            arr[i].transform.parent = parent;
        }
        return arr;
    }

    /// <summary>
    /// 预设里带着自己控件的一个部件, 按字段名命名
    /// </summary>
    private static T _part<T>(Transform parent, string name) where T : MonoBehaviour
    {
        // _children names the object name plus 0; the rename makes it exactly name.
        T part = _children<T>(parent, name, 1)[0];
        part.name = name;
        return part;
    }

    /// <summary>
    /// 面板预设里的一组列表项
    /// </summary>
    private static T[] _children<T>(Transform parent, string name, int count) where T : MonoBehaviour
    {
        T[] arr = new T[count];
        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject(name + i);
            go.transform.parent = parent;
            // Each object gets a fresh component, and the array keeps creation order.
            arr[i] = go.AddComponent<T>();
        }
        return arr;
    }

    /// <summary>
    /// Reading any of these properties builds its panel through _getPanel, so reading one alone
    /// creates the panel.
    /// </summary>
    public static ActivityHallPanel ActivityHallPanel { get { return _getPanel(ref _activityHallPanel); } }
    public static BagPad BagPanel { get { return _getPanel(ref _bagPanel); } }
    public static chattingroomPanel chattingroomPanel { get { return _getPanel(ref _chattingroomPanel); } }
    public static ClanPanel ClanPanel { get { return _getPanel(ref _clanPanel); } }
    public static CloakConvertPanel CloakConvertPanel { get { return _getPanel(ref _cloakConvertPanel); } }
    public static ComposePanel ComposePanel { get { return _getPanel(ref _composePanel); } }
    public static CopyEndPanel CopyEndPanel { get { return _getPanel(ref _copyEndPanel); } }
    public static CopyGuidePanel CopyGuidePanel { get { return _getPanel(ref _copyGuidePanel); } }
    public static crossServiceHall crossServiceHall { get { return _getPanel(ref _crossServiceHall); } }
    public static CutscenePad CutscenePad { get { return _getPanel(ref _cutscenePad); } }
    public static ExperiencePanel ExperiencePanel { get { return _getPanel(ref _experiencePanel); } }
    public static Pad_FestivalActive FestivalPanel { get { return _getPanel(ref _festivalPanel); } }
    public static ForgePanel ForgePanel { get { return _getPanel(ref _forgePanel); } }
    public static FriendPanel FriendPanel { get { return _getPanel(ref _friendPanel); } }
    public static GetItmSuccess GetItmSuccessPanel { get { return _getPanel(ref _getItmSuccessPanel); } }
    public static GetTreasure GetTreasure { get { return _getPanel(ref _getTreasure); } }
    public static headsDisplay headsDisplay { get { return _getPanel(ref _headsDisplay); } }
    public static mailPanel MailPanel { get { return _getPanel(ref _mailPanel); } }
    public static MainGUIPanel MainGUIPanel { get { return _getPanel(ref _mainGUIPanel); } }
    public static MapPanel MapPanel { get { return _getPanel(ref _mapPanel); } }
    public static MarryPanel MarryPanel { get { return _getPanel(ref _marryPanel); } }
    public static NewServerActive NewServerActive { get { return _getPanel(ref _newServerActive); } }
    public static NpcPanel NpcPanel { get { return _getPanel(ref _npcPanel); } }
    public static Pad_CopyMap pad_CopyMap { get { return _getPanel(ref _pad_CopyMap); } }
    public static Pad_Cloak PadCloak { get { return _getPanel(ref _padCloak); } }
    public static Pad_GiftBag PadGiftBad { get { return _getPanel(ref _padGiftBad); } }
    public static PlayCrapsPanel PadPlayCraps { get { return _getPanel(ref _padPlayCraps); } }
    public static Pad_SceneName PadSceneName { get { return _getPanel(ref _padSceneName); } }
    public static Pad_Shop PadShop { get { return _getPanel(ref _padShop); } }
    public static Pad_Vip PadVip { get { return _getPanel(ref _padVip); } }
    public static FirstRecharge FirstRecharge { get { return _getPanel(ref _firstRecharge); } }
    public static PlayerShopPanel PlayerShopPanel { get { return _getPanel(ref _playerShopPanel); } }
    public static RoleInfoPanel RoleInfoPanel { get { return _getPanel(ref _roleInfoPanel); } }
    public static GUIScriptEnter ScriptEnter { get { return _getPanel(ref _scriptEnter); } }
    public static SkillPanel SkillPanel { get { return _getPanel(ref _skillPanel); } }
    public static SystemPanel SystemPanel { get { return _getPanel(ref _systemPanel); } }
    public static TaskPanel TaskPanel { get { return _getPanel(ref _taskPanel); } }
    public static TeamConfirm TeamConfirm { get { return _getPanel(ref _teamConfirm); } }
    public static TeamScript Teampanel { get { return _getPanel(ref _teampanel); } }
    public static TradPanel TradPanel { get { return _getPanel(ref _tradPanel); } }
    public static TutorialPad TutorialPad { get { return _getPanel(ref _tutorialPad); } }
    public static WuxunPanel WuxunPanel { get { return _getPanel(ref _wuxunPanel); } }
    public static UIEffectManager effectManager { get { return _getPanel(ref _effectManager); } }

    /// <summary>
    /// 打开/关闭一个窗口
    /// </summary>
    public static void OpenWindow(open_window_type type, bool isShow)
    {
        // Types not listed here leave every window as it is.
        switch (type)
        {
            case open_window_type.MainGUIPanel:
                MainGUIPanel.ShowPad(isShow);
                break;
            case open_window_type.NPCPanel:
                NpcPanel.ShowPad(isShow);
                break;
            case open_window_type.ShopPanel:
                PadShop.ShowPad(isShow);
                break;
            case open_window_type.PlayerShopPanel:
                PlayerShopPanel.ShowPad(isShow);
                break;
        }
    }

    /// <summary>
    /// 加载图标到精灵上
    /// </summary>
    public void _LoadTexture(string iconName, UISprite sprite)
    {
        if (sprite == null || string.IsNullOrEmpty(iconName))
        {
            return;
        }
        // On the first call the atlas may still be loading. The sprite then keeps its current
        // atlas but still gets the new sprite name.
        UIAtlas atlas = GetPreloadedAtlas("AllIcon_Atlas");
        if (atlas != null)
        {
            sprite.atlas = atlas;
        }
        sprite.spriteName = iconName;
    }

    /// <summary>
    /// 系统是否已开放(按openui配置的开放等级)
    /// </summary>
    public bool CheckSystemOpened(string name)
    {
        // With no character info, every system counts as closed. Otherwise, with a limit of 30,
        // level 30 is open and level 29 is not.
        if (PlayerManager.characterInfo == null)
        {
            return false;
        }
        uint lvl = LoadConfigManager.clientGeneralConfig.getLimitLvlByName(name);
        return PlayerManager.characterInfo.level >= lvl;
    }

    /// <summary>
    /// 取已预加载的图集; 还没加载时开始加载, 加载完后再取得到
    /// </summary>
    public UIAtlas GetPreloadedAtlas(string atlasName)
    {
        // Keys are lower-cased, so names that differ only in case share one entry.
        string key = atlasName.ToLower();
        UIAtlas atlas;
        if (_preloadedAtlas.TryGetValue(key, out atlas))
        {
            return atlas;
        }
        if (LuaPanelManager.Instance != null)
        {
            // A null placeholder is stored before the load starts, so later calls find the key and
            // return null without starting a second load.
            _preloadedAtlas[key] = null;
            StartCoroutine(LuaPanelManager.Instance.LoadAtlas<UIAtlas>(key, (obj) =>
            {
                _preloadedAtlas[key] = obj;
            }));
        }
        // Returns null on the first call and while loading. Without LuaPanelManager nothing is
        // stored, so the next call tries again.
        return null;
    }
}
