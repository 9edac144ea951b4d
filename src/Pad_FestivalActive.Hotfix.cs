/*
 * Drives an eight-tab festival activity panel. Tab clicks show one of six content panes and send a
 * data request through GameDataManager.lguiNewKfActivityData. Replies come back through
 * InitFestivalContent, SetFestivalOverTime and setTotalConsume, which fill the pane for
 * CurrentFesIndex and set CurrentRunningStatus. A once-per-second invoke, RunningPerSecond, then
 * updates that pane's countdown text using TimeGone, the seconds since the last reply. OnEnable
 * binds the handlers, shows tab 0 and starts the tick; OnDisable unloads every texture recorded in
 * loadedTextureNames and stops the tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pad_FestivalActive : PadBase
{
    public UITexture MainBg;
    private bool isInit;
    /// <summary>
    /// One flag per left tab, indexed like LeftButton: 1 shows the tab, and CheckRedPoints reads it
    /// to decide which requests to send. InitOpenStatus restores these defaults on every enable.
    /// </summary>
    private int[] FesOpenStatus = new int[] { 1, 1, 0, 0, 0, 1, 1, 1 };
    /// <summary>
    /// One red-dot flag per tab, written only through SetRedTable, which takes a 1-based index.
    /// </summary>
    private int[] redTable = new int[8];
    public GameObject[] Contents;
    public UIGrid leftBtnGrid;
    public UISprite[] LeftButton;
    public GameObject[] LeftButtonRed;
    public Transform LeftButtonFrame;
    /// <summary>
    /// Seconds counted by RunningPerSecond since the last reply or deadline update.
    /// InitFestivalContent, SetFestivalOverTime and OnDisable reset it to 0, and every countdown
    /// subtracts it from its goal value.
    /// </summary>
    private int TimeGone;
    /// <summary>
    /// Selected tab, 0 to 7. InitFestivalContent, RefreshFestival and Content5GetBtnClick use it to
    /// pick their branch.
    /// </summary>
    private int CurrentFesIndex;
    /// <summary>
    /// Selects the RunningPerSecond branch: 0 for content 1, 1 for content 2, and 5 or 6 for
    /// content 5. It is -1 after OnDisable. InitContent5 can also set 4, which the tick does not
    /// handle.
    /// </summary>
    private int CurrentRunningStatus = -1;
    private int totalConsumeYb;
    public UILabel Content1_TimeLabel;
    public UITexture Content1_Texture;
    public GameObject[] Content1_Obj;
    public UIButton[] Content1_GetBtn;
    public UIScrollView Content1_ScrollView;
    /// <summary>
    /// Remaining seconds for content 1 at the moment SetFestivalOverTime stored it, clamped to at
    /// least 0.
    /// </summary>
    private int Conetnt1GoalTime;
    /// <summary>
    /// Names passed to LuaHelper.LoadTexture whose load returned a texture, each stored once, so
    /// OnDisable unloads each of them exactly once.
    /// </summary>
    private List<string> loadedTextureNames = new List<string>();
    private List<int> Content2_Msg = new List<int>();
    /// <summary>
    /// One entry per content-2 row that is neither claimable nor claimed. RunningPerSecond counts
    /// these entries down.
    /// </summary>
    private List<Content2Data> Content2TimeObj = new List<Content2Data>();
    public UITexture Content2_Texture;
    public UILabel Content2_TimeLabel;
    public UIButton Content2_GetButton;
    public UIScrollView Content2_ScrollView;
    public UILabel[] Content2_OnLineLabel;
    public UILabel[] Content2_OnLineTimeLabel;
    public GuiBagItem[] Content2_Items;
    public GameObject Content2_leftArrow;
    public GameObject Content2_rightArrow;
    public UIButton[] Content3_GetBtn;
    public UILabel[] Content3_GetBtnLabel;
    public UITexture Content3_Texture;
    public UILabel Content3_TimeLabel;
    public GameObject[] Content3_Obj;
    public UILabel[] Content3_Title;
    /// <summary>
    /// Rebuilt in initGO, so that entry i holds the reward slots under Content3_Obj[i].
    /// </summary>
    public List<GuiBagItem[]> Content3_Item = new List<GuiBagItem[]>();
    public UIButton Content4_Button;
    public UITexture Content4_Texture;
    public UITexture Content4_TextureBig;
    public UILabel Content4_Tips;
    public GuiBagItem[] Content4_Items;
    public UIButton[] Content5_GetBtn;
    /// <summary>
    /// Card messages and plain status list from the last InitFestivalContent call. InitContent5 and
    /// Content5GetBtnClick read them.
    /// </summary>
    private List<msg_cards> Content5_Msg = new List<msg_cards>();
    private List<int> Content5_MsgInt = new List<int>();
    public GameObject[] Content5_Obj;
    public UITexture Content5_Texture;
    public UILabel Content5_TitleLabel;
    public UILabel[] Content5_Title;
    public GameObject[] Content5_YBObj;
    public List<GuiBagItem[]> Content5_Item = new List<GuiBagItem[]>();
    public UILabel Content5_TimeLabel;
    public UITexture Content6_Texture;
    public UITexture Content6_TextureBig;
    /// <summary>
    /// Stored unclamped and only printed by RunningPerSecond, not counted down.
    /// </summary>
    private int Conetnt6GoalTime;
    private int Conetnt7GoalTime;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Does nothing while the panel is inactive. With the default FesOpenStatus, entry 2 is 0, so
    /// only the requests gated by entries 1, 6 and 7 are sent.
    /// </summary>
    public void CheckRedPoints()
    {
        if (gameObject.activeSelf)
        {
            if (FesOpenStatus[1] == 1)
            {
                GameDataManager.lguiNewKfActivityData.SendTitleMessage(100u, "awdact", 21);
            }
            if (FesOpenStatus[2] == 1)
            {
                GameDataManager.lguiNewKfActivityData.SendTitleMessage(101u, "awdact", 41);
            }
            if (FesOpenStatus[6] == 1)
            {
                GameDataManager.lguiNewKfActivityData.SendTitleMessage(103u, "awdact", 1);
            }
            if (FesOpenStatus[7] == 1)
            {
                GameDataManager.lguiNewKfActivityData.SendTitleMessage(102u, "awdact", 51);
            }
        }
    }

    /// <summary>
    /// Converts the 1-based index, so index 2 writes redTable[1]. The main panel dot 11 ends up on
    /// when any flag is 1. LeftButtonRed needs at least eight entries, because the loop covers all
    /// of redTable.
    /// </summary>
    public void SetRedTable(int index, int value)
    {
        redTable[index - 1] = value;
        // Turned off first so that the dot goes out when no flag is 1. The loop below turns it
        // back on for any set flag.
        GUIManager.MainGUIPanel.RedBack(false, 11);
        for (int i = 0; i < redTable.Length; i++)
        {
            if (redTable[i] == 1)
            {
                GUIManager.MainGUIPanel.RedBack(true, 11);
            }
            // Tab markers are only touched while the panel is active. The global dot above still
            // updates when the panel is hidden.
            if (gameObject.activeSelf)
            {
                LeftButtonRed[i].SetActive(redTable[i] == 1);
            }
        }
    }

    public void InitOpenStatus()
    {
        // Builds a fresh array instead of editing the old one, so the visibility applied in
        // OnEnable always starts from these defaults.
        FesOpenStatus = new int[] { 1, 1, 0, 0, 0, 1, 1, 1 };
    }

    /// <summary>
    /// The order matters. Handlers are bound, statuses reset, tabs shown or hidden, the grid
    /// repositioned after that toggling, and tab 0 selected, which also sends its request. Only
    /// then does the tick restart.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        initGO();
        InitOpenStatus();
        // The name is recorded only when a texture came back, so OnDisable never unloads a name
        // that failed to load.
        LuaHelper.LoadTexture("uibg2", tex =>
        {
            if (tex != null)
            {
                MainBg.mainTexture = tex;
                if (!loadedTextureNames.Contains("uibg2"))
                {
                    loadedTextureNames.Add("uibg2");
                }
            }
        });
        for (int i = 0; i < LeftButton.Length; i++)
        {
            LeftButton[i].gameObject.SetActive(FesOpenStatus[i] == 1);
        }
        // Runs after the tabs are toggled so that the grid closes the gaps left by hidden tabs.
        leftBtnGrid.Reposition();
        FestivalClick(0);
        // Cancelled before restarting so that a second enable cannot leave two ticks running,
        // which would advance TimeGone twice per second.
        if (IsInvoking("RunningPerSecond"))
        {
            CancelInvoke("RunningPerSecond");
        }
        InvokeRepeating("RunningPerSecond", 0.12f, 1f);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        for (int i = 0; i < loadedTextureNames.Count; i++)
        {
            LuaHelper.UnloadObject(loadedTextureNames[i], false);
        }
        loadedTextureNames.Clear();
        // Stops every Invoke on this behaviour. The reset status and counter below make the next
        // enable start with no countdown.
        CancelInvoke();
        CurrentRunningStatus = -1;
        TimeGone = 0;
    }

    /// <summary>
    /// Called on every enable. AddClick and AddDrag assign the listener delegate rather than add to
    /// it, so repeated calls replace the handlers instead of stacking them. Expects eight
    /// LeftButton entries and seven entries in each of Content1_GetBtn, Content3_GetBtn and
    /// Content5_GetBtn.
    /// </summary>
    public void initGO()
    {
        AddClick(transform.FindChild("LeftUp/Title/Close").gameObject, () => ShowPad(false));
        AddClick(LeftButton[0].gameObject, () => FestivalClick(0));
        AddClick(LeftButton[1].gameObject, () => FestivalClick(1));
        AddClick(LeftButton[2].gameObject, () => FestivalClick(2));
        AddClick(LeftButton[3].gameObject, () => FestivalClick(3));
        AddClick(LeftButton[4].gameObject, () => FestivalClick(4));
        AddClick(LeftButton[5].gameObject, () => FestivalClick(5));
        AddClick(LeftButton[6].gameObject, () => FestivalClick(6));
        AddClick(LeftButton[7].gameObject, () => FestivalClick(7));
        AddClick(Content1_GetBtn[0].gameObject, () => Content1GetBtnClick(0));
        AddClick(Content1_GetBtn[1].gameObject, () => Content1GetBtnClick(1));
        AddClick(Content1_GetBtn[2].gameObject, () => Content1GetBtnClick(2));
        AddClick(Content1_GetBtn[3].gameObject, () => Content1GetBtnClick(3));
        AddClick(Content1_GetBtn[4].gameObject, () => Content1GetBtnClick(4));
        AddClick(Content1_GetBtn[5].gameObject, () => Content1GetBtnClick(5));
        AddClick(Content1_GetBtn[6].gameObject, () => Content1GetBtnClick(6));
        // Dragging any of the four card pages re-evaluates the content-2 arrows as the scroll view
        // moves.
        AddDrag(Contents[1].transform.FindChild("CardsContent/01").gameObject, checkPos);
        AddDrag(Contents[1].transform.FindChild("CardsContent/02").gameObject, checkPos);
        AddDrag(Contents[1].transform.FindChild("CardsContent/03").gameObject, checkPos);
        AddDrag(Contents[1].transform.FindChild("CardsContent/04").gameObject, checkPos);
        AddClick(Content2_GetButton.gameObject, Content2GetBtnClick);
        // Cleared before rebuilding so that repeated enables do not append duplicate rows.
        Content3_Item.Clear();
        for (int i = 0; i < Content3_Obj.Length; i++)
        {
            Transform itemRoot = Content3_Obj[i].transform.FindChild("Item");
            GuiBagItem[] items = itemRoot.GetComponentsInChildren<GuiBagItem>();
            Content3_Item.Add(items);
        }
        AddClick(Content3_GetBtn[0].gameObject, () => Content3GetBtnClick(0));
        AddClick(Content3_GetBtn[1].gameObject, () => Content3GetBtnClick(1));
        AddClick(Content3_GetBtn[2].gameObject, () => Content3GetBtnClick(2));
        AddClick(Content3_GetBtn[3].gameObject, () => Content3GetBtnClick(3));
        AddClick(Content3_GetBtn[4].gameObject, () => Content3GetBtnClick(4));
        AddClick(Content3_GetBtn[5].gameObject, () => Content3GetBtnClick(5));
        AddClick(Content3_GetBtn[6].gameObject, () => Content3GetBtnClick(6));
        AddClick(Content4_Button.gameObject, Content4GetBtnClick);
        Content5_Item.Clear();
        for (int i = 0; i < Content5_Obj.Length; i++)
        {
            Transform itemRoot = Content5_Obj[i].transform.FindChild("Item");
            GuiBagItem[] items = itemRoot.GetComponentsInChildren<GuiBagItem>();
            Content5_Item.Add(items);
        }
        AddClick(Content5_GetBtn[0].gameObject, () => Content5GetBtnClick(0));
        AddClick(Content5_GetBtn[1].gameObject, () => Content5GetBtnClick(1));
        AddClick(Content5_GetBtn[2].gameObject, () => Content5GetBtnClick(2));
        AddClick(Content5_GetBtn[3].gameObject, () => Content5GetBtnClick(3));
        AddClick(Content5_GetBtn[4].gameObject, () => Content5GetBtnClick(4));
        AddClick(Content5_GetBtn[5].gameObject, () => Content5GetBtnClick(5));
        AddClick(Content5_GetBtn[6].gameObject, () => Content5GetBtnClick(6));
    }

    public void Content3GetBtnClick(int index)
    {
    }

    /// <summary>
    /// Reads the map position from the first type-5 database row and asks the activity data to move
    /// there. An empty result throws on datas[0].
    /// </summary>
    public void Content4GetBtnClick()
    {
        FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(5);
        GameDataManager.lguiNewKfActivityData.GotoPos(datas[0].mapID, datas[0].posX, datas[0].posY);
    }

    /// <summary>
    /// The branch depends on the selected tab. Tab 5 sends "get" with the tp of the matching card
    /// message. Tab 6 sends claim id index + 51 with that row's awdid, so index 2 gives
    /// "53,1,&lt;awdid&gt;". Any other tab does nothing.
    /// </summary>
    public void Content5GetBtnClick(int index)
    {
        if (CurrentFesIndex == 5)
        {
            GameDataManager.lguiNewKfActivityData.evtCallBack("get", (int)Content5_Msg[index].tp);
        }
        else if (CurrentFesIndex == 6)
        {
            FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(7);
            GameDataManager.lguiNewKfActivityData._onEvtBack("Active_Festival_Title", (index + 51) + ",1," + datas[index].awdid);
        }
    }

    /// <summary>
    /// Replaces the drag handler and ignores the drag delta. When no listener is returned, it logs
    /// and leaves the object unbound.
    /// </summary>
    public void AddDrag(GameObject go, Action ac)
    {
        UIEventListener listener = UIEventListener.Get(go);
        if (listener == null)
        {
            Debug.LogError("there is no UIEventListener on " + go.name);
            return;
        }
        listener.onDrag = (o, delta) => ac();
    }

    /// <summary>
    /// Replaces the click handler. The click sound plays on every click, even when action is null.
    /// </summary>
    public static void AddClick(GameObject go, Action action)
    {
        UIEventListener listener = UIEventListener.Get(go);
        if (listener == null)
        {
            Debug.LogError("there is no UIEventListener on " + go.name);
            return;
        }
        listener.onClick = o =>
        {
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
            if (action != null)
            {
                action();
            }
        };
    }

    /// <summary>
    /// Tabs 0 to 4 each own Contents[i], tabs 5 and 6 share Contents[4], and tab 7 uses
    /// Contents[5]. The selected button gets the highlighted sprite and the frame.
    /// </summary>
    public void FestivalClick(int index)
    {
        for (int i = 0; i < LeftButton.Length; i++)
        {
            if (i == index)
            {
                LeftButton[i].spriteName = "选中红色标签";
                // The frame is re-parented under the selected button and placed 3 units up in
                // local space, so it follows that button.
                LeftButtonFrame.parent = LeftButton[i].transform;
                LeftButtonFrame.localPosition = new Vector3(0f, 3f, 0f);
                if (i == 5 || i == 6)
                {
                    Contents[4].SetActive(true);
                }
                else if (i == 7)
                {
                    Contents[5].SetActive(true);
                }
                else
                {
                    Contents[i].SetActive(true);
                }
            }
            else
            {
                LeftButton[i].spriteName = "未选中黄色标签";
                // When tab 5 is selected, the later i = 6 pass hides the shared Contents[4] again.
                // The index 5 and 6 branches after the loop re-show it.
                if (i == 5 || i == 6)
                {
                    Contents[4].SetActive(false);
                }
                else if (i == 7)
                {
                    Contents[5].SetActive(false);
                }
                else
                {
                    Contents[i].SetActive(false);
                }
            }
        }
        // Stored before the request goes out so that the reply, routed through
        // InitFestivalContent, fills the new tab.
        CurrentFesIndex = index;
        // Tabs 0, 1, 5 and 6 send a title request, and tabs 2 to 4 send "onRadio" with 1, 4 and 2.
        // Tab 7 only loads its two images and sends nothing.
        if (index == 0)
        {
            GameDataManager.lguiNewKfActivityData.SendTitleMessage(100u, "awdact", 21);
        }
        else if (index == 1)
        {
            GameDataManager.lguiNewKfActivityData.SendTitleMessage(101u, "awdact", 41);
        }
        else if (index == 2)
        {
            GameDataManager.lguiNewKfActivityData.evtCallBack("onRadio", 1);
        }
        else if (index == 3)
        {
            GameDataManager.lguiNewKfActivityData.evtCallBack("onRadio", 4);
        }
        else if (index == 4)
        {
            GameDataManager.lguiNewKfActivityData.evtCallBack("onRadio", 2);
        }
        else if (index == 5)
        {
            Contents[4].SetActive(true);
            GameDataManager.lguiNewKfActivityData.SendTitleMessage(103u, "awdact", 1);
        }
        else if (index == 6)
        {
            Contents[4].SetActive(true);
            GameDataManager.lguiNewKfActivityData.SendTitleMessage(102u, "awdact", 51);
        }
        else if (index == 7)
        {
            LoadTextrue(Content6_Texture, "fes_xshlsmall");
            LoadTextrue(Content6_TextureBig, "fes_xshlbig");
        }
    }

    /// <summary>
    /// Re-sends the current tab's request without touching tab sprites, the frame or pane
    /// visibility, apart from re-showing Contents[4] for tabs 5 and 6.
    /// </summary>
    public void RefreshFestival()
    {
        if (CurrentFesIndex == 0)
        {
            GameDataManager.lguiNewKfActivityData.SendTitleMessage(100u, "awdact", 21);
        }
        else if (CurrentFesIndex == 1)
        {
            GameDataManager.lguiNewKfActivityData.SendTitleMessage(101u, "awdact", 41);
        }
        else if (CurrentFesIndex == 2)
        {
            GameDataManager.lguiNewKfActivityData.evtCallBack("onRadio", 1);
        }
        else if (CurrentFesIndex == 3)
        {
            GameDataManager.lguiNewKfActivityData.evtCallBack("onRadio", 4);
        }
        else if (CurrentFesIndex == 4)
        {
            GameDataManager.lguiNewKfActivityData.evtCallBack("onRadio", 2);
        }
        else if (CurrentFesIndex == 5)
        {
            Contents[4].SetActive(true);
            GameDataManager.lguiNewKfActivityData.SendTitleMessage(103u, "awdact", 1);
        }
        else if (CurrentFesIndex == 6)
        {
            Contents[4].SetActive(true);
            GameDataManager.lguiNewKfActivityData.SendTitleMessage(102u, "awdact", 51);
        }
        else if (CurrentFesIndex == 7)
        {
            LoadTextrue(Content6_Texture, "fes_xshlsmall");
            LoadTextrue(Content6_TextureBig, "fes_xshlbig");
        }
    }

    /// <summary>
    /// Both lists are stored before dispatch, because InitContent5 reads them from the fields. Tabs
    /// 4 to 6 pass their own index as openType. Tab 7 fills nothing here.
    /// </summary>
    public void InitFestivalContent(List<int> msg, List<msg_cards> msg_card)
    {
        Content5_Msg = msg_card;
        Content5_MsgInt = msg;
        if (CurrentFesIndex == 0)
        {
            InitContent1(msg);
        }
        else if (CurrentFesIndex == 1)
        {
            InitContent2(msg);
        }
        else if (CurrentFesIndex == 2)
        {
            InitContent3(msg);
        }
        else if (CurrentFesIndex == 3)
        {
            InitContent4(msg);
        }
        else if (CurrentFesIndex == 4)
        {
            InitContent5(4);
        }
        else if (CurrentFesIndex == 5)
        {
            InitContent5(5);
        }
        else if (CurrentFesIndex == 6)
        {
            InitContent5(6);
        }
        // Reset after filling so that countdowns measure from this reply. For tab 5, InitContent5
        // has already reset it once through SetFestivalOverTime.
        TimeGone = 0;
    }

    /// <summary>
    /// Indices 1 and 7 clamp a negative deadline to 0, for example -5 becomes 0. Index 6 is stored
    /// as given. Any other index only resets TimeGone.
    /// </summary>
    public void SetFestivalOverTime(int index, int overTime)
    {
        if (index == 1)
        {
            Conetnt1GoalTime = overTime >= 0 ? overTime : 0;
        }
        else if (index == 6)
        {
            Conetnt6GoalTime = overTime;
        }
        else if (index == 7)
        {
            Conetnt7GoalTime = overTime >= 0 ? overTime : 0;
        }
        TimeGone = 0;
    }

    public void setTotalConsume(int total)
    {
        totalConsumeYb = total;
    }

    /// <summary>
    /// Returns without change when the panel is inactive or the status list is null or empty. Rows
    /// are shown only where both a type-1 database row and a status exist. Status 1 enables the
    /// button, and status 2 selects the second button label.
    /// </summary>
    public void InitContent1(List<int> msg)
    {
        if (!gameObject.activeSelf || msg == null || msg.Count == 0)
        {
            return;
        }
        LoadTextrue(Content1_Texture, "Fes_lxdl");
        for (int i = 0; i < Content1_Obj.Length; i++)
        {
            Content1_Obj[i].SetActive(false);
        }
        FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(1);
        int firstAvailable = -1;
        for (int i = 0; i < datas.Length; i++)
        {
            if (i < msg.Count)
            {
                Content1_Obj[i].SetActive(true);
                Content1_Obj[i].GetComponentInChildren<UILabel>().text = datas[i].title;
                // Each of the four reward slots is hidden when its item id is 0. Otherwise it
                // shows the item and its count from the database row.
                GuiBagItem item1 = Content1_Obj[i].transform.FindChild("Item/01:GuiBagItem").GetComponent<GuiBagItem>();
                if (datas[i].item1Id != 0)
                {
                    item1.gameObject.SetActive(true);
                    item1.SetValue(datas[i].item1Id);
                    item1.ShowSpecialNum(datas[i].item1Numb.ToString());
                }
                else
                {
                    item1.gameObject.SetActive(false);
                }
                GuiBagItem item2 = Content1_Obj[i].transform.FindChild("Item/02:GuiBagItem").GetComponent<GuiBagItem>();
                if (datas[i].item2Id != 0)
                {
                    item2.gameObject.SetActive(true);
                    item2.SetValue(datas[i].item2Id);
                    item2.ShowSpecialNum(datas[i].item2Numb.ToString());
                }
                else
                {
                    item2.gameObject.SetActive(false);
                }
                GuiBagItem item3 = Content1_Obj[i].transform.FindChild("Item/03:GuiBagItem").GetComponent<GuiBagItem>();
                if (datas[i].item3Id != 0)
                {
                    item3.gameObject.SetActive(true);
                    item3.SetValue(datas[i].item3Id);
                    item3.ShowSpecialNum(datas[i].item3Numb.ToString());
                }
                else
                {
                    item3.gameObject.SetActive(false);
                }
                GuiBagItem item4 = Content1_Obj[i].transform.FindChild("Item/04:GuiBagItem").GetComponent<GuiBagItem>();
                if (datas[i].item4Id != 0)
                {
                    item4.gameObject.SetActive(true);
                    item4.SetValue(datas[i].item4Id);
                    item4.ShowSpecialNum(datas[i].item4Numb.ToString());
                }
                else
                {
                    item4.gameObject.SetActive(false);
                }
                Transform getBtn = Content1_Obj[i].transform.FindChild("GetBtn");
                getBtn.GetComponent<UIButton>().isEnabled = msg[i] == 1;
                getBtn.GetComponentInChildren<UILabel>().text = msg[i] != 2 ? "领取" : "已领取";
                // A scroll target is taken only when there are more than four statuses, and only
                // from the first claimable row.
                if (msg.Count > 4 && msg[i] == 1 && firstAvailable == -1)
                {
                    firstAvailable = 1 / (msg.Count - 4) * i;
                }
            }
        }
        if (firstAvailable != -1)
        {
            Content1_ScrollView.SetDragAmount(0f, firstAvailable, false);
        }
        // Turns on the content-1 countdown in RunningPerSecond.
        CurrentRunningStatus = 0;
    }

    /// <summary>
    /// Sends claim id index + 21, so button 0 sends "21,1,&lt;awdid&gt;". The buttons must follow
    /// the order of the type-1 database rows.
    /// </summary>
    public void Content1GetBtnClick(int index)
    {
        FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(1);
        GameDataManager.lguiNewKfActivityData._onEvtBack("Active_Festival_Title", (index + 21) + ",1," + datas[index].awdid);
    }

    /// <summary>
    /// The status list is kept so that Content2GetBtnClick and the tick can read and update it. It
    /// needs at least as many entries as there are type-2 database rows, and so do the label and
    /// item arrays.
    /// </summary>
    public void InitContent2(List<int> msg)
    {
        if (!gameObject.activeSelf || msg == null || msg.Count == 0)
        {
            return;
        }
        Content2_TimeLabel.text = "[00ff00]活动规则：活动期间累计在线达到一定时间即可领奖";
        Content2_Msg = msg;
        LoadTextrue(Content2_Texture, "Fes_zxjl");
        FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(2);
        // Starts disabled. Any row with status 1, now or later from the tick, turns it on.
        Content2_GetButton.isEnabled = false;
        Content2TimeObj.Clear();
        int firstAvailable = -1;
        for (int i = 0; i < datas.Length; i++)
        {
            Content2_OnLineLabel[i].text = datas[i].title;
            Content2_Items[i].SetValue(datas[i].item1Id);
            Content2_Items[i].ShowSpecialNum(datas[i].item1Numb.ToString());
            if (msg[i] == 1)
            {
                Content2_GetButton.isEnabled = true;
                Content2_OnLineTimeLabel[i].text = "[2c7400]可领取";
                if (firstAvailable == -1)
                {
                    firstAvailable = i;
                }
            }
            else if (msg[i] == 2)
            {
                Content2_OnLineTimeLabel[i].text = "[ffff00]已领取";
            }
            else
            {
                Content2Data data = default(Content2Data);
                data.label = Content2_OnLineTimeLabel[i];
                data.goalTime = datas[i].activeTime;
                data.des = datas[i].desc;
                data.index = i;
                Content2TimeObj.Add(data);
            }
        }
        checkPos();
        CurrentRunningStatus = 1;
        // Scrolls to the first claimable row. When no row is claimable, the value is -1, which
        // DragToGoalPos treats as the start.
        DragToGoalPos(firstAvailable);
    }

    /// <summary>
    /// Maps a row index to a horizontal drag amount. An index of 2 or less, including -1, gives 0.
    /// An index from 3 to 5 gives 0.25 per step past 2, so 4 gives 0.5. An index of 6 or more gives
    /// 1.
    /// </summary>
    public void DragToGoalPos(int index)
    {
        if (index > 2)
        {
            if (index < 6)
            {
                Content2_ScrollView.SetDragAmount(0.25f * (index - 2), 0f, false);
            }
            else
            {
                Content2_ScrollView.SetDragAmount(1f, 0f, false);
            }
        }
        else
        {
            Content2_ScrollView.SetDragAmount(0f, 0f, false);
        }
    }

    /// <summary>
    /// Sends one claim per entry whose status is 1, with id 41 + i, so entry 0 sends
    /// "41,1,&lt;awdid&gt;". This includes rows the tick switched to 1. A null list sends nothing.
    /// </summary>
    public void Content2GetBtnClick()
    {
        if (Content2_Msg != null)
        {
            FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(2);
            for (int i = 0; i < Content2_Msg.Count; i++)
            {
                if (Content2_Msg[i] == 1)
                {
                    GameDataManager.lguiNewKfActivityData._onEvtBack("Active_Festival_Title", (41 + i) + ",1," + datas[i].awdid);
                }
            }
        }
    }

    /// <summary>
    /// The status list is only checked for emptiness. Rows come from type-3 database data, capped
    /// at Content3_Obj.Length. Every button is disabled and its label reset, whatever the status
    /// says.
    /// </summary>
    public void InitContent3(List<int> msg)
    {
        if (!gameObject.activeSelf || msg == null || msg.Count == 0)
        {
            return;
        }
        LoadTextrue(Content3_Texture, "Fes_mrlc");
        for (int i = 0; i < Content3_Obj.Length; i++)
        {
            Content3_Obj[i].SetActive(false);
        }
        FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(3);
        for (int i = 0; i < datas.Length; i++)
        {
            if (i < Content3_Obj.Length)
            {
                Content3_Obj[i].SetActive(true);
                Content3_Title[i].text = datas[i].title;
                for (int j = 0; j < Content3_Item[i].Length; j++)
                {
                    GuiBagItem item = Content3_Item[i][j];
                    item.gameObject.SetActive(false);
                    // Slot j shows item j + 1 of the row when that id is non-zero. Otherwise it
                    // stays hidden from the line above.
                    if (j == 0 && datas[i].item1Id != 0)
                    {
                        item.gameObject.SetActive(true);
                        item.SetValue(datas[i].item1Id);
                        item.ShowSpecialNum(datas[i].item1Numb.ToString());
                    }
                    else if (j == 1 && datas[i].item2Id != 0)
                    {
                        item.gameObject.SetActive(true);
                        item.SetValue(datas[i].item2Id);
                        item.ShowSpecialNum(datas[i].item2Numb.ToString());
                    }
                    else if (j == 2 && datas[i].item3Id != 0)
                    {
                        item.gameObject.SetActive(true);
                        item.SetValue(datas[i].item3Id);
                        item.ShowSpecialNum(datas[i].item3Numb.ToString());
                    }
                    else if (j == 3 && datas[i].item4Id != 0)
                    {
                        item.gameObject.SetActive(true);
                        item.SetValue(datas[i].item4Id);
                        item.ShowSpecialNum(datas[i].item4Numb.ToString());
                    }
                    Content3_GetBtn[i].isEnabled = false;
                    Content3_GetBtnLabel[i].text = "领取";
                }
            }
        }
    }

    /// <summary>
    /// Uses only the first type-4 database row. Slot i shows item i + 1 when that id is non-zero,
    /// so a missing row throws on datas[0].
    /// </summary>
    public void InitContent4(List<int> msg)
    {
        if (!gameObject.activeSelf || msg == null || msg.Count == 0)
        {
            return;
        }
        LoadTextrue(Content4_Texture, "Fes_bosslx");
        LoadTextrue(Content4_TextureBig, "Fes_bosslx");
        Content4_Tips.text = "BOSS来袭";
        FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(4);
        for (int i = 0; i < Content4_Items.Length; i++)
        {
            GuiBagItem item = Content4_Items[i];
            item.gameObject.SetActive(false);
            if (i == 0 && datas[0].item1Id != 0)
            {
                item.gameObject.SetActive(true);
                item.SetValue(datas[0].item1Id);
                item.ShowSpecialNum(datas[0].item1Numb.ToString());
            }
            else if (i == 1 && datas[0].item2Id != 0)
            {
                item.gameObject.SetActive(true);
                item.SetValue(datas[0].item2Id);
                item.ShowSpecialNum(datas[0].item2Numb.ToString());
            }
            else if (i == 2 && datas[0].item3Id != 0)
            {
                item.gameObject.SetActive(true);
                item.SetValue(datas[0].item3Id);
                item.ShowSpecialNum(datas[0].item3Numb.ToString());
            }
            else if (i == 3 && datas[0].item4Id != 0)
            {
                item.gameObject.SetActive(true);
                item.SetValue(datas[0].item4Id);
                item.ShowSpecialNum(datas[0].item4Numb.ToString());
            }
        }
    }

    /// <summary>
    /// Returns early only when both message lists are null. openType 4 keeps type-5 data and then
    /// fills no rows, because only 5 and 6 have branches below. openType 5 uses type-6 data, and
    /// openType 6 uses type-7 data.
    /// </summary>
    public void InitContent5(int openType)
    {
        if (!gameObject.activeSelf || Content5_Msg == null && Content5_MsgInt == null)
        {
            return;
        }
        for (int i = 0; i < Content5_Obj.Length; i++)
        {
            Content5_Obj[i].SetActive(false);
        }
        FestivalAcitveData[] datas = SystemManager.database.getFestivalActiveDatasbyType(5);
        if (openType == 4)
        {
            LoadTextrue(Content5_Texture, "Fes_qrlc");
            Content5_TitleLabel.text = "累计充值";
        }
        else if (openType == 5)
        {
            LoadTextrue(Content5_Texture, "Fes_qrlc");
            Content5_TitleLabel.text = "累计消费";
            datas = SystemManager.database.getFestivalActiveDatasbyType(6);
        }
        else if (openType == 6)
        {
            LoadTextrue(Content5_Texture, "Fes_mbzl");
            Content5_TitleLabel.text = "目标战力";
            datas = SystemManager.database.getFestivalActiveDatasbyType(7);
        }
        if (openType == 5)
        {
            // The card messages must line up with the database rows, and there must be at least as
            // many of them as rows shown. The first card's lasttm becomes the deadline shown for
            // status 5.
            if (Content5_Msg != null && Content5_Msg.Count != 0)
            {
                SetFestivalOverTime(6, ExtensionMethods.ToInt(Content5_Msg[0].lasttm));
                for (int i = 0; i < datas.Length; i++)
                {
                    if (i < Content5_Obj.Length)
                    {
                        Content5_Obj[i].SetActive(true);
                        Content5_Title[i].text = datas[i].title + Content5_Msg[i].num;
                        Content5_YBObj[i].SetActive(openType != 7);
                        for (int j = 0; j < Content5_Item[i].Length; j++)
                        {
                            // Rewards come from the card itself rather than the database, and
                            // slots beyond its award count are hidden.
                            if (j < Content5_Msg[i].awd.Count)
                            {
                                Content5_Item[i][j].gameObject.SetActive(true);
                                Content5_Item[i][j].SetValue((int)Content5_Msg[i].awd[j].id);
                                Content5_Item[i][j].ShowSpecialNum(Content5_Msg[i].awd[j].cnt.ToString());
                            }
                            else
                            {
                                Content5_Item[i][j].gameObject.SetActive(false);
                            }
                        }
                        // Card status 1 enables the button. Status -1 selects the claimed label,
                        // and any other value selects the claim label.
                        Content5_GetBtn[i].isEnabled = Content5_Msg[i].st == 1;
                        if (Content5_Msg[i].st == -1)
                        {
                            Content5_GetBtn[i].GetComponentInChildren<UILabel>().text = "已领取";
                        }
                        else
                        {
                            Content5_GetBtn[i].GetComponentInChildren<UILabel>().text = "领取";
                        }
                    }
                }
            }
        }
        else if (openType == 6)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                if (i < Content5_Obj.Length)
                {
                    Content5_Obj[i].SetActive(true);
                    Content5_Title[i].text = datas[i].title;
                    Content5_YBObj[i].SetActive(openType != 6);
                    for (int j = 0; j < Content5_Item[i].Length; j++)
                    {
                        GuiBagItem item = Content5_Item[i][j];
                        item.gameObject.SetActive(false);
                        if (j == 0 && datas[i].item1Id != 0)
                        {
                            item.gameObject.SetActive(true);
                            item.SetValue(datas[i].item1Id);
                            item.ShowSpecialNum(datas[i].item1Numb.ToString());
                        }
                        if (j == 1 && datas[i].item2Id != 0)
                        {
                            item.gameObject.SetActive(true);
                            item.SetValue(datas[i].item2Id);
                            item.ShowSpecialNum(datas[i].item2Numb.ToString());
                        }
                        if (j == 2 && datas[i].item3Id != 0)
                        {
                            item.gameObject.SetActive(true);
                            item.SetValue(datas[i].item3Id);
                            item.ShowSpecialNum(datas[i].item3Numb.ToString());
                        }
                        if (j == 3 && datas[i].item4Id != 0)
                        {
                            item.gameObject.SetActive(true);
                            item.SetValue(datas[i].item4Id);
                            item.ShowSpecialNum(datas[i].item4Numb.ToString());
                        }
                    }
                    // Claimed state comes from the plain status list, where 2 means claimed.
                    // Otherwise the button is enabled only when the player's combpt reaches the
                    // row's combat value.
                    if (Content5_MsgInt[i] == 2)
                    {
                        Content5_GetBtn[i].isEnabled = false;
                        Content5_GetBtn[i].GetComponentInChildren<UILabel>().text = "已领取";
                    }
                    else
                    {
                        Content5_GetBtn[i].isEnabled = false;
                        if (PlayerManager.characterInfo.combpt >= datas[i].combat)
                        {
                            Content5_GetBtn[i].isEnabled = true;
                        }
                        Content5_GetBtn[i].GetComponentInChildren<UILabel>().text = "领取";
                    }
                }
            }
        }
        // Set even for openType 4, which has no RunningPerSecond branch, so no countdown text
        // updates then.
        CurrentRunningStatus = openType;
    }

    /// <summary>
    /// Reads the content-2 scroll view's local x. Above -9 only the right arrow shows, and below
    /// -175 only the left arrow shows. Anything between, such as -100, shows both.
    /// </summary>
    public void checkPos()
    {
        Vector3 pos = Content2_ScrollView.transform.localPosition;
        if (pos.x > -9f)
        {
            Content2_leftArrow.SetActive(false);
            Content2_rightArrow.SetActive(true);
        }
        else if (Content2_ScrollView.transform.localPosition.x < -175f)
        {
            Content2_leftArrow.SetActive(true);
            Content2_rightArrow.SetActive(false);
        }
        else
        {
            Content2_leftArrow.SetActive(true);
            Content2_rightArrow.SetActive(true);
        }
    }

    public void LoadTextrue(UITexture tex, string texName)
    {
        // Loads asynchronously. The texture is assigned only if one arrives, and the name is
        // recorded once for unloading in OnDisable.
        LuaHelper.LoadTexture(texName, tx =>
        {
            if (tx != null)
            {
                tex.mainTexture = tx;
                if (!loadedTextureNames.Contains(texName))
                {
                    loadedTextureNames.Add(texName);
                }
            }
        });
    }

    public void RunningPerSecond()
    {
        // Incremented before use, so the first tick after a reply already shows one second gone.
        TimeGone++;
        if (CurrentRunningStatus == 0)
        {
            // For example, a goal of 3600 after 10 ticks shows 3590 seconds left. Once TimeGone
            // passes the goal, the ended message shows instead.
            if (Conetnt1GoalTime - TimeGone < 0)
            {
                Content1_TimeLabel.text = "[ff0000]该活动已经结束";
            }
            else
            {
                Content1_TimeLabel.text = "[00ff00]活动时间剩余:" + GameDataManager.lguiNewKfActivityData.TimeStampToTime((uint)(Conetnt1GoalTime - TimeGone), false);
            }
        }
        else if (CurrentRunningStatus == 1)
        {
            for (int i = 0; i < Content2TimeObj.Count; i++)
            {
                Content2Data data = Content2TimeObj[i];
                // Remaining time is the row's activeTime minus the player's cdol_tm plus the ticks
                // since the reply.
                long remain = data.goalTime - (PlayerManager.characterInfo.cdol_tm + TimeGone);
                // Past the goal, the row becomes claimable. Its status is set to 1 so the
                // claim-all button includes it, and tab 2 (redTable[1]) is flagged. The entry
                // stays in the list, so these steps repeat on every later tick.
                if (remain < 0L)
                {
                    data.label.text = "[2c7400]可领取";
                    Content2_GetButton.isEnabled = true;
                    Content2_Msg[data.index] = 1;
                    SetRedTable(2, 1);
                }
                else
                {
                    data.label.text = "[ff0000]" + GameDataManager.lguiNewKfActivityData.TimeStampToTime((uint)remain, false) + "\n" + data.des;
                }
            }
        }
        else if (CurrentRunningStatus == 5)
        {
            // Prints the stored deadline value and totalConsumeYb as they are, with no countdown.
            Content5_TimeLabel.text = "[00ff00]活动时间：" + Conetnt6GoalTime + "\n活动期间内，除市场以外的累计消费达到要求即可领取丰厚奖励\n当前消耗：" + totalConsumeYb + "[-] 元宝";
        }
        else if (CurrentRunningStatus == 6)
        {
            // Counts down from the value stored for index 7 in SetFestivalOverTime.
            Content5_TimeLabel.text = "[00ff00]活动时间剩余:" + GameDataManager.lguiNewKfActivityData.TimeStampToTime((uint)(Conetnt7GoalTime - TimeGone), false);
        }
    }
}
