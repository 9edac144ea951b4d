/*
 * Runs the character window: a stats page, a filtered item grid, equipment slots around a 3D
 * character model, a sale area, a warehouse, a career-transfer page and a title page. Tabs and
 * buttons switch between them by showing or hiding child panels. Each slot is a GuiBagItem whose
 * click action is rewired to OnClickItem, OnClickUnLock, OnClickCancleSale, OnClickWareItem or
 * OnClickBuyItem, depending on the current mode. Item data is read from PlayerManager.bagPacks,
 * GameDataManager.itemData and the achievement managers. Requests such as sell, transfer,
 * warehouse moves and sort go back through those managers and the network client, whose replies
 * call the public update methods here.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cross;
using UnityEngine;
using Mogo.Util;

#endregion

public class BagPad : PadBase
{
    public UITexture MainBg;

    public UIToggle toggleAttribut;

    public UIToggle toggleBag;

    public UIToggle toggleSale;

    public UIToggle toggleTrans;

    public GameObject goTransPanel;

    public GameObject goRoleChildPanel;

    public GameObject goAttributePanel;

    public GameObject goPlayEquipmentPanel;

    public GameObject goBagPanel;

    public GameObject goSalePanel;

    public GameObject goSaleItem;

    public GameObject goRoleAtt;

    public GameObject Warehouse;

    public GameObject Appellation;

    public UILabel labRoleName;

    public UILabel labRoleName1;

    public UILabel labCapCount;

    public UILabel labWareCount;

    public Transform tfBagTtems;

    public Transform tfSaleTtems;

    public Transform tfWareHouseTtems;

    public Transform tfEquipmentLeft;

    public Transform tfEquipmentRight;

    public Transform tfEquipmentBottom;

    public Transform EffectParent;

    public GuiModelBag modelParent;

    public GuiModelBag BaobaoParent;

    public Transform modelWorld;

    public GameObject BG;

    public TweenScale _uitable;

    public TweenScale _uitable2;

    public GameObject TitlePrefab;

    public UILabel Allpowervalue;

    public UILabel Allpowervalue2;

    public Transform AchiveAttList;

    public Transform AchiveAllAttList;

    public GameObject AllAttPage;

    public UILabel AchiveFrom;

    public Transform AchiveModel;

    public UILabel RoleName;

    public UISprite HeadTitleSprite;

    public UISprite HeadTitleName;

    public UIPlayTween Com;

    public UIPlayTween Special;

    public UISprite ComMark;

    public UISprite SpecialMark;

    public GameObject WearBtn;

    public GameObject TakeOfBtn;

    public UILabel Timer;

    public UITexture AchiveBG;

    Transform coreModel;

    /// <summary>
    /// Bag grid slots. This array is not built at runtime; it is the serialized result of the
    /// creatBag context-menu command. Slot i is locked when i &gt;= bagPacks.bagOpenCount.
    /// </summary>
    public GuiBagItem[] gbisBagItem;

    /// <summary>
    /// Prototype slot that both CreateGuiBagItems overloads clone.
    /// </summary>
    public GuiBagItem templateBg;

    /// <summary>
    /// Sale-area slots, built once by SetSaleItems. In sell mode they hold copies of bag items made
    /// by AddToSaleSpaceByBagItem. In the mode filled by setBusinessItem they hold purchasable
    /// template ids.
    /// </summary>
    GuiBagItem[] gbisSaleItem;

    /// <summary>
    /// Warehouse slots. OnEnable replaces this array with the GuiBagItem children found under
    /// WareItemList each time the pad is enabled.
    /// </summary>
    public GuiBagItem[] gbisWareItem;

    /// <summary>
    /// NPC ids whose warehouse OnClickStore opens even when the character's prepo flag is off.
    /// SetFreeWareNPCId appends to this list from Awake.
    /// </summary>
    public List<uint> freeWareNPCId;

    public Transform WareItemList;

    /// <summary>
    /// Five left-column equipment slots, filled by AddEquipments. pos 6 goes to index 0, 3 to index
    /// 1, 7 to index 2 or 3, and 5 to index 4.
    /// </summary>
    GuiBagItem[] gbisEquipmentItemsLeft;

    /// <summary>
    /// Five right-column equipment slots. pos 2 goes to index 0, 1 to index 1 or 2, and 9 to index
    /// 3 or 4.
    /// </summary>
    GuiBagItem[] gbisEquipmentItemsRight;

    /// <summary>
    /// Five bottom-row equipment slots. pos 4 goes to index 0, 8 to 1, 13 to 2, 10 to 3 and 14 to
    /// 4.
    /// </summary>
    GuiBagItem[] gbisEquipmentItemsBottom;

    public UIAtlas roleAltas;

    /// <summary>
    /// Name of the active group-202 filter toggle. PutItemInCurrentPackage filters only on
    /// BtnEquipment, BtnMaterial and BtnGoods. Any other name, including this default, lets every
    /// item through.
    /// </summary>
    string currentType = "BtnAll";

    /// <summary>
    /// NGUI color tags used by SetAttValues: charColor1 for captions, charColor2 for the four base
    /// stats, charColor3 for derived values. Each value is closed with [-].
    /// </summary>
    string charColor1 = "[411C00FF]";

    string charColor2 = "[2C7400FF]";

    string charColor3 = "[823801FF]";

    public TitleShow _titleShow;

    /// <summary>
    /// Rotation component found on the character model's first drag and reused for every drag after
    /// that.
    /// </summary>
    UIDragRotation _dragRotate;

    UIDragRotation _dragBaoBao;

    CharacterGene characterGene;

    public BagLinkTips BagLinkTips;

    public UIAtlas OrderAtlas;

    public GameObject figure;

    public GameObject figure2;

    public GameObject btnStore;

    public GameObject btnNoStore;

    public UILabel MarryName;

    /// <summary>
    /// Animator of the spawned pet model, captured in the spawn callback of AddModeToPanelBaobao.
    /// </summary>
    Animator PandaAni;

    public Transform AroundParent;

    /// <summary>
    /// Reset to true every time the pad is disabled.
    /// </summary>
    bool _playAni = true;

    float speed;

    int _waittime = 1500;

    /// <summary>
    /// Name of the last group-201 tab that turned on. OnClickStore and OnClickMarket compare it
    /// with "BtnBag" to choose which view to return to.
    /// </summary>
    string currToggle;

    public UILabel LBNowTransLvl;

    public UILabel LBNeedLvl;

    public UILabel LBNeedCarrLvl;

    public UILabel LBNeedPropNum;

    public UILabel LBNowTransData;

    public UILabel LBNextTransData;

    public UILabel LBnowLvMax;

    public UILabel LBnextLvMax;

    public GameObject minLable;

    public GameObject maxLable;

    public GameObject transBtnGr;

    public GameObject transBtn;

    /// <summary>
    /// Unity's overloaded null test treats a destroyed atlas as null, so that case returns a real
    /// null instead of the destroyed object.
    /// </summary>
    public UIAtlas GetOrderAtlas()
    {
        if (this.OrderAtlas != null)
        {
            return this.OrderAtlas;
        }
        return null;
    }

    /// <summary>
    /// Shows or hides the pad, and when showing, picks the starting view from type. 0 turns on the
    /// attribute tab and 1 the bag tab with the equipment view. 3 turns on the bag tab and then
    /// opens the warehouse, and 5 opens the transfer page. Other values keep whichever tab was last
    /// on. Hiding clears _wareHouseNpcId, so the next open no longer counts as an NPC warehouse
    /// visit.
    /// </summary>
    public override void ShowPad(bool isShow, int type)
    {
        base.ShowPad(isShow);
		// Runs before the type switch. It refreshes stats only when the attribute panel is still
		// active from the last time the pad was shown.
		if (isShow && goAttributePanel.activeInHierarchy) {
			SetAttValues();
		}

        if (isShow)
        {
            goSalePanel.SetActive(false);
            if (PlayerManager.characterInfo != null)
            {
                // Recomputes equipment-derived character data before any panel reads it.
                PlayerManager.characterInfo.UpdateEqp();
            }
            if (type == 0)
            {
                toggleAttribut.value = true;
            }
            else if (type == 1)
            {
                toggleBag.value = true;
                // Type 1 forces the equipment view even if the warehouse or attribute panel was
                // left open.
                Warehouse.SetActive(false);
                goAttributePanel.SetActive(false);
                goPlayEquipmentPanel.SetActive(true);
            }
            else if (type == 3)
            {
                toggleBag.value = true;
                // The warehouse is opened later through DelayAction rather than in this call. The
                // bag toggle has already been set on the line above.
                DelayAction(2, () =>
                {
                    OnClickStore();
                });
            }
            else if (type == 5)
            {
                DelayAction(2, () =>
                {
                    OnClickTrans();
                });
            }
        }
        else
        {
            // Clearing the NPC id here and in OnClickClose means the free-warehouse check in
            // OnClickStore only passes while the pad was opened for that NPC.
            _wareHouseNpcId = 0;
            goSalePanel.SetActive(false);
            Warehouse.SetActive(false);
        }
    }

    /// <summary>
    /// Order matters. SetEquipments must create the equipment slot arrays here, because Unity runs
    /// Awake before OnEnable, and OnEnable's refreshEquipmentUp iterates those arrays. Setstrname
    /// must also fill strname before SetCarrData indexes it. SetBagItems uses the serialized
    /// gbisBagItem array, so that array must exist in the scene.
    /// </summary>
    void Awake()
    {
        this.Setstrname();
        SetBagItems();
        SetSaleItems();
        SetEquipments();
        SetRoleName();
        SetRoleName1();
        RefreshCapCount();

        // UIEventListener.Get attaches, or reuses, a listener on the model containers, so drags on
        // them rotate the character and the pet.
        UIEventListener.Get(modelParent.gameObject).onDrag += OnDragObject;
        UIEventListener.Get(BaobaoParent.gameObject).onDrag += OnDragBaoBao;

        // The store button state is set once here from prepo and the NPC id. Opening the pad for a
        // warehouse NPC later does not refresh it unless the method is called again.
        showBtnStoreState();

        this.SetFreeWareNPCId();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The background texture loads asynchronously by name and is released under the same name
        // in OnDisable. The label is assigned only if loading returned a texture.
        LuaHelper.LoadTexture("uibg1", (txt) =>
        {
            if (txt != null)
                MainBg.mainTexture = txt;
        });

        // Re-reads the warehouse slots from the scene on every enable. Later calls to
        // InitWareHouse and setWarehouseTileList work on these children.
        this.gbisWareItem = this.WareItemList.GetComponentsInChildren<GuiBagItem>();

        // Re-shows the layers that the sale, warehouse and title views hide. The pad therefore
        // reopens with the model visible whatever view it closed in.
        modelParent.gameObject.SetActive(true);
        labRoleName.gameObject.SetActive(true);
        BaobaoParent.gameObject.SetActive(true);
        EffectParent.gameObject.SetActive(true);

        // Re-marks equipped items that pass UIToolTipBase.isEquipmentUp.
        refreshEquipmentUp();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LuaHelper.UnloadObject("uibg1", false);
        // Releases the title atlas that GetTitleAtlas last loaded. The name is cleared afterwards
        // so the next disable does not unload it twice.
        if (CurrentLoadTitleName != string.Empty)
        {
            LuaHelper.UnloadObject(CurrentLoadTitleName, false);
        }
        CurrentLoadTitleName = String.Empty;
        _playAni = true;
    }

    private void _setBGTexeutre(Texture2D txt)
    {
        if (txt != null)
            AchiveBG.mainTexture = txt;
    }

    /// <summary>
    /// Appends rather than replaces. Awake is its only caller here, so the id is added once per pad
    /// instance.
    /// </summary>
    private void SetFreeWareNPCId()
    {
        freeWareNPCId.Add(7003); //加一条仓库npc的id--钱进的仓库
    }

    void Update()
    {
    }

    /// <summary>
    /// Searches the model's children, inactive ones included, for a UIDragRotation. The first one
    /// found is cached, and each drag delta is forwarded to it. Before a model with that component
    /// exists, drags do nothing.
    /// </summary>
    void OnDragObject(GameObject go, Vector2 deltaPos)
    {
        if (_dragRotate == null && modelParent.GetComponentsInChildren<UIDragRotation>(true).Length > 0)
        {
            _dragRotate = modelParent.GetComponentsInChildren<UIDragRotation>(true)[0];
        }
        if (_dragRotate != null)
        {
            _dragRotate.OnDragObject(deltaPos);
        }
    }

    /// <summary>
    /// Adds a UIDragRotation to the pet model's first child on the first drag after the pet exists,
    /// then reuses it. While BaobaoParent has no child, drags do nothing.
    /// </summary>
    void OnDragBaoBao(GameObject go, Vector2 deltaPos)
    {
        if (_dragBaoBao == null && BaobaoParent.transform.childCount > 0)
        {
            _dragBaoBao = BaobaoParent.transform.GetChild(0).gameObject.AddComponent<UIDragRotation>();
        }
        if (_dragBaoBao != null)
        {
            _dragBaoBao.OnDragObject(deltaPos);
        }
    }

    /// <summary>
    /// Handler for the group-201 tabs BtnAttribut, BtnBag, BtnSale and Btnappellation. NGUI fires
    /// it both for the toggle turning on and for the one turning off, and UIToggle.current.value
    /// tells them apart.
    /// </summary>
    public void SwitchToggle()
    {
        // Every call first restores the model, pet and effect layers and closes the all-attributes
        // page and the transfer page. The branch below then hides whatever its tab does not use.
        modelParent.gameObject.SetActive(true);
        BaobaoParent.gameObject.SetActive(true);
        EffectParent.gameObject.SetActive(true);
        AllAttPage.gameObject.SetActive(false);

        goRoleChildPanel.SetActive(true);
        goTransPanel.SetActive(false);

        if (UIToggle.current.value && UIToggle.current.group == 201)
        {
            // Drops the sale selections so a later SelectedItem pass does not re-highlight items
            // from the previous tab.
            selectedId.Clear();
            if (UIToggle.current.name == "BtnAttribut")
            {
                BG.SetActive(true);
                Appellation.SetActive(false);
                Warehouse.SetActive(false);
                goAttributePanel.SetActive(true);
                goPlayEquipmentPanel.SetActive(true); //包裹打开清单
                goBagPanel.SetActive(false);
                goSalePanel.SetActive(false);

                // The attribute tab hides its sprite here as well as in the shared code below,
                // which does the same for every tab.
                UIToggle.current.GetComponent<UISprite>().enabled = false;
               
                SetAttValues();
                CleanSelect();
                SetChainSystem();

                // The attribute and bag views share one model position. The title view moves the
                // model and its effects to (-144, -208, 300).
                modelParent.transform.localPosition = new Vector3(-140, -140, 300);
                EffectParent.localPosition = new Vector3(-140, -140, 300);

                figure.SetActive(true);
                figure2.SetActive(false);
            }
            else if (UIToggle.current.name == "BtnBag")
            {
                BG.SetActive(true);
                Appellation.SetActive(false);
                Warehouse.SetActive(false);
                goAttributePanel.SetActive(false);
                goPlayEquipmentPanel.SetActive(true);
                goBagPanel.SetActive(true);
                labRoleName.gameObject.SetActive(true);
                goSalePanel.SetActive(false);

                CleanSelect();
                SetChainSystem();

                modelParent.transform.localPosition = new Vector3(-140, -140, 300);
                EffectParent.localPosition = new Vector3(-140, -140, 300);

                figure.SetActive(true);
                figure2.SetActive(false);
            }
            else if (UIToggle.current.name == "BtnSale")
            {
                CleanSelect();
                BG.SetActive(true);
                Appellation.SetActive(false);
                Warehouse.SetActive(false);
                goAttributePanel.SetActive(false);
                goPlayEquipmentPanel.SetActive(false);
                goBagPanel.SetActive(true);
                goSalePanel.SetActive(true);
                labRoleName.gameObject.SetActive(false);
                goSaleItem.SetActive(true);

                // InitSalePanel acts only when goSalePanel is active itself, so it must come after
                // goSalePanel.SetActive(true) above. It empties the sale slots and clears every
                // bag highlight.
                InitSalePanel();

                modelParent.gameObject.SetActive(false);
                EffectParent.gameObject.SetActive(false);
                BaobaoParent.gameObject.SetActive(false);

                figure.SetActive(true);
                figure2.SetActive(false);
            }
            else if (UIToggle.current.name == "Btnappellation")
            {
                BG.SetActive(false);
                Warehouse.SetActive(false);
                goAttributePanel.SetActive(false);
                goPlayEquipmentPanel.SetActive(false);
                goBagPanel.SetActive(false);
                goSalePanel.SetActive(false);
                goSaleItem.SetActive(false);
                Appellation.SetActive(true);
                // Rebuilds the title list and the combined title stats. achiveShow does nothing
                // while the pad is hidden.
                achiveShow();
                CleanSelect();

                modelParent.transform.localPosition = new Vector3(-144, -208, 300);
                EffectParent.localPosition = new Vector3(-144, -208, 300);
                BaobaoParent.gameObject.SetActive(false);

                figure.SetActive(false);
                figure2.SetActive(true);
            }

            currToggle = UIToggle.current.name;

            // The toggle that turned on hides its UISprite, and the one that turned off shows it
            // again (else branch).
            UISprite currentSP = UIToggle.current.GetComponent<UISprite>();
            if (currentSP != null)
                currentSP.enabled = false;
        }
        else
        {
            UISprite currentSP = UIToggle.current.GetComponent<UISprite>();
            if (currentSP != null)
                currentSP.enabled = true;
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    #region 交易

    /// <summary>
    /// Shows the transfer tab only for these pairs: carrlvl 6 at level 120 or more, carrlvl 8 at
    /// 130 or more, and carrlvl 10 at 140 or more. Every other combination hides it, for example
    /// carrlvl 7 at any level.
    /// </summary>
    public void SetTransShow()
    {
        if (PlayerManager.characterInfo.carrlvl == 6 && PlayerManager.characterInfo.level >= 120)
        {
            toggleTrans.gameObject.SetActive(true);
        }
        else if (PlayerManager.characterInfo.carrlvl == 8 && PlayerManager.characterInfo.level >= 130)
        {
            toggleTrans.gameObject.SetActive(true);
        }
        else if (PlayerManager.characterInfo.carrlvl == 10 && PlayerManager.characterInfo.level >= 140)
        {
            toggleTrans.gameObject.SetActive(true);
        }
        else
        {
            toggleTrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the role panel for the transfer panel. SetCarrData then fills it; it must run every
    /// time because requirement colors depend on the current level and skexp.
    /// </summary>
    public void OnClickTrans()
    {
        toggleTrans.value = true;
        goRoleChildPanel.SetActive(false);
        goTransPanel.SetActive(true);
        SetCarrData();
    }

    /// <summary>
    /// A single click routes by mode. In sell mode (sale panel and sale grid both visible), an
    /// unselected item is copied into the sale area. While the warehouse is open, the item is
    /// deposited. Otherwise the item tooltip opens.
    /// </summary>
    public void OnClickItem(GuiBagItem gbi)
    {
        if (goSalePanel.activeInHierarchy && goSaleItem.activeSelf)
        {
            if (!gbi.isSelected)
            {
                AddToSaleSpaceByBagItem(gbi.bagItem);
            }
        }
        else if (Warehouse.activeSelf)
        {
            AddToWareHouse(gbi);
        }
        else
        {
            UIToolTipManager.Instance.ShowPad(true, gbi.bagItem);
        }
    }

    /// <summary>
    /// Same routing as OnClickItem without the tooltip fallback. The sale branch here checks only
    /// the sale panel, not goSaleItem.
    /// </summary>
    public void OnDoubleClikItem(GuiBagItem gbi)
    {
        if (goSalePanel.activeInHierarchy)
        {
            if (!gbi.isSelected)
            {
                AddToSaleSpaceByBagItem(gbi.bagItem);
            }
        }
        else if (Warehouse.activeSelf)
        {
            AddToWareHouse(gbi);
        }
    }

    public void OnClickOneKey()
    {
    }

    public void OnClickSort()
    {
    }

    /// <summary>
    /// Opens the purchase dialog for one more slot. Warehouse slots use buyType "warehouseSpace"
    /// with tpid 989; any other slot uses "packageSpace" with tpid 988. Either way the count is 1
    /// and there is no callback.
    /// </summary>
    public void OnClickUnLock(GuiBagItem gbi)
    {
        uint tpid = 0;
        TempShop _ts = new TempShop();
        if (gbi.posType == PositionType.WareHouse)
        {
            _ts.buyType = "warehouseSpace";
            tpid = 989;
        }
        else
        {
            _ts.buyType = "packageSpace";
            tpid = 988;
        }
        _ts.tpid = tpid;
        _ts.npcid = 0;
        _ts.mktp = 1;
        _ts.buydata = null;
        _ts.gift_cid = -1;
        _ts.cnt = 1;
        _ts.buyCallback = null;
        UIToolTipManager.Instance.ShowShopSecondPad(true, _ts);
    }

    /// <summary>
    /// Clears the warehouse NPC id, then hides through ShowPad(false).
    /// </summary>
    public void OnClickClose()
    {
        _wareHouseNpcId = 0;
        ShowPad(false);
    }

    /// <summary>
    /// Editor context-menu command that destroys the bag grid's children and rebuilds 36 rows of 5
    /// slots, 78 units apart: 180 slots in all. The array is nulled first, so the following check
    /// always passes.
    /// </summary>
    [ContextMenu("creatBag")]
    public void creatBag()
    {
        gbisBagItem = null;
        NGUITools.DestroyChildren(tfBagTtems);
        if (gbisBagItem == null || gbisBagItem.Length == 0)
        {
            gbisBagItem = CreateGuiBagItems(tfBagTtems, 5, 78f, 36, 78f);
        }
    }

    /// <summary>
    /// Editor context-menu command that rebuilds the warehouse slots as one row of 108, 78 units
    /// apart. The last slot sits at x = 78 * 107 = 8346.
    /// </summary>
    [ContextMenu("creatckbag")]
    public void creatckbag()
    {
        gbisWareItem = null;
        NGUITools.DestroyChildren(tfWareHouseTtems);
        if (gbisWareItem == null || gbisWareItem.Length == 0)
        {
            gbisWareItem = CreateGuiBagItems(tfWareHouseTtems, 108, 78f);
        }
    }

    /// <summary>
    /// Places column clones in one row from the parent's origin. For example, width 78 puts clone 3
    /// at x = 234, y = 0.
    /// </summary>
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int column, float width)
    {
        GuiBagItem[] items = new GuiBagItem[column];
        Vector3 pos = Vector3.zero;
        for (int i = 0; i < column; i++)
        {
            GameObject go = GameObject.Instantiate(templateBg.gameObject);
            go.transform.parent = tf;
            pos.x = width * i;
            go.transform.localPosition = pos;
            go.transform.localScale = Vector3.one;
            GuiBagItem item = go.transform.GetComponent<GuiBagItem>();
            // Maincreat, then SetIcon(string.Empty), set up each clone as an empty slot before it
            // is stored.
            item.Maincreat();
            item.SetIcon(string.Empty);
            items[i] = item;
        }
        return items;
    }

    /// <summary>
    /// Fills a row-major grid growing right and down. Cell (r, c) goes to array index r * column +
    /// c at x = width * c, y = -height * r. With column 5 and 78-unit spacing, cell (2, 3) is index
    /// 13 at (234, -156).
    /// </summary>
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int column, float width, int row, float height)
    {
        GuiBagItem[] items = new GuiBagItem[row * column];
        Vector3 pos = Vector3.zero;
        for (int r = 0; r < row; r++)
        {
            for (int c = 0; c < column; c++)
            {
                GameObject go = GameObject.Instantiate(templateBg.gameObject);
                go.transform.parent = tf;
                pos.x = width * c;
                pos.y = -height * r;
                go.transform.localPosition = pos;
                go.transform.localScale = Vector3.one;
                GuiBagItem item = go.transform.GetComponent<GuiBagItem>();
                item.Maincreat();
                item.SetIcon(string.Empty);
                items[r * column + c] = item;
            }
        }
        return items;
    }


    string[] strname;

    /// <summary>
    /// Loads the three language strings fly1 to fly3 once. SetCarrData shows index 0, 1 or 2 when
    /// the next stage requires carrlvl 6, 8 or 10.
    /// </summary>
    private void Setstrname()
    {
        if (strname == null || strname.Length <= 0)
        {
            string name1 = SystemManager.database.GetLanguagePark("newpanel", "fly1");
            string name2 = SystemManager.database.GetLanguagePark("newpanel", "fly2");
            string name3 = SystemManager.database.GetLanguagePark("newpanel", "fly3");
            strname = new string[]
            {
                name1,
                name2,
                name3,
            };
        }
    }

    /// <summary>
    /// Career-level thresholds parsed from the comma-separated "Reincarnation" setting, loaded
    /// once. SetCarrData treats the first entry as the lowest stage and the last as the final one.
    /// </summary>
    string[] carrTrans;
    /// <summary>
    /// Stage table for the player's career, loaded once and kept for the life of the pad.
    /// </summary>
    Variant carrData;
    /// <summary>
    /// Set by SetCarrData when the player is at the final stage or fails any next-stage
    /// requirement. It then shows transBtnGr instead of transBtn.
    /// </summary>
    bool _isGr = false;//第二阶段条件限制

    /// <summary>
    /// Fills the transfer page. It finds the player's current stage entry (nowData) and next stage
    /// entry (nextData) from carrTrans and carrData, lists each entry's attributes, and colors
    /// every next-stage requirement by whether the player meets it. _isGr ends true when any
    /// requirement fails or no next stage exists, and that flag picks which transfer button shows.
    /// </summary>
    public void SetCarrData()
    {
        if (carrTrans == null)
        {
            carrTrans = LoadConfigManager.clientGeneralConfig.GetCommonConf("Reincarnation")._str.split(",");
        }
        if (carrData == null)
        {
            carrData = LoadConfigManager.svrGeneralConfig.GetCarrlvl(PlayerManager.characterInfo.carr);
        }

        _isGr = false;
        //下一级必须条件
        Variant nextData = null;
        Variant nowData = null;

        //当前属性
        if (carrTrans != null)
        {
            // Stage number shown in the header: carrlvl 7 or 8 gives 1, 9 or 10 gives 2, and 11 or
            // more gives 3. For example, carrlvl 9 displays 2.
            int carrlve = 0;
            if (PlayerManager.characterInfo.carrlvl >= 11)
            {
                carrlve = 3;
            }
            else if (PlayerManager.characterInfo.carrlvl >= 9)
            {
                carrlve = 2;
            }
            else if (PlayerManager.characterInfo.carrlvl >= 7)
            {
                carrlve = 1;
            }
            LBNowTransLvl.text = "[00ff00]" + carrlve + SystemManager.database.GetLanguagePark("ui_text", "mdlg_chainfo_181") + "[-]";

            // Below the first threshold there is no current stage. The header shows the
            // "notEvolve" text and the next stage is the first threshold's entry.
            if (PlayerManager.characterInfo.carrlvl < int.Parse(carrTrans[0]))
            {
                LBNowTransLvl.text = "[ff0000]" + SystemManager.database.GetLanguagePark("newpanel", "notEvolve") + "[-]";
                nowData = null;
                nextData = carrData["carrlvl"][int.Parse(carrTrans[0])];
            }
            else if (PlayerManager.characterInfo.carrlvl >= int.Parse(carrTrans[carrTrans.Length - 1]))
            {
                if (!_isGr)
                {
                    _isGr = true;
                }
                string _content = SystemManager.database.GetLanguagePark("newpanel", "EvolveMax");
                nowData = carrData["carrlvl"][int.Parse(carrTrans[carrTrans.Length - 1])];

                LBnowLvMax.text = SystemManager.database.GetLanguagePark("newpanel", "bagpad1") + (nowData["cutlvl"]._int + nowData["sublvl"]._int) + SystemManager.database.GetLanguagePark("newpanel", "level") + "[-]";
                LBnextLvMax.text = string.Empty;
                nextData = null;
            }
            // Between the first and last thresholds, every threshold at or below carrlvl
            // overwrites the pair, so the last match wins. With thresholds 6,8,10 and carrlvl 9,
            // entries 6 and 8 match: nowData is stage 8 and nextData stage 10. i + 1 stays in
            // range because the last threshold can never satisfy both conditions.
            for (int i = 0; i < carrTrans.Length; i++)
            {
                if (PlayerManager.characterInfo.carrlvl < int.Parse(carrTrans[carrTrans.Length - 1]) && PlayerManager.characterInfo.carrlvl >= int.Parse(carrTrans[i]))
                {
                    nowData = carrData["carrlvl"][int.Parse(carrTrans[i])];
                    nextData = carrData["carrlvl"][int.Parse(carrTrans[i + 1])];
                }
            }
        }
        // Cleared first so an earlier call's text does not remain when nowData or nextData is
        // null.
        LBNowTransData.text = string.Empty;
        LBNextTransData.text = string.Empty;
        if (nowData != null)
        {
            // Only the first element of "att" is listed. Each key is an att_mod language key
            // passed through DebugTrace.Printf with its value, and rows are separated by blank
            // lines.
            Variant vatt = nowData["att"][0];
            string att = string.Empty;
            foreach (string s1 in vatt.StrKeys)
            {
                att += DebugTrace.Printf("[ffffff]" + SystemManager.database.GetLanguagePark("att_mod", s1) + "[-]", new string[] { "  [00ff00]" + (string)vatt[s1] + "[-]" }) + "\n\n";
            }
            LBNowTransData.text = att;
            minLable.SetActive(false);
        }
        else
        {
            minLable.SetActive(true);
        }

        if (nextData != null)
        {
            Variant vatt = nextData["att"][0];
            string att = string.Empty;
            foreach (string s1 in vatt.StrKeys)
            {
                att += DebugTrace.Printf("[ffffff]" + SystemManager.database.GetLanguagePark("att_mod", s1) + "[-]", new string[] { "  [00ff00]" + (string)vatt[s1] + "[-]" }) + "\n\n";
            }
            // Appends the bagpad2 text after the next-stage attribute rows.
            att += SystemManager.database.GetLanguagePark("newpanel", "bagpad2");
            LBNextTransData.text = att;

            // When a next stage exists, these two labels are overwritten with its cutlvl, and with
            // cutlvl minus sublvl. For example, cutlvl 150 and sublvl 10 show 150 and 140.
            LBnowLvMax.text = SystemManager.database.GetLanguagePark("newpanel", "bagpad1") + nextData["cutlvl"]._int + SystemManager.database.GetLanguagePark("newpanel", "level") + "[-]";
            LBnextLvMax.text = SystemManager.database.GetLanguagePark("newpanel", "bagpad3") + (nextData["cutlvl"]._int - nextData["sublvl"]._int) + SystemManager.database.GetLanguagePark("newpanel", "level") + "[-]";

            // Walks the next stage's requirement list. A "level" entry compares its min with
            // level_. A "carrlvl" entry compares its equal value with carrlvl. An unmet
            // requirement turns its label to [ff0000] and sets _isGr; a met one stays [00ff00].
            for (int i = 0; i < nextData["attchk"].Length; i++)
            {
                string playCarrlve = (string)nextData["attchk"][i]["name"];
                if (playCarrlve == "level")
                {
                    string _str = "[00ff00]";
                    if ((uint)nextData["attchk"][i]["min"] > PlayerManager.characterInfo.level_)
                    {
                        if (!_isGr)
                        {
                            _isGr = true;
                        }
                        _str = "[ff0000]";
                    }
                    LBNeedLvl.text = _str + (string)nextData["attchk"][i]["min"];
                }
                else if (playCarrlve == "carrlvl")
                {
                    string _str = "[00ff00]";
                    string _str1 = string.Empty;
                    if ((int)nextData["attchk"][i]["equal"] > PlayerManager.characterInfo.carrlvl)
                    {
                        if (!_isGr)
                        {
                            _isGr = true;
                        }
                        _str = "[ff0000]";
                    }
                    // Required career levels other than 6, 8 and 10 leave the name part of the
                    // label empty.
                    if ((int)nextData["attchk"][i]["equal"] == 6)
                    {
                        _str1 = strname[0];
                    }
                    else if ((int)nextData["attchk"][i]["equal"] == 8)
                    {
                        _str1 = strname[1];
                    }
                    else if ((int)nextData["attchk"][i]["equal"] == 10)
                    {
                        _str1 = strname[2];
                    }

                    LBNeedCarrLvl.text = _str + _str1;
                }
            }

            // The skill-experience cost is optional. When present the label reads "have/need", for
            // example 300/500, colored [ff0000] while skexp is below the need.
            if (nextData.ContainsKey("up_skexp"))
            {
                string _str = "[00ff00]";
                if ((int)nextData["up_skexp"] > PlayerManager.characterInfo.skexp)
                {
                    if (!_isGr)
                    {
                        _isGr = true;
                    }
                    _str = "[ff0000]";
                }
                LBNeedPropNum.text = _str + PlayerManager.characterInfo.skexp + "/" + (string)nextData["up_skexp"];
            }
        }
        else
        {
            // maxLable is only ever switched on here.
            maxLable.SetActive(true);
        }

        //2阶段后条件不符什么都不做
        transBtn.SetActive(!_isGr);
        transBtnGr.SetActive(_isGr);
    }

    /// <summary>
    /// Sends the transfer request through playerFunData.transfer. Nothing here refreshes the page;
    /// that is left to whatever handles the reply.
    /// </summary>
    public void TransferButton()
    {
        GameDataManager.playerFunData.transfer();
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    public void ClickBuyitem()
    {
        // Sets PadBase.needCallBack before opening shop page 4, so that flag is already in place
        // when the shop opens.
        PadBase.needCallBack = true;
        GUIManager.PadShop.ShowPad(true, 4);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }
    #endregion

    #region 角色加点
    /// <summary>
    /// Writes the stats panels by fixed child index. Under goAttributePanel, child 0 holds combat
    /// power, child 1 the HP label and slider, and child 2 the experience label and slider.
    /// goRoleAtt rows 0 to 23 each hold two labels, caption plus value, and are written only while
    /// goRoleAtt is visible. The hierarchy must keep this order or values land in the wrong rows.
    /// </summary>
    public void SetAttValues()
    {

        // Returns while the pad is inactive, so stats are written when it is shown, not while
        // hidden.
        if (!this.gameObject.activeInHierarchy)
            return;
        goAttributePanel.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = UIUtility.ConvertToSpecNum(PlayerManager.characterInfo.combpt.ToString(), "z");
        goAttributePanel.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "[ffffff]" + PlayerManager.characterInfo.hp + " / " + PlayerManager.characterInfo.max_hp + "[-]";
        // HP is cast to float before dividing, so the slider gets a fraction from 0 to 1; for
        // example 750 / 1000 gives 0.75.
        goAttributePanel.transform.GetChild(1).GetChild(2).GetComponent<UISlider>().value = PlayerManager.characterInfo.hp / (float)PlayerManager.characterInfo.max_hp;
        goAttributePanel.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "[ffffff]" + PlayerManager.characterInfo.exp + " / " + PlayerManager.characterInfo.max_exp_ + "[-]";
        goAttributePanel.transform.GetChild(2).GetChild(2).GetComponent<UISlider>().value = PlayerManager.characterInfo.exp / PlayerManager.characterInfo.max_exp_;

        if (goRoleAtt.activeInHierarchy)
        {
            goRoleAtt.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad4") + charColor3 + PlayerManager.characterInfo.level + "[-]  [B46E00FF](" + SystemManager.database.GetLanguagePark("skill_carrlvl", "carrlvl_" + PlayerManager.characterInfo.carrlvl) + ")[-]";
            goRoleAtt.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad5") + charColor3 + PlayerManager.characterInfo.GetCarrName(PlayerManager.characterInfo.camp, (uint)PlayerManager.characterInfo.carr, (uint)PlayerManager.characterInfo.carrlvl) + "[-]";
            goRoleAtt.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad6") + charColor2 + PlayerManager.characterInfo.str + "[-]";
            goRoleAtt.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad7") + charColor2 + PlayerManager.characterInfo.agi + "[-]";
            goRoleAtt.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad8") + charColor2 + PlayerManager.characterInfo.inte + "[-]";
            goRoleAtt.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad9") + charColor2 + PlayerManager.characterInfo.con + "[-]";
            // Attack range is atk scaled by the per-mille min and max multipliers, plus the flat
            // bonuses. For example, atk 2000 with atk_min_mul 800, atk_add 50 and atk_min 100
            // gives 1600 + 50 + 100 = 1750 for the low end.
            goRoleAtt.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad10") + charColor3 + ((PlayerManager.characterInfo.atk * PlayerManager.characterInfo.atk_min_mul / 1000) + PlayerManager.characterInfo.atk_add + PlayerManager.characterInfo.atk_min) + "-" + ((PlayerManager.characterInfo.atk * PlayerManager.characterInfo.atk_max_mul / 1000) + PlayerManager.characterInfo.atk_add + PlayerManager.characterInfo.atk_max) + "[-]";
            goRoleAtt.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = string.Empty;
            goRoleAtt.transform.GetChild(4).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad11") + charColor3 + PlayerManager.characterInfo.def + "[-]";
            goRoleAtt.transform.GetChild(4).GetChild(1).GetComponent<UILabel>().text = string.Empty;
            goRoleAtt.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad13") + charColor3 + PlayerManager.characterInfo.matk + "[-]";
            goRoleAtt.transform.GetChild(5).GetChild(1).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad14") + charColor3 + PlayerManager.characterInfo.mdef + "[-]";
            goRoleAtt.transform.GetChild(6).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad15") + charColor3 + PlayerManager.characterInfo.atk_rate + "[-]";
            goRoleAtt.transform.GetChild(6).GetChild(1).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad16") + charColor3 + PlayerManager.characterInfo.miss_rate + "[-]";
            goRoleAtt.transform.GetChild(7).GetChild(0).GetComponent<UILabel>().text = SystemManager.database.GetLanguagePark("newpanel", "bagpad17");
            goRoleAtt.transform.GetChild(7).GetChild(1).GetComponent<UILabel>().text = string.Empty;
            goRoleAtt.transform.GetChild(8).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad18");
            // Per-mille values are shown as percentages by dividing by 10. For example, exatk 125
            // reads 12.5%.
            goRoleAtt.transform.GetChild(8).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((float)PlayerManager.characterInfo.exatk / 10) + "%[-]";
            goRoleAtt.transform.GetChild(9).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad19");
            goRoleAtt.transform.GetChild(9).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((float)PlayerManager.characterInfo.mexatk / 10) + "%[-]";
            goRoleAtt.transform.GetChild(10).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad20");
            goRoleAtt.transform.GetChild(10).GetChild(1).GetComponent<UILabel>().text = charColor3 + (PlayerManager.characterInfo.matk_rate + PlayerManager.characterInfo.matk_rate_add) + "[-]";
            goRoleAtt.transform.GetChild(11).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad21");
            goRoleAtt.transform.GetChild(11).GetChild(1).GetComponent<UILabel>().text = charColor3 + (PlayerManager.characterInfo.mmiss_rate + PlayerManager.characterInfo.mmiss_rate_add) + "[-]";
            goRoleAtt.transform.GetChild(12).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad22");
            // Multipliers are stored around a base of 1000, so the displayed bonus is (value -
            // 1000) / 10. For example, atk_mul 1150 shows 15%.
            goRoleAtt.transform.GetChild(12).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((PlayerManager.characterInfo.atk_mul - 1000) / 10f) + "%[-]";
            goRoleAtt.transform.GetChild(13).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad23");
            goRoleAtt.transform.GetChild(13).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((PlayerManager.characterInfo.matk_mul - 1000) / 10f) + "%[-]";
            goRoleAtt.transform.GetChild(14).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad24");
            goRoleAtt.transform.GetChild(14).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((PlayerManager.characterInfo.def_mul - 1000) / 10f) + "%[-]";
            goRoleAtt.transform.GetChild(15).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad25");
            goRoleAtt.transform.GetChild(15).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((PlayerManager.characterInfo.mdef_mul - 1000) / 10f) + "%[-]";
            goRoleAtt.transform.GetChild(16).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad26");
            goRoleAtt.transform.GetChild(16).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((PlayerManager.characterInfo.hp_mul - 1000) / 10f) + "%[-]";
            goRoleAtt.transform.GetChild(17).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad27");
            goRoleAtt.transform.GetChild(17).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((float)PlayerManager.characterInfo.extra_add_all_atk_val / 10) + "%[-]";
            goRoleAtt.transform.GetChild(18).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad28");
            // Shown as the distance from 1000: direct_add_all_atk 900 shows (1000 - 900) / 10 =
            // 10%.
            goRoleAtt.transform.GetChild(18).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((float)(1000 - PlayerManager.characterInfo.direct_add_all_atk) / 10) + "%[-]";
            goRoleAtt.transform.GetChild(19).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad29");
            goRoleAtt.transform.GetChild(19).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((float)(1000 - PlayerManager.characterInfo.direct_sub_all_atk_bak) / 10) + "%[-]";
            goRoleAtt.transform.GetChild(20).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad30");
            goRoleAtt.transform.GetChild(20).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((float)PlayerManager.characterInfo.direct_sub_def / 10) + "%[-]";
            goRoleAtt.transform.GetChild(21).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad31");
            goRoleAtt.transform.GetChild(21).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((float)PlayerManager.characterInfo.direct_sub_atker_atk / 10) + "%[-]";
            goRoleAtt.transform.GetChild(22).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad32");
            goRoleAtt.transform.GetChild(22).GetChild(1).GetComponent<UILabel>().text = charColor3 + (PlayerManager.characterInfo.exper_add / 10f) + "%[-]";
            goRoleAtt.transform.GetChild(23).GetChild(0).GetComponent<UILabel>().text = charColor1 + SystemManager.database.GetLanguagePark("newpanel", "bagpad33");
            goRoleAtt.transform.GetChild(23).GetChild(1).GetComponent<UILabel>().text = charColor3 + ((float)PlayerManager.characterInfo.mexper_add / 10) + "%[-]";
        }
    }

    public void SetRoleName1()
    {
        labRoleName1.text = PlayerManager.characterInfo.name;
    }
    #endregion


    #region 角色物品背包
    /// <summary>
    /// Unlocks the first bagOpenCount slots with OnClickItem as their click action. The rest are
    /// locked with OnClickUnLock so clicking them offers to buy space. For example, with 60 open
    /// slots, indices 0 to 59 open and 60 onward lock. Returns early while the bag index is null.
    /// </summary>
    public void SetBagItems()
    {

        if (PlayerManager.bagPacks.BagItemPackIndexs == null)
        {
            return;
        }
        for (int i = 0; i < gbisBagItem.Length; i++)
        {
            if (i < PlayerManager.bagPacks.bagOpenCount)
            {
                gbisBagItem[i].SetLock(false);
                gbisBagItem[i].posType = PositionType.Bag;
                gbisBagItem[i].ActionOnClick = OnClickItem;
            }
            else
            {
                gbisBagItem[i].SetLock(true);
                gbisBagItem[i].posType = PositionType.Bag;
                gbisBagItem[i].ActionOnClick = OnClickUnLock;
            }
        }
    }

    /// <summary>
    /// Handler for the group-202 item-type filters. It stores the filter name, empties every slot,
    /// relocks the slots past bagOpenCount, and refills through SelectedItem so only matching items
    /// appear.
    /// </summary>
    public void SwitchToggleShowItemByType()
    {
        if (UIToggle.current.value && UIToggle.current.group == 202)
        {
            currentType = UIToggle.current.name;

            for (int i = 0; i < gbisBagItem.Length; i++)
            {
                gbisBagItem[i].SetValue(null);
                if (i >= PlayerManager.bagPacks.bagOpenCount)
                {
                    gbisBagItem[i].SetLock(true);
                    gbisBagItem[i].posType = PositionType.Bag;
                    gbisBagItem[i].ActionOnClick = OnClickUnLock;
                }
            }

            // Refills slots from the bag index and re-highlights ids still in selectedId. Items
            // the filter rejects get no slot.
            SelectedItem();
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
        }
    }

    void CleanSelect()
    {
        for (int j = 0; j < gbisBagItem.Length; j++)
        {
            gbisBagItem[j].SetSelected(false);
        }
    }

    /// <summary>
    /// Places each item through PutItemInCurrentPackage in the bag index's enumeration order, so
    /// slot order follows that order rather than the server sort.
    /// </summary>
    void SelectedItem()
    {
        foreach (var VARIABLE in PlayerManager.bagPacks.BagItemPackIndexs)
        {
            GuiBagItem guibitem = PutItemInCurrentPackage(VARIABLE.Value);
            if (guibitem != null && selectedId.Contains(guibitem.bagItem.info.id))
                guibitem.SetSelected(true);
        }
    }

    /// <summary>
    /// Refreshes one item after a change. An equipped id updates its equipment slot; bol true means
    /// only a slot already holding that id is rewritten. Otherwise it finds the bag slot with that
    /// id and updates its count if the item is still in the bag, or empties the slot and recounts
    /// if not. The main panel's red-point check runs unless the item's conf type is "16".
    /// </summary>
    public void UpdateBagItems(uint id, bool bol = false)
    {
        bool _isShowAchive = true;
        if (PlayerManager.bagPacks.EquipmentPackIndexs.ContainsKey(id))
        {
            AddEquipments(PlayerManager.bagPacks.EquipmentPackIndexs[id], bol);
        }
        else
        {
            if (gbisBagItem != null)
            {
                // Only the first bag slot with the id is handled; the loop breaks after it.
                for (int i = 0; i < gbisBagItem.Length; i++)
                {
                    if (gbisBagItem[i].bagItem != null && gbisBagItem[i].bagItem.info.id == id)
                    {
                        if (gbisBagItem[i].bagItem.baseItemTemp != null && gbisBagItem[i].bagItem.baseItemTemp.ContainsKey("conf") && gbisBagItem[i].bagItem.baseItemTemp["conf"].ContainsKey("type") && gbisBagItem[i].bagItem.baseItemTemp["conf"]["type"]._str.Equals("16"))
                        {
                            _isShowAchive = false;
                        }
                        if (PlayerManager.bagPacks.BagItemPackIndexs.ContainsKey(id))
                        {
                            gbisBagItem[i].posType = PositionType.Bag;
                            gbisBagItem[i].SetItemNum((int)gbisBagItem[i].bagItem.info.cnt);
                            gbisBagItem[i].UpdateBagItemShow();
                            gbisBagItem[i].ActionOnClick = OnClickItem;
                        }
                        else
                        {
                            gbisBagItem[i].SetValue(null);
                            gbisBagItem[i].posType = PositionType.Bag;
                            RefreshCapCount();
                        }
                        break;
                    }
                }
            }
            // Every non-equipped update is also forwarded to WuxunPanel, even when no bag slot
            // here held the id.
            GUIManager.WuxunPanel.UpdateBagItems(id, bol);
        }
        if (_isShowAchive)
            GUIManager.MainGUIPanel.CheckSelfRedPoint();
    }

    /// <summary>
    /// 检查背包物品是否比身上的装备好
    /// </summary>
    public void CheckBagItemScore()
    {
        // Marks each bag slot holding an item that has an upSprite, tp 3, and passes the player's
        // attchk check. Comparison 1 shows the up-arrow sprite, -1 the down-arrow sprite, and 0
        // hides the marker. Other return values and other items keep their current marker.
        if (gbisBagItem != null)
        {
            for (int i = 0; i < gbisBagItem.Length; i++)
            {
                BagItem item = gbisBagItem[i].bagItem;
                if (item != null && gbisBagItem[i].upSprite != null && item.baseItemTemp.ContainsKey("tp") && item.baseItemTemp["tp"]._int == 3 && item.baseItemTemp.ContainsKey("conf") && checks.is_attchk_bagPad(item.baseItemTemp["conf"]["attchk"], PlayerManager.characterInfo, null, false))
                {
                    int ret = PlayerManager.bagPacks.is_better_equip_BagPad(item.info, PlayerManager.characterInfo, item.baseItemTemp["conf"]);
                    if (ret == 1)
                    {
                        //装备比身上的好
                        gbisBagItem[i].SetUpSpriteName("向上箭头");
                        gbisBagItem[i].upSprite.gameObject.SetActive(true);
                    }
                    else if (ret == -1)
                    {
                        //装备比身上的差
                        gbisBagItem[i].SetUpSpriteName("向下箭头");
                        gbisBagItem[i].upSprite.gameObject.SetActive(true);
                    }
                    else if (ret == 0)
                    {
                        //一样
                        gbisBagItem[i].upSprite.gameObject.SetActive(false);
                    }
                }
            }
        }
        // WuxunPanel recomputes its own markers on every call, even when gbisBagItem is null.
        GUIManager.WuxunPanel.CheckBagItemScore();
    }

    /// <summary>
    /// Moves an equipped item into the bag view. It marks the item as a bag item, gives it a slot,
    /// adds it to BagItemPackIndexs and recounts. The equipment index entry is not removed here. An
    /// id missing from the equipment index only logs a message.
    /// </summary>
    public void AddBagItemForEquipmentPack(uint id)
    {
        if (PlayerManager.bagPacks.EquipmentPackIndexs.ContainsKey(id))
        {
            PlayerManager.bagPacks.EquipmentPackIndexs[id].posType = PositionType.Bag;
            PutItemInCurrentPackage(PlayerManager.bagPacks.EquipmentPackIndexs[id]);

            PlayerManager.bagPacks.BagItemPackIndexs.Add(id, PlayerManager.bagPacks.EquipmentPackIndexs[id]);
            RefreshCapCount();
        }
        else
        {
            Debug.Log("物品数据中不存在该数据！");
        }
    }

    /// <summary>
    /// Puts an item into the first empty bag slot if it passes the active type filter and returns
    /// that slot. It returns null when the filter rejects the item or no slot is empty. WuxunPanel
    /// receives the item first, whatever the filter says.
    /// </summary>
    public GuiBagItem PutItemInCurrentPackage(BagItem bi)
    {
        GUIManager.WuxunPanel.PutItemInCurrentPackage(bi);
        // BtnEquipment keeps only type 1. BtnMaterial keeps types 2, 4 and 32. BtnGoods keeps
        // types 0 and 16. Any other currentType keeps everything.
        if (currentType == "BtnEquipment")
        {
            if (bi.GetBaseItemTempValue("type")._int32 != 1)
            {
                return null;
            }
        }
        else if (currentType == "BtnMaterial")
        {
            if (bi.GetBaseItemTempValue("type")._int32 != 2 && bi.GetBaseItemTempValue("type")._int32 != 4 && bi.GetBaseItemTempValue("type")._int32 != 32)
            {
                return null;
            }
        }
        else if (currentType == "BtnGoods")
        {
            if (bi.GetBaseItemTempValue("type")._int32 != 0 && bi.GetBaseItemTempValue("type")._int32 != 16)
            {
                return null;
            }
        }
        if (gbisBagItem != null)
        {
            for (int i = 0; i < gbisBagItem.Length; i++)
            {
                // A slot counts as empty only when bagItem is null. Locked slots past bagOpenCount
                // have no item, so they can also be filled here.
                if (gbisBagItem[i].bagItem == null)
                {
                    gbisBagItem[i].SetValue(bi);
                    gbisBagItem[i].ActionOnClick = OnClickItem;
                    // Same better/worse/equal marker rule as CheckBagItemScore, applied to the
                    // newly placed item only.
                    if (gbisBagItem[i].upSprite != null && bi.baseItemTemp.ContainsKey("tp") && bi.baseItemTemp["tp"]._int == 3 && bi.baseItemTemp.ContainsKey("conf") && checks.is_attchk_bagPad(bi.baseItemTemp["conf"]["attchk"], PlayerManager.characterInfo, null, false))
                    {
                        int ret = PlayerManager.bagPacks.is_better_equip_BagPad(bi.info, PlayerManager.characterInfo, bi.baseItemTemp["conf"]);
                        if (ret == 1)
                        {
                            //装备比身上的好
                            gbisBagItem[i].SetUpSpriteName("向上箭头");
                            gbisBagItem[i].upSprite.gameObject.SetActive(true);
                        }
                        else if (ret == -1)
                        {
                            //装备比身上的差
                            gbisBagItem[i].SetUpSpriteName("向下箭头");
                            gbisBagItem[i].upSprite.gameObject.SetActive(true);
                        }
                        else if (ret == 0)
                        {
                            //一样
                            gbisBagItem[i].upSprite.gameObject.SetActive(false);
                        }
                    }

                    return gbisBagItem[i];
                }
            }
        }

        return null;
    }

    public void AddBagItemForBagItemPack(BagItem bi)
    {
        // Any returned slot is ignored; the capacity count and the low-space popup refresh either
        // way.
        PutItemInCurrentPackage(bi);
        RefreshCapCount();
    }

    public void RemoveBagItem(uint id)
    {
        // WuxunPanel is told first, even when gbisBagItem is null.
        GUIManager.WuxunPanel.RemoveBagItem(id);
        if (gbisBagItem != null)
        {
            for (int i = 0; i < gbisBagItem.Length; i++)
            {
                if (gbisBagItem[i].bagItem != null)
                {
                    if (gbisBagItem[i].bagItem.info.id == id)
                    {
                        gbisBagItem[i].SetValue(null);
                        break;
                    }
                }
            }
        }
        RefreshCapCount();
    }

    /// <summary>
    /// CheckCapLeft runs first, so the low-space popup can show on any add or remove. The label
    /// shows held/open, for example 176/180.
    /// </summary>
    public void RefreshCapCount()
    {
        CheckCapLeft();
        labCapCount.text = PlayerManager.bagPacks.BagItemPackIndexs.Count + "/" + PlayerManager.bagPacks.bagOpenCount;
    }

    #endregion

    #region 装备放入身体部位


    /// <summary>
    /// Shows the name at once. With mate_cid &gt; 0 the mate's name is requested asynchronously and
    /// _setMarryName fills it in later. With no mate the mate label is hidden.
    /// </summary>
    public void SetRoleName()
    {
        labRoleName.text = PlayerManager.characterInfo.name;
        if (PlayerManager.characterInfo.mate_cid > 0)
        {
            RemotePlayerManager.Instance.GetPlayerInfoByCid(PlayerManager.characterInfo.mate_cid, _setMarryName);
        }
        else
        {
            MarryName.gameObject.SetActive(false);
        }
    }

    private void _setMarryName(uint cid, NetSocket.Request.s2c_query_ply_info_res res)
    {
        // The mate label is only shown once the reply arrives. Until then it keeps its previous
        // visibility.
        MarryName.gameObject.SetActive(true);
        MarryName.text = SystemManager.database.GetLanguagePark("newpanel", "bagpad34") + res.name;
    }

    /// <summary>
    /// Builds the three equipment slot groups once, places every equipped item that has template
    /// data, then sets the placeholder icons. Returns before building anything while the equipment
    /// index is null.
    /// </summary>
    public void SetEquipments()
    {
        if (PlayerManager.bagPacks.EquipmentPackIndexs == null)
        {
            return;
        }
        if (gbisEquipmentItemsLeft == null)
        {
            // Slots are created only when null, so repeated calls reuse them. The quality frame's
            // alpha is set to 0.02, which leaves it nearly transparent on these slots.
            gbisEquipmentItemsLeft = GuiBagItemTools.instance.CreateGuiBagItems(tfEquipmentLeft, 5, 80, BagItemDiret.vertical, BagItemStartingPoint.down);
            for (int i = 0; i < gbisEquipmentItemsLeft.Length; i++)
            {
                gbisEquipmentItemsLeft[i].uiQual.alpha = 0.02f;
            }
        }
        if (gbisEquipmentItemsRight == null)
        {
            gbisEquipmentItemsRight = GuiBagItemTools.instance.CreateGuiBagItems(tfEquipmentRight, 5, 80, BagItemDiret.vertical, BagItemStartingPoint.down);
            for (int i = 0; i < gbisEquipmentItemsRight.Length; i++)
            {
                gbisEquipmentItemsRight[i].uiQual.alpha = 0.02f;
            }
        }
        if (gbisEquipmentItemsBottom == null)
        {
            gbisEquipmentItemsBottom = GuiBagItemTools.instance.CreateGuiBagItems(tfEquipmentBottom, 5, 96, BagItemDiret.horizontal, BagItemStartingPoint.right);
            for (int i = 0; i < gbisEquipmentItemsBottom.Length; i++)
            {
                gbisEquipmentItemsBottom[i].uiQual.alpha = 0.02f;
            }
        }

        foreach (var VARIABLE in PlayerManager.bagPacks.EquipmentPackIndexs)
        {
            if (VARIABLE.Value.baseItemTemp != null)
            {
                // Every equipped item is tagged as a body item before placement. The default bol
                // false lets paired positions take their first empty slot.
                VARIABLE.Value.posType = PositionType.Body;
                AddEquipments(VARIABLE.Value);
            }
        }

        //未装备的初始化图标
        gbisEquipmentItemsLeft[0].SetBackground("武器", roleAltas);
        gbisEquipmentItemsLeft[1].SetBackground("衣服", roleAltas);
        gbisEquipmentItemsLeft[2].SetBackground("护手", roleAltas);
        gbisEquipmentItemsLeft[3].SetBackground("护手", roleAltas);
        gbisEquipmentItemsLeft[4].SetBackground("鞋子", roleAltas);

        gbisEquipmentItemsRight[0].SetBackground("项链", roleAltas);
        gbisEquipmentItemsRight[1].SetBackground("耳环", roleAltas);
        gbisEquipmentItemsRight[2].SetBackground("耳环", roleAltas);
        gbisEquipmentItemsRight[3].SetBackground("戒指", roleAltas);
        gbisEquipmentItemsRight[4].SetBackground("戒指", roleAltas);

        gbisEquipmentItemsBottom[0].SetBackground("护心镜", roleAltas);
        gbisEquipmentItemsBottom[1].SetBackground("令牌", roleAltas);
        gbisEquipmentItemsBottom[2].SetBackground("宠物", roleAltas);
        gbisEquipmentItemsBottom[3].SetBackground("坐骑", roleAltas);
        gbisEquipmentItemsBottom[4].SetBackground("玉佩", roleAltas);
    }

    string tempids1;
    private string[] Ltpidcamp1;

    /// <summary>
    /// Returns true when the template id, as a string, appears in the comma-separated
    /// "wuxunequipid" setting. The setting is read and split on the first call only.
    /// </summary>
    private bool isWxEqp(string id)
    {
        if (tempids1 == null)
        {
            tempids1 = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("wuxunequipid");
            Ltpidcamp1 = tempids1.split(",");
        }

        if (Array.IndexOf(Ltpidcamp1, id) >= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves a bag item onto the body: tags it, places it in its slot, and adds it to the equipment
    /// index if missing. It then rebuilds characterInfo.eqp, applies the forge effect and refreshes
    /// the bag arrows. The in-game model's equipment is refreshed once the player controller has
    /// finished initialising.
    /// </summary>
    public void UpdateEquipments(uint serverid)
    {
        if (PlayerManager.bagPacks.BagItemPackIndexs.ContainsKey(serverid))
        {
            PlayerManager.bagPacks.BagItemPackIndexs[serverid].posType = PositionType.Body;
            AddEquipments(PlayerManager.bagPacks.BagItemPackIndexs[serverid]);
            if (!PlayerManager.bagPacks.EquipmentPackIndexs.ContainsKey(serverid))
            {
                // Cast to EquipmentItem because the equipment index stores that type; the bag
                // entry must therefore be an EquipmentItem.
                PlayerManager.bagPacks.EquipmentPackIndexs.Add(serverid, (EquipmentItem)PlayerManager.bagPacks.BagItemPackIndexs[serverid]);
            }
        }

        //修改角色身上装备列表
        PlayerManager.characterInfo.eqp.Clear();
        List<uint> wuxunlivels = new List<uint>();
        foreach (var item in PlayerManager.bagPacks.EquipmentPackIndexs)
        {
            EquipmentItem eq = item.Value;
            PlayerManager.characterInfo.eqp.Add(eq.info);
            // Template 44651 and ids in the wuxunequipid list are left out of the forge-level set.
            if (eq.info.tpid != 44651u && !isWxEqp(eq.info.tpid.ToString()))
            {
                wuxunlivels.Add(eq.info.flvl);
            }
        }
        // After sorting, index 0 holds the lowest forge level. The effect is applied only with at
        // least 15 counted pieces whose lowest level exceeds 6. For example, 15 pieces with
        // minimum 7 apply level 7, but one piece at 6 blocks it.
        wuxunlivels.Sort();

        if (wuxunlivels.Count >= 15 && wuxunlivels[0] > 6)
        {
            PlayerManager.Instance.SetForgeEffName(PlayController.Instance, (int)wuxunlivels[0], (int)PlayerManager.characterInfo.camp, PlayerManager.characterInfo.nobshow);
        }
        PlayerManager.characterInfo.UpdateEqp();
        CheckBagItemScore();

        if (PlayController.Instance != null && PlayController.Instance.IsCompInitialed_get)
        {
            PlayController.Instance.components.equipModelMgr.RefreshEquips();
        }
    }

    /// <summary>
    /// Unequips an item. If the player controller is ready, the forge effect is removed when at
    /// least 15 pieces count, and the item is taken off the in-game model. Then the slot is
    /// cleared, the item leaves the equipment index, and characterInfo.eqp is rebuilt from what
    /// remains.
    /// </summary>
    public void RemoveEquipments(uint serverid)
    {
        if (PlayerManager.bagPacks.EquipmentPackIndexs.ContainsKey(serverid))
        {
            if (PlayController.Instance != null && PlayController.Instance.IsCompInitialed_get)
            {
                // The piece being removed is still in the index here, so the 15-piece test counts
                // the state before removal.
                List<uint> wuxunlivels = new List<uint>();
                foreach (var it in PlayerManager.bagPacks.EquipmentPackIndexs)
                {
                    EquipmentItem eq = it.Value;
                    if (eq.info.tpid != 44651u && !isWxEqp(eq.info.tpid.ToString()))
                    {
                        wuxunlivels.Add(eq.info.flvl);
                    }
                }
                wuxunlivels.Sort();

                if (wuxunlivels.Count >= 15)
                {
                    PlayerManager.Instance.RemoveForgeParticle(PlayController.Instance, wuxunlivels[0],
                        PlayerManager.characterInfo.camp);
                    DeleteWuXEff();
                }
                PlayController.Instance.RemoveShowEquip(
                    PlayerManager.bagPacks.EquipmentPackIndexs[serverid].info.tpid);
            }

            // The slot is cleared before the index entry is removed; DelEquipments reads the
            // item's pos and id from it.
            DelEquipments(PlayerManager.bagPacks.EquipmentPackIndexs[serverid]);
            PlayerManager.bagPacks.EquipmentPackIndexs.Remove(serverid);
        }

        //修改角色身上装备列表
        PlayerManager.characterInfo.eqp.Clear();
        foreach (var VARIABLE in PlayerManager.bagPacks.EquipmentPackIndexs)
        {
            EquipmentItem eq = VARIABLE.Value;
            PlayerManager.characterInfo.eqp.Add(eq.info);
        }
        PlayerManager.characterInfo.UpdateEqp();
    }

    /// <summary>
    /// Only turns the upgrade marker on. Clearing it is left to DelEquipments, so a refreshed slot
    /// keeps a marker set earlier.
    /// </summary>
    private void setEquipmentUp(GuiBagItem item)
    {
        if (UIToolTipBase.isEquipmentUp(item.bagItem))
        {
            item.equipmentUp.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Puts an item into the slot for its template pos. Positions 1, 7 and 9 each have two slots.
    /// With bol true, only a slot already holding the same id is rewritten. Otherwise the item
    /// fills the first empty slot of the pair. When both are full, the first slot is rewritten only
    /// if it already holds this id. Positions 11 and 12 are ignored, 16 to 22 go to WuxunPanel, and
    /// unlisted values are dropped. Nothing happens until SetEquipments has built all three arrays.
    /// </summary>
    public void AddEquipments(BagItem equip, bool bol = false)
    {
        if (gbisEquipmentItemsRight == null || gbisEquipmentItemsLeft == null || gbisEquipmentItemsBottom == null)
        {
            return;
        }
        switch (equip.GetBaseItemTempValue("pos")._int32)
        {
            case 1:
                if (bol)
                {
                    if (gbisEquipmentItemsRight[1].bagItem != null)
                    {
                        if (gbisEquipmentItemsRight[1].bagItem.info.id == equip.info.id)
                        {
                            gbisEquipmentItemsRight[1].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsRight[1]);
                        }
                    }
                    if (gbisEquipmentItemsRight[2].bagItem != null)
                    {
                        if (gbisEquipmentItemsRight[2].bagItem.info.id == equip.info.id)
                        {
                            gbisEquipmentItemsRight[2].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsRight[2]);
                        }
                    }
                }
                else
                {
                    if (gbisEquipmentItemsRight[1].bagItem == null)
                    {
                        gbisEquipmentItemsRight[1].SetValue(equip);
                        setEquipmentUp(gbisEquipmentItemsRight[1]);
                    }
                    else
                    {
                        if (gbisEquipmentItemsRight[2].bagItem == null)
                        {
                            gbisEquipmentItemsRight[2].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsRight[2]);
                        }
                        else
                        {
                            if (gbisEquipmentItemsRight[1].bagItem != null)
                            {
                                if (gbisEquipmentItemsRight[1].bagItem.info.id == equip.info.id)
                                {
                                    gbisEquipmentItemsRight[1].SetValue(equip);
                                    setEquipmentUp(gbisEquipmentItemsRight[1]);
                                }
                            }
                            else if (gbisEquipmentItemsRight[2].bagItem != null)
                            {
                                if (gbisEquipmentItemsRight[2].bagItem.info.id == equip.info.id)
                                {
                                    gbisEquipmentItemsRight[2].SetValue(equip);
                                    setEquipmentUp(gbisEquipmentItemsRight[2]);
                                }
                            }
                        }
                    }
                }
                break;
            case 2:
                gbisEquipmentItemsRight[0].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsRight[0]);
                break;
            case 3:
                gbisEquipmentItemsLeft[1].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsLeft[1]);
                break;
            case 4:
                gbisEquipmentItemsBottom[0].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsBottom[0]);
                break;
            case 5:
                gbisEquipmentItemsLeft[4].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsLeft[4]);
                break;
            case 6:
                gbisEquipmentItemsLeft[0].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsLeft[0]);
                break;
            case 7:
                if (bol)
                {
                    if (gbisEquipmentItemsLeft[2].bagItem != null)
                    {
                        if (gbisEquipmentItemsLeft[2].bagItem.info.id == equip.info.id)
                        {
                            gbisEquipmentItemsLeft[2].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsLeft[2]);
                        }
                    }
                    if (gbisEquipmentItemsLeft[3].bagItem != null)
                    {
                        if (gbisEquipmentItemsLeft[3].bagItem.info.id == equip.info.id)
                        {
                            gbisEquipmentItemsLeft[3].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsLeft[3]);
                        }
                    }
                }
                else
                {
                    if (gbisEquipmentItemsLeft[2].bagItem == null)
                    {
                        gbisEquipmentItemsLeft[2].SetValue(equip);
                        setEquipmentUp(gbisEquipmentItemsLeft[2]);
                    }
                    else
                    {
                        if (gbisEquipmentItemsLeft[3].bagItem == null)
                        {
                            gbisEquipmentItemsLeft[3].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsLeft[3]);
                        }
                        else
                        {
                            if (gbisEquipmentItemsLeft[2].bagItem != null)
                            {
                                if (gbisEquipmentItemsLeft[2].bagItem.info.id == equip.info.id)
                                {
                                    gbisEquipmentItemsLeft[2].SetValue(equip);
                                    setEquipmentUp(gbisEquipmentItemsLeft[2]);
                                }
                            }
                            else if (gbisEquipmentItemsLeft[3].bagItem != null)
                            {
                                if (gbisEquipmentItemsLeft[3].bagItem.info.id == equip.info.id)
                                {
                                    gbisEquipmentItemsLeft[3].SetValue(equip);
                                    setEquipmentUp(gbisEquipmentItemsLeft[3]);
                                }
                            }
                        }
                    }
                }
                break;
            case 8:
                gbisEquipmentItemsBottom[1].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsBottom[1]);
                break;
            case 9:
                if (bol)
                {
                    if (gbisEquipmentItemsRight[3].bagItem != null)
                    {
                        if (gbisEquipmentItemsRight[3].bagItem.info.id == equip.info.id)
                        {
                            gbisEquipmentItemsRight[3].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsRight[3]);
                        }
                    }
                    if (gbisEquipmentItemsRight[4].bagItem != null)
                    {
                        if (gbisEquipmentItemsRight[4].bagItem.info.id == equip.info.id)
                        {
                            gbisEquipmentItemsRight[4].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsRight[4]);
                        }
                    }
                }
                else
                {
                    if (gbisEquipmentItemsRight[3].bagItem == null)
                    {
                        gbisEquipmentItemsRight[3].SetValue(equip);
                        setEquipmentUp(gbisEquipmentItemsRight[3]);
                    }
                    else
                    {
                        if (gbisEquipmentItemsRight[4].bagItem == null)
                        {
                            gbisEquipmentItemsRight[4].SetValue(equip);
                            setEquipmentUp(gbisEquipmentItemsRight[4]);
                        }
                        else
                        {
                            if (gbisEquipmentItemsRight[3].bagItem != null)
                            {
                                if (gbisEquipmentItemsRight[3].bagItem.info.id == equip.info.id)
                                {
                                    gbisEquipmentItemsRight[3].SetValue(equip);
                                    setEquipmentUp(gbisEquipmentItemsRight[3]);
                                }
                            }
                            else if (gbisEquipmentItemsRight[4].bagItem != null)
                            {
                                if (gbisEquipmentItemsRight[4].bagItem.info.id == equip.info.id)
                                {
                                    gbisEquipmentItemsRight[4].SetValue(equip);
                                    setEquipmentUp(gbisEquipmentItemsRight[4]);
                                }
                            }
                        }
                    }
                }
                break;
            case 10:
                gbisEquipmentItemsBottom[3].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsBottom[3]);
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                gbisEquipmentItemsBottom[2].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsBottom[2]);
                break;
            case 14:
                gbisEquipmentItemsBottom[4].SetValue(equip);
                setEquipmentUp(gbisEquipmentItemsBottom[4]);
                break;
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
                GUIManager.WuxunPanel.AddEquipments(equip);
                break;
        }
        // Placeholder icons are reapplied after every placement, whatever the pos was.
        gbisEquipmentItemsLeft[0].SetBackground("武器", roleAltas);
        gbisEquipmentItemsLeft[1].SetBackground("衣服", roleAltas);
        gbisEquipmentItemsLeft[2].SetBackground("护手", roleAltas);
        gbisEquipmentItemsLeft[3].SetBackground("护手", roleAltas);
        gbisEquipmentItemsLeft[4].SetBackground("鞋子", roleAltas);

        gbisEquipmentItemsRight[0].SetBackground("项链", roleAltas);
        gbisEquipmentItemsRight[1].SetBackground("耳环", roleAltas);
        gbisEquipmentItemsRight[2].SetBackground("耳环", roleAltas);
        gbisEquipmentItemsRight[3].SetBackground("戒指", roleAltas);
        gbisEquipmentItemsRight[4].SetBackground("戒指", roleAltas);

        gbisEquipmentItemsBottom[0].SetBackground("护心镜", roleAltas);
        gbisEquipmentItemsBottom[1].SetBackground("令牌", roleAltas);
        gbisEquipmentItemsBottom[2].SetBackground("宠物", roleAltas);
        gbisEquipmentItemsBottom[3].SetBackground("坐骑", roleAltas);
        gbisEquipmentItemsBottom[4].SetBackground("玉佩", roleAltas);
    }

    /// <summary>
    /// Spawns the character model from the character's career, sex, clothing and weapon. The forge
    /// effect is added only when at least 15 pieces are equipped, using the same lowest-level rule
    /// as UpdateEquipments. Here it attaches to the panel model rather than the in-game player.
    /// </summary>
    public void AddModeToPanel()
    {
        modelParent.SpawnGuiCharModel(modelParent.transform, PlayerManager.characterInfo.carr, (int)PlayerManager.characterInfo.sex, PlayerManager.characterInfo.clothing, PlayerManager.characterInfo.weapon_right_, 0f, PlayerManager.characterInfo.isEduCloth, PlayerManager.characterInfo.isEduWeapon, null,150,true);

        // Counts all equipped entries first. The later check also requires 15 pieces after
        // template 44651 and the wuxunequipid ids are excluded.
        if (PlayerManager.characterInfo != null && PlayerManager.bagPacks.EquipmentPackIndexs.Count >= 15)
        {
            List<uint> wuxunlevels = new List<uint>();
            foreach (var item in PlayerManager.bagPacks.EquipmentPackIndexs)
            {
                EquipmentItem eq = item.Value;
                if (eq.info.tpid != 44651u && !isWxEqp(eq.info.tpid.ToString()))
                {
                    wuxunlevels.Add(eq.info.flvl);
                }
            }
            wuxunlevels.Sort();
            if (wuxunlevels.Count >= 15 && wuxunlevels[0] > 6)
            {
                modelParent.AddWuxunEffectToModel((int)wuxunlevels[0], (int)PlayerManager.characterInfo.camp);
            }
        }
    }

    public void DeleteWuXEff()
    {
        if (modelParent != null)
        {
            modelParent.DeleteWuXEff();
        }
    }

    /// <summary>
    /// Opens the tooltip of the equipped item whose template id equals BaoBao_id. Returns at once
    /// when BaoBao_id casts to 0 or less. The loop does not stop at the first match, so every
    /// matching entry opens the tooltip in turn.
    /// </summary>
    public void OnClickBaobao()
    {
        int baobaoId = (int)PlayerManager.characterInfo.BaoBao_id;
        if (baobaoId <= 0)
            return;
        foreach (KeyValuePair<uint, EquipmentItem> kv in PlayerManager.bagPacks.EquipmentPackIndexs)
        {
            uint id = kv.Key;
            EquipmentItem equip = kv.Value;

            if (equip.info.tpid == baobaoId)
            {
                UIToolTipManager.Instance.ShowPad(true, equip);
            }
        }
    }

    /// <summary>
    /// Spawns the pet model when BaoBao_id is set, otherwise destroys any pet model shown.
    /// </summary>
    public void AddModeToPanelBaobao()
    {
        if (PlayerManager.characterInfo.BaoBao_id != 0)
        {
            BaobaoParent.SpawnNuiModel(BaobaoParent.transform, (int)PlayerManager.characterInfo.BaoBao_id, 0, 0, () =>
            {
                // Runs after the spawn completes, so the Animator is read from the newly created
                // child.
                PandaAni = BaobaoParent.transform.GetChild(0).GetComponent<Animator>();
            });
        }
        else
        {
            NGUITools.DestroyChildren(BaobaoParent.transform);
        }
    }

    #endregion

    /// <summary>
    /// Empties the slot for the item's pos and hides its upgrade marker. Paired positions 1, 7 and
    /// 9 clear only the slot whose item id matches. Single positions clear their slot whatever it
    /// holds. Only gbisEquipmentItemsRight is checked for null, so the other two arrays must
    /// already exist.
    /// </summary>
    public void DelEquipments(BagItem equip)
    {
        if (gbisEquipmentItemsRight == null)
        {
            return;
        }
        switch (equip.GetBaseItemTempValue("pos")._int32)
        {
            case 1:
                if (gbisEquipmentItemsRight[1].bagItem != null)
                {
                    if (gbisEquipmentItemsRight[1].bagItem.info.id == equip.info.id)
                    {
                        gbisEquipmentItemsRight[1].SetValue(null);
                        gbisEquipmentItemsRight[1].equipmentUp.gameObject.SetActive(false);
                    }
                }
                if (gbisEquipmentItemsRight[2].bagItem != null)
                {
                    if (gbisEquipmentItemsRight[2].bagItem.info.id == equip.info.id)
                    {
                        gbisEquipmentItemsRight[2].SetValue(null);
                        gbisEquipmentItemsRight[2].equipmentUp.gameObject.SetActive(false);
                    }
                }
                break;
            case 2:
                gbisEquipmentItemsRight[0].SetValue(null);
                gbisEquipmentItemsRight[0].equipmentUp.gameObject.SetActive(false);
                break;
            case 3:
                gbisEquipmentItemsLeft[1].SetValue(null);
                gbisEquipmentItemsLeft[1].equipmentUp.gameObject.SetActive(false);
                break;
            case 4:
                gbisEquipmentItemsBottom[0].SetValue(null);
                gbisEquipmentItemsBottom[0].equipmentUp.gameObject.SetActive(false);
                break;
            case 5:
                gbisEquipmentItemsLeft[4].SetValue(null);
                gbisEquipmentItemsLeft[4].equipmentUp.gameObject.SetActive(false);
                break;
            case 6:
                gbisEquipmentItemsLeft[0].SetValue(null);
                gbisEquipmentItemsLeft[0].equipmentUp.gameObject.SetActive(false);
                break;
            case 7:
                if (gbisEquipmentItemsLeft[2].bagItem != null)
                {
                    if (gbisEquipmentItemsLeft[2].bagItem.info.id == equip.info.id)
                    {
                        gbisEquipmentItemsLeft[2].SetValue(null);
                        gbisEquipmentItemsLeft[2].equipmentUp.gameObject.SetActive(false);
                    }
                }
                if (gbisEquipmentItemsLeft[3].bagItem != null)
                {
                    if (gbisEquipmentItemsLeft[3].bagItem.info.id == equip.info.id)
                    {
                        gbisEquipmentItemsLeft[3].SetValue(null);
                        gbisEquipmentItemsLeft[3].equipmentUp.gameObject.SetActive(false);
                    }
                }
                break;
            case 8:
                gbisEquipmentItemsBottom[1].SetValue(null);
                gbisEquipmentItemsBottom[1].equipmentUp.gameObject.SetActive(false);
                break;
            case 9:
                if (gbisEquipmentItemsRight[3].bagItem != null)
                {
                    if (gbisEquipmentItemsRight[3].bagItem.info.id == equip.info.id)
                    {
                        gbisEquipmentItemsRight[3].SetValue(null);
                        gbisEquipmentItemsRight[3].equipmentUp.gameObject.SetActive(false);
                    }
                }
                if (gbisEquipmentItemsRight[4].bagItem != null)
                {
                    if (gbisEquipmentItemsRight[4].bagItem.info.id == equip.info.id)
                    {
                        gbisEquipmentItemsRight[4].SetValue(null);
                        gbisEquipmentItemsRight[4].equipmentUp.gameObject.SetActive(false);
                    }
                }
                break;
            case 10:
                gbisEquipmentItemsBottom[3].SetValue(null);
                gbisEquipmentItemsBottom[3].equipmentUp.gameObject.SetActive(false);
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                gbisEquipmentItemsBottom[2].SetValue(null);
                gbisEquipmentItemsBottom[2].equipmentUp.gameObject.SetActive(false);
                break;
            case 14:
                gbisEquipmentItemsBottom[4].SetValue(null);
                gbisEquipmentItemsBottom[4].equipmentUp.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Passes the chain-system config for the current character to BagLinkTips. Returns when the
    /// config is null.
    /// </summary>
    public void SetChainSystem()
    {
        RoleInfo chainInfo = PlayerManager.characterInfo;
        Variant data = UIUtility.GetChainSystemConf(chainInfo);
        if (data == null || chainInfo == null)
            return;

        this.BagLinkTips.CreateChainTile(data, chainInfo, true);
    }

    #region 出售

    /// <summary>
    /// Free space is bagOpenCount minus items held. With 1 to 6 free, a centered popup shows the
    /// count; for example 180 - 176 = 4 shows bagpad35 with 4. With 0 or fewer, the bagpad36 popup
    /// shows. Nothing shows when no UIToolTipManager instance exists.
    /// </summary>
    private void CheckCapLeft()
    {
        long BagMax = PlayerManager.bagPacks.bagOpenCount - PlayerManager.bagPacks.BagItemPackIndexs.Count;

        if (UIToolTipManager.Instance != null)
        {
            if (BagMax <= 6 && BagMax > 0)
            {
                UIToolTipManager.Instance.ShowPopTipMessage(string.Format(SystemManager.database.GetLanguagePark("newpanel", "bagpad35"), BagMax), PopTipMsgType.SYSMSG_TYPE_CENTER3);
            }
            else if (BagMax <= 0)
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "bagpad36"), PopTipMsgType.SYSMSG_TYPE_CENTER3);
            }
        }
    }

    /// <summary>
    /// Builds the sale slots once through GuiBagItemTools and makes each slot's click cancel its
    /// sale entry.
    /// </summary>
    public void SetSaleItems()
    {
        if (gbisSaleItem == null)
        {
            gbisSaleItem = GuiBagItemTools.instance.CreateGuiBagItems(tfSaleTtems, 5, 75, 6, 75);
            for (int i = 0; i < gbisSaleItem.Length; i++)
            {
                gbisSaleItem[i].ActionOnClick = OnClickCancleSale;
            }
        }
    }

    /// <summary>
    /// Removes an item from the sale area and un-highlights the first bag slot with the same id.
    /// The click action is set again because setBusinessItem switches these slots to
    /// OnClickBuyItem. An empty sale slot is left untouched.
    /// </summary>
    public void OnClickCancleSale(GuiBagItem gbi)
    {
        if (gbi.bagItem != null)
        {
            for (int i = 0; i < gbisBagItem.Length; i++)
            {
                if (gbisBagItem[i].bagItem != null)
                {
                    if (gbi.bagItem.info.id == gbisBagItem[i].bagItem.info.id)
                    {
                        gbisBagItem[i].SetSelected(false);
                        break;
                    }
                }
            }
            gbi.SetValue(null);
            gbi.ActionOnClick = OnClickCancleSale;
        }
    }

    /// <summary>
    /// Checks an item against the sale rules and, if it passes, copies it into the first empty sale
    /// slot and highlights it in the bag. It rejects null, conf pos 4, 8, 10, 11, 12, 13 or 14,
    /// items with neither gold nor sellprice, and items whose sellable is 0. The copy is a Generic
    /// BagItem built from the same info with posType Sale. It returns true whenever the checks
    /// pass; placement succeeds only if a sale slot is empty.
    /// </summary>
    public bool AddToSaleSpaceByBagItem(BagItem bi)
    {
        if (bi == null)
            return false;
        if (bi.baseItemTemp["conf"].ContainsKey("pos"))
        {
            if ((int)bi.baseItemTemp["conf"]["pos"] == 8 || (int)bi.baseItemTemp["conf"]["pos"] == 4 || (int)bi.baseItemTemp["conf"]["pos"] == 10 || (int)bi.baseItemTemp["conf"]["pos"] == 11 || (int)bi.baseItemTemp["conf"]["pos"] == 12 || (int)bi.baseItemTemp["conf"]["pos"] == 13 || (int)bi.baseItemTemp["conf"]["pos"] == 14)
            {
                return false;
            }
        }

        if (!bi.baseItemTemp["conf"].ContainsKey("gold") && !bi.baseItemTemp["conf"].ContainsKey("sellprice"))
        {
            return false;
        }

        if (bi.baseItemTemp["conf"].ContainsKey("sellable") && (int)bi.baseItemTemp["conf"]["sellable"] == 0)
        {
            return false;
        }

        for (int i = 0; i < gbisSaleItem.Length; i++)
        {
            if (gbisSaleItem[i].bagItem == null)
            {
                BagItem itemP = BagItem.Create(BagItemType.Generic);
                itemP.Init(bi.info);
                itemP.posType = PositionType.Sale;

                gbisSaleItem[i].SetValue(itemP);
                gbisSaleItem[i].ActionOnClick = OnClickCancleSale;
                break;
            }
        }

        if (gbisBagItem != null)
        {
            for (int j = 0; j < gbisBagItem.Length; j++)
            {
                if (gbisBagItem[j].bagItem != null)
                {
                    if (gbisBagItem[j].bagItem.info.id == bi.info.id)
                    {
                        gbisBagItem[j].SetSelected(true);
                        break;
                    }
                }
            }
        }
        return true;
    }

    public void OnClickBtnSale()
    {
        // Asks for confirmation first; saleItem runs only from the dialog's confirm callback.
        UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "bagpad37"), saleItem);
    }

    /// <summary>
    /// Sends a sell request for each filled sale slot in order. When an item still holds stones, it
    /// hides the tooltips, shows a choice between the forge panel and selling anyway, and stops
    /// there. The following sale slots are not sent on this call. The bag sort request is sent
    /// right after, without waiting for replies.
    /// </summary>
    void saleItem()
    {
        for (int i = 0; i < gbisSaleItem.Length; i++)
        {
            if (gbisSaleItem[i].bagItem != null)
            {
                if (PlayerManager.bagPacks.EqpHasStone(gbisSaleItem[i].bagItem))
                {
                    UIToolTipManager.Instance.SetToolTipsHide();
                    // The loop breaks after this dialog, so the captured loop variable keeps this
                    // slot's index. The sell-anyway callback therefore sells the slot that
                    // triggered the dialog.
                    UIToolTipManager.Instance.ShowSystemTip(SystemManager.database.GetLanguagePark("sellpoints", "HasStone"), () =>
                    {
                        GUIManager.ForgePanel.ShowPad(true, 1);
                    },
                        () =>
                        {
                            SaleItemById(gbisSaleItem[i]);

                        }, SystemManager.database.GetLanguagePark("ui_text", "mdlg_personaltile_2"), SystemManager.database.GetLanguagePark("ui_text", "market_tile_2"));
                    break;
                }
                SaleItemById(gbisSaleItem[i]);
            }
        }
        GameDataManager.itemData.sort_pkg(0);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    /// <summary>
    /// Fills the sale area with equipment below a quality threshold. "PutEquipW" takes qual under 4
    /// and "PutEquipR" under 5. Unselected bag slots are scanned in order, and the scan stops once
    /// selectedId reaches the number of sale slots. For example, with 30 sale slots the 31st
    /// candidate is not added. Ids are recorded whether or not AddToSaleSpaceByBagItem accepted
    /// them.
    /// </summary>
    public void OnClickBtnPut()
    {
        selectedId.Clear();
        for (int i = 0; i < gbisBagItem.Length; i++)
        {
            if (selectedId.Count >= gbisSaleItem.Length)
            {
                return;
            }
            BagItem bi = gbisBagItem[i].bagItem;
            if (bi != null && gbisBagItem[i].isSelected == false)
            {
                if (strEquipSelect == "PutEquipW")
                {
                    if (bi is EquipmentItem)
                    {
                        if ((bi as EquipmentItem).GetBaseItemTempValue("qual")._int32 < 4)
                        {
                            AddToSaleSpaceByBagItem(bi);
                            selectedId.Add(bi.info.id);
                        }
                    }
                }
                else if (strEquipSelect == "PutEquipR")
                {
                    if (bi is EquipmentItem)
                    {
                        if ((bi as EquipmentItem).GetBaseItemTempValue("qual")._int32 < 5)
                        {
                            AddToSaleSpaceByBagItem(bi);
                            selectedId.Add(bi.info.id);
                        }
                    }
                }
            }
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    /// <summary>
    /// Current quality rule for OnClickBtnPut, set by the group-203 toggles.
    /// </summary>
    string strEquipSelect = "PutEquipW";

    /// <summary>
    /// Ids put on sale by OnClickBtnPut. SelectedItem re-highlights them after a filter change, and
    /// SwitchToggle and OnClickBtnPut clear the list.
    /// </summary>
    List<uint> selectedId = new List<uint>();

    public void SwitchTogglePutEquip()
    {
        if (UIToggle.current.value && UIToggle.current.group == 203)
        {
            strEquipSelect = UIToggle.current.name;
        }
    }

    /// <summary>
    /// Sends the sell request, then clears the sale slot and bag highlight at once, without waiting
    /// for a reply.
    /// </summary>
    public void SaleItemById(GuiBagItem bi)
    {
        NetSocket.Request.c2s_sell_item a = new NetSocket.Request.c2s_sell_item();
        a.id = bi.bagItem.info.id;
        NetworkManager.ClientHandle.Send(a);
        OnClickCancleSale(bi);
    }

    /// <summary>
    /// Acts only when goSalePanel is active itself. It then empties every sale slot and removes
    /// every bag highlight.
    /// </summary>
    public void InitSalePanel()
    {
        if (goSalePanel.activeSelf)
        {
            for (int i = 0; i < gbisSaleItem.Length; i++)
            {
                gbisSaleItem[i].SetValue(null);
            }
            for (int j = 0; j < gbisBagItem.Length; j++)
            {
                gbisBagItem[j].SetSelected(false);
            }
        }
    }
    #endregion

    #region 仓库
    /// <summary>
    /// Removes the given ids from the local warehouse list and its slots, returning bag-type copies
    /// of the removed items. The first loop clears the slot at each match's list position. The
    /// second clears any slot still showing one of the ids. The list is pruned last, so the indexes
    /// used above stay valid while looping.
    /// </summary>
    public List<BagItem> repo_rmv_items(List<uint> ids)
    {
        List<BagItem> result = new List<BagItem>();
        int sum = GameDataManager.itemData._repo_items.itm.Count;
        for (int idx = 0; idx < sum; idx++)
        {
            if (ids.Contains(GameDataManager.itemData._repo_items.itm[idx].id))
            {
                BagItem itemP = BagItem.Create(BagItemType.Generic);
                itemP.Init(GameDataManager.itemData._repo_items.itm[idx]);
                itemP.posType = PositionType.Bag;
                gbisWareItem[idx].SetValue(null);
                result.Add(itemP);
            }
        }
        for (int j = 0; j < gbisWareItem.Length; j++)
        {
            if (gbisWareItem[j].bagItem != null)
            {
                if (ids.Contains(gbisWareItem[j].bagItem.info.id))
                {
                    gbisWareItem[j].SetValue(null);
                }
            }
        }

        GameDataManager.itemData._repo_items.itm.RemoveAll(r => ids.Contains(r.id));

        return result;
    }

    /// <summary>
    /// Asks the item manager to move the item from the bag into the warehouse; callers show that 1
    /// is the bag-to-warehouse direction. The current warehouse NPC id is sent with it. An empty
    /// slot sends nothing.
    /// </summary>
    public void AddToWareHouse(GuiBagItem gbi)
    {
        if (gbi.bagItem == null)
            return;
        GameDataManager.itemData.trans_repo_itm(gbi.bagItem.info.id, _wareHouseNpcId, 1, -9999999);
    }

    /// <summary>
    /// Same request with direction 0, used for warehouse-to-bag moves.
    /// </summary>
    public void AddToBagPad(GuiBagItem gbi)
    {
        if (gbi.bagItem == null)
            return;
        GameDataManager.itemData.trans_repo_itm(gbi.bagItem.info.id, _wareHouseNpcId, 0, -9999999);
    }

    /// <summary>
    /// Unlocks the first _repo_maxi warehouse slots only when the character's prepo flag is set.
    /// All other slots lock and offer the space purchase.
    /// </summary>
    public void InitWareHouse()
    {
        for (int i = 0; i < gbisWareItem.Length; i++)
        {
            if (PlayerManager.characterInfo.prepo && i < GameDataManager.itemData._repo_maxi)
            {
                gbisWareItem[i].SetLock(false);
                gbisWareItem[i].ActionOnClick = OnClickWareItem;
                gbisWareItem[i].posType = PositionType.WareHouse;
            }
            else
            {
                gbisWareItem[i].SetLock(true);
                gbisWareItem[i].ActionOnClick = OnClickUnLock;
                gbisWareItem[i].posType = PositionType.WareHouse;
            }
        }
    }

    /// <summary>
    /// Ignores the passed items and redraws from GameDataManager.itemData, but only while the
    /// warehouse panel is active itself.
    /// </summary>
    public void repo_set_items(itemInfo items)
    {
        if (shouldSetWarehouseInfo())
        {
            setWarehouseTileList();
        }
    }

    /// <summary>
    /// Re-applies the upgrade marker on equipment slots whose GameObject name is not empty. All
    /// three arrays must already exist.
    /// </summary>
    private void refreshEquipmentUp()
    {
        foreach (var item in gbisEquipmentItemsLeft)
        {
            if (item.name != string.Empty)
            {
                setEquipmentUp(item);
            }
        }

        foreach (var item in gbisEquipmentItemsRight)
        {
            if (item.name != string.Empty)
            {
                setEquipmentUp(item);
            }
        }

        foreach (var item in gbisEquipmentItemsBottom)
        {
            if (item.name != string.Empty)
            {
                setEquipmentUp(item);
            }
        }
    }

    protected bool shouldSetWarehouseInfo(Variant data = null)
    {

        // The data argument is not read; the result depends only on whether Warehouse is active
        // itself.
        if (!Warehouse.gameObject.activeSelf) return false;

        return true;
    }

    /// <summary>
    /// Draws the warehouse from the item manager's list in list order. For example, with _repo_maxi
    /// 40 and 25 items, slots 0 to 24 show items, 25 to 39 stay empty but unlocked, and 40 to 107
    /// lock with the space purchase action. The label reads "25 / 40".
    /// </summary>
    public void setWarehouseTileList()
    {
        labWareCount.text = GameDataManager.itemData._repo_items.itm.Count + " / " + GameDataManager.itemData._repo_maxi;

        for (int i = 0; i < gbisWareItem.Length; i++)
        {
            if (i < GameDataManager.itemData._repo_maxi)
            {
                if (i < GameDataManager.itemData._repo_items.itm.Count)
                {
                    BagItem itemP = BagItem.Create(BagItemType.Generic);
                    itemP.Init(GameDataManager.itemData._repo_items.itm[i]);
                    gbisWareItem[i].SetValue(itemP);
                    gbisWareItem[i].SetLock(false);
                    gbisWareItem[i].ActionOnClick = OnClickWareItem;
                    gbisWareItem[i].posType = PositionType.WareHouse;
                }
                else
                {
                    // Empty open slots keep whatever click action they had before; only filled
                    // slots get OnClickWareItem here.
                    gbisWareItem[i].SetValue(null);
                    gbisWareItem[i].SetLock(false);
                    gbisWareItem[i].posType = PositionType.WareHouse;
                }
            }
            else
            {
                gbisWareItem[i].SetValue(null);
                gbisWareItem[i].SetLock(true);
                gbisWareItem[i].ActionOnClick = OnClickUnLock;
                gbisWareItem[i].posType = PositionType.WareHouse;
            }
        }

    }

    /// <summary>
    /// Sends one withdraw request per warehouse slot; empty slots are skipped inside AddToBagPad.
    /// </summary>
    public void OnClickOneKeyGet()
    {
        for (int i = 0; i < gbisWareItem.Length; i++)
        {
            AddToBagPad(gbisWareItem[i]);
        }
    }

    public void WareSort()
    {
        // The flag is set before the sort request (type 2) goes out, so it is already set when the
        // result is handled.
        wareSort = true;
        GameDataManager.itemData.sort_pkg(2);
    }

    private bool _wareSort = false;

    public bool wareSort
    {
        get { return _wareSort; }
        set
        {
            _wareSort = value;
        }
    }

    private void OnClickWareItem(GuiBagItem item)
    {
        if (item != null && item.bagItem != null)
        {
            AddToBagPad(item);
        }
    }

    /// <summary>
    /// Template ids from the first item group of VIP level 1, loaded once by setBusinessItem.
    /// </summary>
    List<int> _selfBusinessItems;

    /// <summary>
    /// Fills the first sale slots with purchasable template ids and makes each click open a
    /// purchase. This needs at least as many sale slots as ids. Slots past the id count keep their
    /// previous contents.
    /// </summary>
    public void setBusinessItem()
    {
        if (_selfBusinessItems == null)
        {
            _selfBusinessItems = new List<int>();
            Variant vipInfo = LoadConfigManager.svrGeneralConfig.get_vip_info(1);
            List<Variant> items = vipInfo["item_grp"][0]["ids"]._arr;
            for (int i = 0; i < items.Count; i++)
            {
                _selfBusinessItems.Add((int)items[i]);
            }
        }
        for (int i = 0; i < _selfBusinessItems.Count; i++)
        {
            // This SetValue overload takes a template id, and OnClickBuyItem reads it back as
            // bagItem.info.tpid.
            gbisSaleItem[i].SetValue(_selfBusinessItems[i]);
            gbisSaleItem[i].ActionOnClick = OnClickBuyItem;
        }
    }

    /// <summary>
    /// Opens the secondary shop for one unit of the clicked template with buyType "items", mktp 0
    /// and usegold on.
    /// </summary>
    void OnClickBuyItem(GuiBagItem bagitem)
    {
        TempShop _ts = new TempShop();
        _ts.buyType = "items";
        _ts.tpid = bagitem.bagItem.info.tpid;
        _ts.npcid = 0;
        _ts.mktp = 0;
        _ts.buydata = null;
        _ts.gift_cid = -1;
        _ts.cnt = 1;
        _ts.usegold = true;
        UIToolTipManager.Instance.ShowShopSecondPad(true, _ts);
    }

    /// <summary>
    /// Cached template id of the item that grants warehouse access. 0 means not yet found, so the
    /// lookup repeats while it stays 0.
    /// </summary>
    protected uint _prepo_item_id = 0;

    /// <summary>
    /// NPC id of the warehouse the pad was opened for. 0 when opened elsewhere; ShowPad(false) and
    /// OnClickClose reset it.
    /// </summary>
    public uint _wareHouseNpcId = 0;

    /// <summary>
    /// Toggles the warehouse when the character has prepo or the current NPC is in freeWareNPCId.
    /// Opening shows the warehouse beside the bag, hides the model layers and requests the
    /// warehouse contents. Closing returns to the bag equipment view if the last tab was BtnBag,
    /// otherwise to the sell layout. Without access, the first item granting access is looked up in
    /// market data. If the character lacks it, a one-unit purchase dialog opens; if they own it,
    /// only the sound plays.
    /// </summary>
    public void OnClickStore()
    {
        bool istrue = false;

        foreach (uint id in freeWareNPCId)
        {
            if (_wareHouseNpcId == id)
            {
                istrue = true;
            }
        }
        if (PlayerManager.characterInfo.prepo || istrue)
        {
            if (!Warehouse.activeSelf)
            {
                Warehouse.SetActive(true);
                goAttributePanel.SetActive(false);
                goPlayEquipmentPanel.SetActive(false);
                goSalePanel.SetActive(false);
                goSaleItem.SetActive(false);
                goBagPanel.SetActive(true);
                labRoleName.gameObject.SetActive(true);
                // The request is sent after the panel is active, so shouldSetWarehouseInfo passes
                // when repo_set_items is called.
                GameDataManager.itemData.repo_get_items();

                modelParent.gameObject.SetActive(false);
                labRoleName.gameObject.SetActive(false);
                BaobaoParent.gameObject.SetActive(false);
                EffectParent.gameObject.SetActive(false);
            }
            else
            {
                Warehouse.SetActive(false);
                if (currToggle == "BtnBag")
                {
                    goPlayEquipmentPanel.SetActive(true);
                    goSalePanel.SetActive(false);
                    modelParent.gameObject.SetActive(true);
                    labRoleName.gameObject.SetActive(true);
                    BaobaoParent.gameObject.SetActive(true);
                    EffectParent.gameObject.SetActive(true);
                }
                else
                {
                    // Closing from any tab other than BtnBag rebuilds the sell layout, with
                    // InitSalePanel emptying the sale slots.
                    CleanSelect();
                    BG.SetActive(true);
                    Appellation.SetActive(false);
                    Warehouse.SetActive(false);
                    goAttributePanel.SetActive(false);
                    goPlayEquipmentPanel.SetActive(false);
                    goBagPanel.SetActive(true);
                    labRoleName.gameObject.SetActive(true);
                    goSalePanel.SetActive(true);
                    goSaleItem.SetActive(true);

                    InitSalePanel();

                    modelParent.gameObject.SetActive(false);
                    labRoleName.gameObject.SetActive(false);
                    BaobaoParent.gameObject.SetActive(false);
                    EffectParent.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (_prepo_item_id == 0)
            {
                _prepo_item_id = _get_prepo_item_tpid();
            }
            // No market item grants access, so nothing opens and no sound plays.
            if (_prepo_item_id == 0)
                return;
            BagItem item = PlayerManager.bagPacks.GetItemDataBytpid(_prepo_item_id);

            if (item == null)
            {
                TempShop _ts = new TempShop();
                _ts.buyType = "shop";
                _ts.tpid = _prepo_item_id;
                _ts.npcid = 0;
                _ts.mktp = 1;
                _ts.buydata = null;
                _ts.gift_cid = -1;
                _ts.cnt = 1;
                _ts.max = 1;
                _ts.cnt = 1;
                _ts.btnDesc = SystemManager.database.GetLanguagePark("newpanel", "bagpad38");
                _ts.usegold = true;
                UIToolTipManager.Instance.ToolTipShop.Show(_ts);
                GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
            }
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    public void showBtnStoreState()
    {
        // The active store button shows when the character has prepo or the pad was opened for an
        // NPC.
        if (PlayerManager.characterInfo.prepo || _wareHouseNpcId != 0)
        {
            btnStore.SetActive(true);
            btnNoStore.SetActive(false);
        }
        else
        {
            btnStore.SetActive(false);
            btnNoStore.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the first market-sell key whose item conf has a prepo entry in modatt[0], converted
    /// to uint. It returns 0 when market data is missing or no item qualifies. Keys without an item
    /// conf are skipped.
    /// </summary>
    protected uint _get_prepo_item_tpid()
    {
        Variant data = UIUtility.get_market_data_sell();
        if (data == null)
        {
            return 0;
        }
        foreach (var key in data.StrKeys)
        {
            Variant itemlist = LoadConfigManager.svrItemConfig.get_item_conf(key.ToUint());
            if (itemlist == null)
            {
                continue;
            }
            Variant iteminfo = itemlist["conf"];
            if (!iteminfo.ContainsKey("modatt") || !iteminfo["modatt"][0].ContainsKey("prepo"))
            {
                continue;
            }
            return key.ToUint();
        }
        return 0;
    }
    #endregion

    //市场
    public void OnClickMarket()
    {

        // Switches between the sale-related views. Sell mode (sale panel and grid both on) or the
        // plain view (both off) goes to the business mode filled by setBusinessItem. From any
        // other state, the BtnBag tab toggles between business mode and the equipment view. Other
        // tabs toggle between business mode and sell mode, with InitSalePanel clearing the sale
        // slots.
        if ((goSalePanel.activeSelf && goSaleItem.activeSelf) || (!goSalePanel.activeSelf && !goSaleItem.activeSelf))       //摆摊或拍卖
        {
            Warehouse.SetActive(false);
            goAttributePanel.SetActive(false);
            goPlayEquipmentPanel.SetActive(false);
            goBagPanel.SetActive(true);
            labRoleName.gameObject.SetActive(true);

            goSalePanel.SetActive(true);
            goSaleItem.SetActive(false);
            modelParent.gameObject.SetActive(false);
            labRoleName.gameObject.SetActive(false);
            BaobaoParent.gameObject.SetActive(false);
            EffectParent.gameObject.SetActive(false);
            setBusinessItem();

            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
            return;
        }

        if(currToggle == "BtnBag")
        {
            if (!goSalePanel.activeSelf)
            {
                Warehouse.SetActive(false);
                goAttributePanel.SetActive(false);
                goPlayEquipmentPanel.SetActive(false);
                goBagPanel.SetActive(true);
                labRoleName.gameObject.SetActive(true);

                goSalePanel.SetActive(true);
                goSaleItem.SetActive(false);
                modelParent.gameObject.SetActive(false);
                labRoleName.gameObject.SetActive(false);
                BaobaoParent.gameObject.SetActive(false);
                EffectParent.gameObject.SetActive(false);
                setBusinessItem();

                GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
            }
            else
            {
                goPlayEquipmentPanel.SetActive(true);
                goSalePanel.SetActive(false);
                modelParent.gameObject.SetActive(true);
                labRoleName.gameObject.SetActive(true);
                BaobaoParent.gameObject.SetActive(true);
                EffectParent.gameObject.SetActive(true);
            }
            return;
        }

        if (!goSalePanel.activeSelf)
        {
            Warehouse.SetActive(false);
            goAttributePanel.SetActive(false);
            goPlayEquipmentPanel.SetActive(false);
            goBagPanel.SetActive(true);
            labRoleName.gameObject.SetActive(true);

            goSalePanel.SetActive(true);
            goSaleItem.SetActive(false);
            modelParent.gameObject.SetActive(false);
            labRoleName.gameObject.SetActive(false);
            BaobaoParent.gameObject.SetActive(false);
            EffectParent.gameObject.SetActive(false);
            setBusinessItem();

            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
        }
        else
        {
            CleanSelect();
            BG.SetActive(true);
            Appellation.SetActive(false);
            Warehouse.SetActive(false);
            goAttributePanel.SetActive(false);
            goPlayEquipmentPanel.SetActive(false);
            goBagPanel.SetActive(true);
            labRoleName.gameObject.SetActive(false);

            goSalePanel.SetActive(true);
            goSaleItem.SetActive(true);

            InitSalePanel();

            modelParent.gameObject.SetActive(false);
            labRoleName.gameObject.SetActive(false);
            BaobaoParent.gameObject.SetActive(false);
            EffectParent.gameObject.SetActive(false);
        }
    }

    //商会
    public void OnClickShop()
    {
        // Below level 51 only a popup shows. Otherwise needCallBack is set, this pad closes, and
        // the player shop window opens.
        if (PlayerManager.characterInfo.level < 51)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "bagpad40"), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            return;
        }
        PadBase.needCallBack = true;
        OnClickClose();
        GUIManager.OpenWindow(open_window_type.PlayerShopPanel,true);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    public void OnClickBtnArrange()
    {
        // Requests a bag sort (type 0); the reordered list comes back through ArrangeBagItems.
        GameDataManager.itemData.sort_pkg(0);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    /// <summary>
    /// Redraws the bag in the order given by the sort reply while keeping sale highlights. Ids
    /// currently in the sale area are collected first, every slot is emptied, each id is placed
    /// through the type filter, and placed items that are on sale are re-highlighted. Every id in
    /// the reply must exist in BagItemPackIndexs.
    /// </summary>
    public void ArrangeBagItems(List<itmidx> pkgitmidx)
    {
        List<uint> downItems = new List<uint>();

        for (int j = 0; j < gbisSaleItem.Length; j++)
        {
            if (gbisSaleItem[j].bagItem != null)
            {
                downItems.Add(gbisSaleItem[j].bagItem.info.id);
            }
        }
        for (int i = 0; i < gbisBagItem.Length; i++)
        {
            gbisBagItem[i].SetValue(null);
        }

        for (int i = 0; i < pkgitmidx.Count; i++)
        {
            GuiBagItem getgbi = PutItemInCurrentPackage(PlayerManager.bagPacks.BagItemPackIndexs[(uint)pkgitmidx[i].itemid]);
            if (downItems.Contains((uint)pkgitmidx[i].itemid) && getgbi != null)
            {
                getgbi.SetSelected(true);
            }
        }
    }

    #region 成就

    /// <summary>
    /// Expands or collapses the first title list, matching the plus/minus mark and background
    /// sprite to its current scale. If the second list is expanded, it is collapsed with
    /// Play(false). The list is rebuilt only when the radio index actually changes to 0; clicking
    /// the already-selected list returns early, without the sound.
    /// </summary>
    public void OnClickTable()
    {
        this._uitable.gameObject.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
        this._uitable2.gameObject.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);

        this._uitable.updateTable = true;
        this._uitable2.updateTable = true;


        TweenScale _ts = this._uitable.gameObject.GetComponent<TweenScale>();

        if (_ts.transform.localScale.y > 0)
        {
            ComMark.spriteName = "加2";
            Com.gameObject.GetComponent<UISprite>().spriteName = "特殊称号底";
        }
        else
        {
            ComMark.spriteName = "减1";
            Com.gameObject.GetComponent<UISprite>().spriteName = "普通称号底";
        }
        if (_uitable2.transform.localScale.y > 0)
        {
            Special.Play(false);
            SpecialMark.spriteName = "加1";
            Special.gameObject.GetComponent<UISprite>().spriteName = "特殊称号底";
        }

        if (_curTitleRadioIndex != 0)
        {
            _curTitleRadioIndex = 0;
        }
        else
        {
            return;
        }
        achiveShow();

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    /// <summary>
    /// Mirror of OnClickTable for the second title list and radio index 1.
    /// </summary>
    public void OnClickTable2()
    {
        this._uitable.gameObject.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
        this._uitable2.gameObject.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);

        this._uitable.updateTable = true;
        this._uitable2.updateTable = true;

        TweenScale _ts = this._uitable2.gameObject.GetComponent<TweenScale>();

        if (_ts.transform.localScale.y > 0)
        {
            SpecialMark.spriteName = "加1";
            Special.gameObject.GetComponent<UISprite>().spriteName = "特殊称号底";
        }
        else
        {
            SpecialMark.spriteName = "减2";
            Special.gameObject.GetComponent<UISprite>().spriteName = "普通称号底";
        }
        if (_uitable.transform.localScale.y > 0)
        {
            Com.Play(false);
            ComMark.spriteName = "加2";
            Com.gameObject.GetComponent<UISprite>().spriteName = "特殊称号底";
        }

        if (_curTitleRadioIndex != 1)
        {
            _curTitleRadioIndex = 1;
        }
        else
        {
            return;
        }

        achiveShow();

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    public void OnClickCloseTable()
    {
        this._uitable.updateTable = false;
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    public void OnClickCloseTable2()
    {
        this._uitable2.updateTable = false;
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    protected bool _initStr = false;
    protected string _unactive = string.Empty;
    protected string _actived = string.Empty;

    /// <summary>
    /// Loads the "unactive" and "actived" texts once; _initStr stops the lookup from repeating.
    /// </summary>
    protected void initString()
    {
        if (_initStr == false)
        {
            _initStr = true;
            _unactive = SystemManager.database.GetLanguagePark("nobility", "unactive");
            _actived = SystemManager.database.GetLanguagePark("nobility", "actived");
        }
    }

    /// <summary>
    /// Title list cache per radio index: 0 for the first table, 1 for the second. refreshAchiveData
    /// replaces the current index's list on each call.
    /// </summary>
    protected List<object> _curShowData;

    protected int _complete = 0;

    protected bool _flag = false;

    private Achivedata _curAchivedata = null;

    protected Dictionary<int, List<Achivedata>> _achiveData = null;

    /// <summary>
    /// Which title list is showing. It selects the id list in refreshAchiveData and the table in
    /// showData.
    /// </summary>
    int _curTitleRadioIndex = 0;

    /// <summary>
    /// Attribute display order from the "att_sort" setting, loaded once by getAchiveAtt.
    /// </summary>
    string[] cacheatts_sort;//属性排序

    /// <summary>
    /// 获取成就Id，ItemPara使用
    /// </summary>
    public uint GetCurrentAchiveId()
    {
        // Returns 0 when no title has been selected yet.
        if (_curAchivedata != null)
            return (uint)_curAchivedata.id;

        return 0;
    }

    /// <summary>
    /// 设置当前选中数据
    /// </summary>
    public void SetcurAchivedata(Achivedata DATA)
    {
        // A null argument is ignored, so the last selected title stays current.
        if (DATA != null)
        {
            _curAchivedata = DATA;
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void refreshAchiveData()
    {
        // Rebuilds the current radio index's title list. Ids come in client order, each matched to
        // its server entry. An entry with conditions is kept only when every condition is named
        // "platid". The "attchk" list overrides "auto_get", and an empty condition list drops the
        // entry. Activation and worn flags come from the server's achievement list and the worn
        // list. index keeps the position in the id list, so skipped ids leave gaps in index
        // values.
        if (_achiveData == null)
        {
            _achiveData = new Dictionary<int, List<Achivedata>>();
        }
        Variant svrdata = LoadConfigManager.svrGeneralConfig.GetAchiveData(); //成就配置
        RoleInfo role = PlayerManager.characterInfo; //角色数据
        uint camp = role.camp;
        string[] idlist = LoadConfigManager.clientGeneralConfig.GetAchiveForType(_curTitleRadioIndex, (int)camp); //获得下拉菜单的ID集合
        Achivedata _achivedata;
        _achiveData[_curTitleRadioIndex] = new List<Achivedata>();
        for (int j = 0; j < idlist.Length; j++)
        {

            foreach (Variant v in svrdata._dct)
            {
                if (v["id"]._str != idlist[j])
                    continue;
                Variant cut = null;
                if (v.ContainsKey("auto_get"))
                {
                    cut = v["auto_get"][0]["attchk"];
                }
                if (v.ContainsKey("attchk"))
                {
                    cut = v["attchk"];
                }
                if (cut != null)
                {
                    bool isOk = false;
                    foreach (Variant c in cut._arr)
                    {
                        if (c.ContainsKey("name") && c["name"]._str == "platid")
                        {
                            isOk = true;
                        }
                        else
                        {
                            isOk = false;
                            break;
                        }
                    }
                    if (!isOk)
                        continue;
                }
                Variant temp = LoadConfigManager.clientGeneralConfig.getAchiveData(v["id"]._int); //处理显示的数据
                _achivedata = new Achivedata();
                _achivedata.name = SystemManager.database.GetLanguagePark("nobility", temp["name"]._str);
                _achivedata.index = j;
                _achivedata.desc = getAchiveDesc(temp);
                _achivedata.desc_color = "[00ff00]";
                _achivedata.id = v["id"]._int;
                _achivedata.isJiHuo = false; //存储条件检查
                _achivedata.isAdorn = false; //显示已装备
                List<msg_achives> tmp = GameDataManager.achivesData.GetAchives(); //服务器返回成就成立数据
                if (tmp.Count > 0)
                {
                    for (int k = 0; k < tmp.Count; k++)
                    {
                        int sId = _achivedata.id;
                        // Id 103 is looked up in the server list as 105; the worn check below
                        // still uses the entry's own id.
                        if (sId == 103)
                        {
                            sId = 105;
                        }
                        if (tmp[k].id == (uint)sId)
                        {
                            _achivedata.isJiHuo = true;
                            Variant vAtt = v["att"][0];
                            // Only a non-zero time is stored here, so a permanent title keeps the
                            // default expireTime.
                            if (tmp[k].tm != 0)
                            {
                                _achivedata.expireTime = tmp[k].tm;
                            }

                            List<uint> _achives = PlayerManager.Instance.GetActAchives();

                            if (_achives != null && _achives.Count > 0)
                            {
                                for (int s = 0; s < _achives.Count; s++)
                                {
                                    uint sid = _achives[s];
                                    if (sid == _achivedata.id)
                                    {
                                        _achivedata.isAdorn = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (temp.ContainsKey("require"))
                {
                    _achivedata.require = temp["require"];
                    _achivedata.cnt = temp["cnt"]._int;
                }

                if (v.ContainsKey("att"))
                {
                    _achivedata.atts = getAchiveAtt(v["att"][0]);
                    _achivedata.atts_old = v["att"][0];
                }

                _achiveData[_curTitleRadioIndex].Add(_achivedata);
            }
        }
    }

    /// <summary>
    /// 刷新当前界面选中成就玩家下标
    /// </summary>
    protected void refreshTitleTile(int id)
    {
        // Recomputes the activation and worn flags of the selected tile after a server change. It
        // acts only while shown, and only if the tile at _curTileIndex has this id. Unlike
        // refreshAchiveData, it also stores a zero expiry time.
        if (IsShow())
        {
            Achivedata _achiveDat = _achiveData[_curTitleRadioIndex][_curTileIndex];
            if (_achiveDat == null || _achiveDat.id != id)
            {
                return;
            }
            _achiveDat.isJiHuo = false; //存储条件检查
            _achiveDat.isAdorn = false; //显示已装备
            List<msg_achives> tmp = GameDataManager.achivesData.GetAchives(); //服务器返回成就成立数据
            if (tmp.Count > 0)
            {
                for (int k = 0; k < tmp.Count; k++)
                {
                    uint sId = (uint)_achiveDat.id;
                    if (sId == 103)
                    {
                        sId = 105;
                    }
                    if (tmp[k].id == sId)
                    {
                        _achiveDat.isJiHuo = true;
                        _achiveDat.expireTime = tmp[k].tm;
                        List<uint> _achives = PlayerManager.Instance.GetActAchives();
                        if (_achives != null && _achives.Count > 0)
                        {
                            for (int j = 0; j < _achives.Count; j++)
                            {
                                uint sid = _achives[j];
                                if (sid == _achiveDat.id)
                                {
                                    _achiveDat.isAdorn = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取属性
    /// </summary>
    /// <returns>The achive att.</returns>
    /// <param name="atts">Atts.</param>
    protected List<ArrDescr> getAchiveAtt(Variant atts)
    {
        // Turns a title's attribute table into display rows sorted by the att_sort order. Keys
        // missing from that list are numbered past its end in encounter order; with 10 known keys,
        // the first two unknown keys get 11 and 12. A key whose title_att_name lookup returns the
        // key unchanged has no display text and is skipped. Values go through
        // ChangeThousandToHundred before formatting.
        List<ArrDescr> datalist = new List<ArrDescr>();

        if (cacheatts_sort == null)
        {
            cacheatts_sort = LoadConfigManager.clientGeneralConfig.GetCommonConf("att_sort")._str.split(",");
        }

        ArrDescr d = new ArrDescr();
        int eoff = cacheatts_sort.Length;
        int si = 0;
        for (int i = 0; i < atts.Length; i++)
        {
            string key = atts.StrKeys[i];
            si = Array.IndexOf(cacheatts_sort, key);
            if (si == -1)
                si = eoff += 1;
            string val = LoadConfigManager.clientGeneralConfig.ChangeThousandToHundred(key, atts[key]._int).ToString();
            string strLange = SystemManager.database.GetLanguagePark("title_att_name", key);
            if (strLange == key)
                continue;
            strLange = DebugTrace.Printf(strLange, new string[] {val});
            d = new ArrDescr();
            d.index = si;
            d.str = strLange;
            datalist.Add(d);
        }
        datalist.Sort((a, b) => { return a.index.CompareTo(b.index); });
        return datalist;
    }

    /// <summary>
    /// Builds the title's source text. A "require" entry gives the item's name joined to its count
    /// with "*", for example a name followed by *5. Otherwise the "desc1" language text is used.
    /// With neither, the text is empty.
    /// </summary>
    protected string getAchiveDesc(Variant data)
    {
        string _str = string.Empty;
        if (data.ContainsKey("require"))
        {
            Variant item = LoadConfigManager.svrItemConfig.get_item_conf(data["require"]._uint);
            if (item != null)
            {
                if (item["conf"] != null)
                {
                    _str =  item["conf"]["name"]._str + "*" + data["cnt"]._str;
                }
            }

        }
        else if (data.ContainsKey("desc1"))
        {
            _str = SystemManager.database.GetLanguagePark("nobility", data["desc1"]._str);
        }

        return _str;
    }

    /// <summary>
    /// Index of the selected tile in the current list. ActiveAchive, DeactiveAchive and
    /// RemoveAchives re-read the selection from it, so it must stay within the list's bounds.
    /// </summary>
    public int _curTileIndex = 0;

    protected bool _change = false;

    protected bool _canActive;

    protected bool _lastTime;

    protected long _endTm;

    /// <summary>
    /// 刷新当前拥有的所有成就属性加成
    /// </summary>
    protected void refreshAchiveAllAtt()
    {
        // Totals the attributes of every title the server reports as owned and writes the totals
        // and their combat value to the all-attributes labels. Combat value uses only the first
        // attribute key of each title, while the totals sum every key. Labels are ordered by
        // att_sort, and descriptions ending in "%" get the value inserted before the sign. With no
        // lines, the first label shows bagpad41.
        List<msg_achives> tmp = GameDataManager.achivesData.GetAchives(); //服务器返回成就成立数据
        List<uint> _achives = PlayerManager.Instance.GetActAchives(); //获取佩戴的成就数据,暂时不用到
        Variant svrdata = LoadConfigManager.svrGeneralConfig.GetAchiveData();
        string scd = LoadConfigManager.clientGeneralConfig.GetCommonConf("att_sort")._str;
        string[] attSort = scd.split(",");
        Dictionary<string, int> _allattValue = new Dictionary<string, int>();
        int eoff = attSort.Length;
        int sq = 0;
        string key;
        string val;
        string des;
        int allCombpt = 0;
        foreach (Variant v in svrdata._dct)
        {
            for (int i = 0; i < tmp.Count; i++)
            {
                msg_achives temp = tmp[i];
                if (v["id"]._int == temp.id)
                {
                    Variant there = v["att"][0];
                    if (tmp[sq].tm > 0)
                    {
                        if (there != null)
                        {
                            Dictionary<string, int> _attlist = new Dictionary<string, int>();
                            _attlist.Add(there.StrKeys[0], there[0]._int);
                            allCombpt += UIUtility.GetAttToCombpt(_attlist, PlayerManager.characterInfo);
                        }
                    }
                    else if (tmp[sq].tm == 0)
                    {
                        if (there != null)
                        {
                            Dictionary<string, int> _attlist = new Dictionary<string, int>();
                            _attlist.Add(there.StrKeys[0], there[0]._int);
                            allCombpt += UIUtility.GetAttToCombpt(_attlist, PlayerManager.characterInfo);
                        }
                    }

                    for (int k = 0; k < there.StrKeys.Count; k++)
                    {
                        key = there.StrKeys[k];
                        if (_allattValue.ContainsKey(key))
                        {
                            _allattValue[key] = _allattValue[key] + there[key]._int;
                        }
                        else
                        {
                            _allattValue[key] = there[key]._int;
                        }
                    }
                }
            }
        }
        List<string> _datalist = new List<string>();

        foreach (string s in _allattValue.Keys)
        {
            sq = attSort.ToList().IndexOf(s);
            if (sq == -1)
            {
                sq = eoff += 1;
            }
            val = "[5bff2f]" + LoadConfigManager.clientGeneralConfig.ChangeThousandToHundred(s, _allattValue[s]).ToString();
            des = SystemManager.database.GetLanguagePark("wuxun_att_name", s);
            if (des == s)
                continue;
            // For example, a description "Attack%" with value 5 becomes "Attack" + colored "5" +
            // "%".
            if (des.Substring(des.Length - 1, 1) == "%")
            {
                des = des.Substring(0, des.Length - 1) + val + "%";
            }
            else
            {
                des += val;
            }

            _datalist.Add(des);
        }

        if (AchiveAllAttList != null)
        {
            if (_datalist.Count == 0)
            {
                AchiveAllAttList.GetChild(0).GetComponent<UILabel>().text = SystemManager.database.GetLanguagePark("newpanel", "bagpad41");
                AchiveAllAttList.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                for (int i = 0; i < _datalist.Count; i++)
                {
                    AchiveAllAttList.GetChild(i).GetComponent<UILabel>().text = _datalist[i];
                    AchiveAllAttList.GetChild(i).gameObject.SetActive(true);
                }
                // Hides leftover labels from an earlier, longer list.
                for (int j = _datalist.Count; j < AchiveAllAttList.childCount; j++)
                {
                    AchiveAllAttList.GetChild(j).gameObject.SetActive(false);
                }
            }
        }

        if (Allpowervalue != null)
        {
            Allpowervalue.text = allCombpt.ToString();
            Allpowervalue2.text = allCombpt.ToString();
        }
    }

    /// <summary>
    /// 勋章界面
    /// </summary>
    protected void achiveShow()
    {
        // Rebuilds and redraws the current title list and the totals, only while shown. On the
        // first open the role name is set and the first title of list 0 is shown in the tips, so
        // list 0 must not be empty then.
        if (IsShow())
        {
            refreshAchiveData();
            showData(_achiveData[_curTitleRadioIndex]);
            refreshAchiveAllAtt();
            if (_firstOpen)
            {
                RoleName.text = PlayerManager.characterInfo.name;
                SetTitleTips(_achiveData[0][0]);
                _firstOpen = false;
            }
        }
    }
    bool _firstOpen = true;

    public void SetRoleNameLable()
    {
        RoleName.text = PlayerManager.characterInfo.name;
    }

    /// <summary>
    /// 显示数据
    /// </summary>
    protected void showData(List<Achivedata> arr)
    {
        // Writes each title's data to the matching child of the current table and renames the
        // children to their indexes. Each table's items are created once, from the first list
        // drawn for it. Later lists must not have more entries than that table has children.
        Transform tans = null;

        if (_curTitleRadioIndex == 0)
        {
            tans = _uitable.transform;
        }
        else if (_curTitleRadioIndex == 1)
        {
            tans = _uitable2.transform;
        }

        if (_curTitleRadioIndex == 0)
        {
            if (firstOpenRadioIndex0)
            {
                creatTitle(_achiveData[_curTitleRadioIndex], _uitable.transform);
                firstOpenRadioIndex0 = false;
                _uitable.transform.GetComponent<UIGrid>().enabled = true;
            }
        }
        else if (_curTitleRadioIndex == 1)
        {
            if (firstOpenRadioIndex1)
            {
                creatTitle(_achiveData[_curTitleRadioIndex], _uitable2.transform);
                _uitable2.transform.GetComponent<UIGrid>().enabled = true;
                firstOpenRadioIndex1 = false;
            }
        }

        for (int i = 0; i < arr.Count; i++)
        {
            tans.GetChild(i).gameObject.name = i.ToString();
            TitleItem _title = tans.GetChild(i).GetComponent<TitleItem>();
            _title.SetData(arr[i]);
        }
    }

    protected bool firstOpenRadioIndex0 = true;
    protected bool firstOpenRadioIndex1 = true;

    /// <summary>
    /// 创建称号-非持续性与持续性
    /// </summary>
    protected void creatTitle(List<Achivedata> arr, Transform trans)
    {
        // Instantiates one title item per entry under the given parent. Only the first item in the
        // first table starts active.
        for (int i = 0; i < arr.Count; i++)
        {
            GameObject go = GameObject.Instantiate(TitlePrefab);
            go.transform.parent = trans;
            if (i == 0 && trans == _uitable.transform)
            {
                go.GetComponent<UIToggle>().startsActive = true;
            }
            go.transform.localScale = Vector3.one;
        }
    }

    private Achivedata _titleData;

    private bool _isClose;

    /// <summary>
    /// 显示成就信息
    /// </summary>
    public void SetTitleTips(Achivedata data)
    {
        // Shows a title's details: attribute list, header sprite, source text, expiry and
        // wear/take-off buttons. Active titles show their expiry or "aways" for permanent ones,
        // and offer wear or take off depending on the worn flag. Inactive titles show no time and
        // no buttons.
        if (!IsShow())
            return;
        if (data == null)
            return;
        _titleData = data;
        _isClose = false;
        SetcurAchivedata(_titleData);
        AchiveTips _title = createTitleAttrData(_titleData);
        _setCurAtt(data.atts);
        _setShowData(_title);
        if (_titleData.isJiHuo)
        {
            //已激活
            if (_titleData.expireTime > 0)
            {
                Timer.text = string.Format("{0:yyyy/MM/dd HH:mm}", APP.Instance.timer.ConvertIntDateTime(_titleData.expireTime)) + SystemManager.database.GetLanguagePark("newpanel", "bagpad42"); //有效期
            }
            else
            {
                Timer.text = SystemManager.database.GetLanguagePark("nobility", "aways"); //永久有效
            }

            if (_titleData.isAdorn)
            {
                //已佩带
                SetTakeOffBtn(true);
                SetWearBtn(false);
            }
            else
            {
                //未佩带
                SetTakeOffBtn(false);
                SetWearBtn(true);
            }
        }
        else
        {
            //未激活
            Timer.text = "";
            SetTakeOffBtn(false);
            SetWearBtn(false);
        }
    }

    /// <summary>
    /// 显示称号属性
    /// </summary>
    /// <returns>The title att data.</returns>
    protected AchiveTips createTitleAttrData(Achivedata data)
    {
        // Builds the tip data from the title's non-empty attribute rows, its "desc_" + id source
        // text, its name and its id.
        AchiveTips _tips = new AchiveTips();

        Variant svrdata = LoadConfigManager.svrGeneralConfig.GetAchiveData();
        Variant cl = null;
        foreach (Variant v in svrdata._dct)
        {
            if (v.ContainsKey("id") && v["id"]._int == data.id)
            {
                cl = v;
            }
        }


        List<string> Arr = new List<string>();

        string HaveColor = "[00ff00]"; //拥有文字颜色

        string HaveAttr = SystemManager.database.GetLanguagePark("tips_attr_name", "title_attr_name");

        HaveAttr = "<txt text=\"" + HaveAttr + "\"bold='true' color='" + HaveColor + "'/><br/>";

        if (data.atts != null && data.atts.Count > 0)
        {
            List<ArrDescr> _vatt = data.atts;

            for (int i = 0; i < _vatt.Count; i++)
            {
                ArrDescr _att = _vatt[i];
                if (string.IsNullOrEmpty(_att.str))
                    continue;
                Arr.Add(_att.str);
            }

            _tips.desclist = Arr;
        }

        string from = SystemManager.database.GetLanguagePark("title_desc", "desc_" + data.id);

        _tips.FromTips = from;

        _tips.name = data.name;
        _tips.id = data.id;

        return _tips;
    }

    /// <summary>
    /// Looks up the title's sprite name by id under "achive". It sets the name sprite and starts
    /// loading the animated atlas named by that value plus "_atlas".
    /// </summary>
    private void _setShowData(AchiveTips data) //称号,公告栏表示
    {
        if (HeadTitleSprite != null)
        {
            string titleAtlasName = SystemManager.database.GetLanguagePark("achive", data.id.ToString()); ;
            HeadTitleName.spriteName = titleAtlasName;
            StartCoroutine(GetTitleAtlas(titleAtlasName + "_atlas", HeadTitleSprite));
        }

        if (data != null && AchiveFrom != null)
        {
            AchiveFrom.text = data.FromTips;
        }
    }

    /// <summary>
    /// Atlas name last requested by GetTitleAtlas, unloaded and cleared in OnDisable.
    /// </summary>
    private string CurrentLoadTitleName = string.Empty;

    /// <summary>
    /// Same label filling as the all-attributes list: the bagpad41 text for an empty list,
    /// otherwise one label per row with the rest hidden.
    /// </summary>
    private void _setCurAtt(List<ArrDescr> data)
    {
        if (AchiveAttList != null)
        {
            if (data.Count == 0)
            {
                AchiveAttList.GetChild(0).GetComponent<UILabel>().text = SystemManager.database.GetLanguagePark("newpanel", "bagpad41");
                AchiveAttList.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                for (int i = 0; i < data.Count; i++)
                {
                    AchiveAttList.GetChild(i).GetComponent<UILabel>().text = data[i].str;
                    AchiveAttList.GetChild(i).gameObject.SetActive(true);
                }
                for (int i = data.Count; i < AchiveAttList.childCount; i++)
                {
                    AchiveAttList.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnClickOpenAllAttPage()
    {
        AllAttPage.gameObject.SetActive(true);
        // The effects layer is hidden while the all-attributes page is open and shown again when
        // it closes.
        EffectParent.gameObject.SetActive(false);
    }

    public void OnClickCloseAllAttPage()
    {
        AllAttPage.gameObject.SetActive(false);
        EffectParent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unloads the sprite's current atlas, records the new name for OnDisable, and waits for
    /// LuaPanelManager to load the new atlas. It then assigns the atlas, starts on frame "00", and
    /// plays the frames at 12 per second, adding a UISpriteAnimation if missing. If no
    /// LuaPanelManager exists, the sprite is left without an atlas.
    /// </summary>
    IEnumerator GetTitleAtlas(string titleAtlasName, UISprite item)
    {
        UIAtlas tmpAtlas = null;
        if (item.atlas != null)
        {
            LuaHelper.UnloadObject(item.atlas.name.ToLower(), false);
            item.atlas = null;
        }
        CurrentLoadTitleName = titleAtlasName;
        if (LuaPanelManager.Instance != null)
        {
            yield return LuaPanelManager.Instance.StartCoroutine(
                LuaPanelManager.Instance.LoadAtlas<UIAtlas>(titleAtlasName.ToLower(), obj =>
                {
                    if (obj == null)
                    {
                        Debug.LogError("Download title name failed  !!!  ===  " + titleAtlasName.ToLower());
                    }
                    tmpAtlas = obj;
                }));
            item.atlas = tmpAtlas;
            item.spriteName = "00";
            UISpriteAnimation animation = item.gameObject.GetComponent<UISpriteAnimation>();
            if (animation == null)
            {
                animation = item.gameObject.AddComponent<UISpriteAnimation>();
            }
            animation.enabled = true;
            animation.framesPerSecond = 12;
            animation.RebuildSpriteList();
            animation.ResetToBeginning();
            animation.Play();
        }
    }

    public void SetWearBtn(bool isShow)
    {
        if (WearBtn != null)
        {
            WearBtn.gameObject.SetActive(isShow);
        }
    }

    public void SetTakeOffBtn(bool isShow)
    {
        if (TakeOfBtn != null)
        {
            TakeOfBtn.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// The id is not used; only the totals are refreshed, and only while shown.
    /// </summary>
    public void RmvAchive(uint id)
    {
        if (IsShow())
        {
            refreshAchiveAllAtt();
        }
    }

    /// <summary>
    /// Adds the id to the worn list if missing, then rebuilds the list, updates the selected tile's
    /// flags, re-reads the selection while shown, and redraws the tips. SetTitleTips returns on its
    /// own while hidden.
    /// </summary>
    public void ActiveAchive(uint id)
    {
        if (PlayerManager.Instance.GetActAchives() != null && !PlayerManager.Instance.GetActAchives().Contains(id))
        {
            PlayerManager.Instance.GetActAchives().Add(id);
        }
        achiveShow();
        refreshTitleTile((int)id);
        if (IsShow())
        {
            _curAchivedata = _achiveData[_curTitleRadioIndex][_curTileIndex];
        }
        SetTitleTips(_curAchivedata);
    }

    /// <summary>
    /// Removes the id from the worn list. The redraw steps then run only while the pad is shown.
    /// </summary>
    public void DeactiveAchive(uint id)
    {
        if (PlayerManager.Instance.GetActAchives() != null && PlayerManager.Instance.GetActAchives().Contains(id))
        {
            PlayerManager.Instance.GetActAchives().Remove(id);
        }
        if (IsShow())
        {
            achiveShow();
            refreshTitleTile((int)id);
            _curAchivedata = _achiveData[_curTitleRadioIndex][_curTileIndex];
            SetTitleTips(_curAchivedata);
        }
    }

    public void onClkTitleBtn()
    {
        // Asks the achievement manager to make the selected title current; onGetDownTitle sends
        // the same id with false. A title must have been selected first.
        uint item_id = (uint)_curAchivedata.id;
        GameDataManager.achivesData.set_cur_archive(item_id);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    public void onGetDownTitle()
    {
        uint item_id = (uint)_curAchivedata.id;
        GameDataManager.achivesData.set_cur_archive(item_id, false);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    /// <summary>
    /// The data is not read; the lists are rebuilt from the managers.
    /// </summary>
    public void AddAchives(List<msg_achives> data)
    {
        achiveShow();
    }

    /// <summary>
    /// Rebuilds the lists, then redraws the tips from the tile at _curTileIndex once the title
    /// cache exists.
    /// </summary>
    public void RemoveAchives(List<msg_achives> data)
    {
        achiveShow();
        if (_achiveData != null)
        {
            _curAchivedata = _achiveData[_curTitleRadioIndex][_curTileIndex];
            SetTitleTips(_curAchivedata);
        }
    }
    #endregion
}
