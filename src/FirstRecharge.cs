/*
 * Shows the first-recharge reward pad. Opening it first checks whether the reward was already
 * claimed; if not, it fills gift slots from config chosen by the player's camp, career and sex,
 * and labels the button from the value returned by getTcyb. The slots are created once under
 * ShowItems on the first open, and later opens only refresh their values. The receive button
 * either fires the claim event or opens the shop on toggle 2, leaving a PadBase callback that
 * reopens this pad. The background texture is loaded on enable and unloaded on disable under the
 * same key.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;

public class FirstRecharge : PadBase
{
    public UITexture FirstBG;
    public Transform ShowItems;
    public Transform ModelTrans;
    public Transform modelWorld;
    public UILabel BtnText;

    private GuiBagItem[] FirstGifts;
    private Transform coreModel;
    /// <summary>
    /// Stays true until an opFstCharge run gets past the camp check, so the gift slots are built
    /// only once.
    /// </summary>
    private bool _isfst = true;

    protected override void OnEnable()
    {
        base.OnEnable();
        // The texture arrives asynchronously through _setBG, and OnDisable unloads the same key.
        LuaHelper.LoadTexture("scbg", _setBG);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LuaHelper.UnloadObject("scbg", false);
    }

    protected void  _setBG(Texture2D txt)
    {
        if (txt != null)
        {
            FirstBG.mainTexture = txt;
            FirstBG.MakePixelPerfect();
        }
    }

    public override void ShowPad(bool isShow)
    {
        if (isShow)
        {
            // Once the reward has been claimed, the pad stays closed and only a quick tip is
            // shown.
            bool isGet = GameDataManager.cardData.IsFirstChargeGet();
            if (!isGet)
            {
                base.ShowPad(isShow);
                opFstCharge();
            }
            else
            {
                UIToolTipManager.Instance.ShowQuickTip(SystemManager.database.GetLanguagePark("newpanel", "hasGetFirst"), 5);
            }
        }
        else
        {
            base.ShowPad(isShow);
        }
    }

    /// <summary>
    /// Acts only for the local player's controller. It replaces ModelTrans's children with a copy
    /// of modelWorld's first child, scales the copy by 185, turns it 180 degrees about Y, and moves
    /// the copy and all its children to layer 23.
    /// </summary>
    protected void CreatModel(BaseController role)
    {
        if (role != null && role.IID == PlayerManager.characterInfo.iid)
        {
            NGUITools.DestroyChildren(ModelTrans);

            Transform trs = modelWorld.GetChild(0);
            coreModel = Instantiate(trs) as Transform;
            coreModel.parent = ModelTrans;
            coreModel.localPosition = new Vector3(0f, 0f, -55f);
            coreModel.localScale = Vector3.one * 185;
            coreModel.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

            NGUITools.SetLayer(coreModel.gameObject, 23);
            NGUITools.SetChildLayer(coreModel, 23);
        }
    }

    void SetItems(List<Cross.Variant> items)
    {
        if (items.Count > 0)
        {
            // Reads tpid from the first four entries, so it expects at least four items and four
            // created slots.
            for (int i = 0; i < 4; ++i)
            {
                FirstGifts[i].SetValue((int)items[i]["tpid"]);
            }
        }
    }

    public void Close()
    {
        ShowPad(false);
    }

    public void OnClickReceive()
    {
        if (GameDataManager.cardData.getTcyb() > 0)
        {
            GameDataManager.cardData.eventFstChargeCB("getgift");
        }
        else
        {
            // Clearing cachePb and callback before adding the delegate leaves the reopen handler
            // as the only callback.
            PadBase.cachePb = null;
            PadBase.callback = null;
            PadBase.needCallBack = true;
            PadBase.callback += delegate { ShowPad(true); };
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
            GUIManager.PadShop.SetCurrentToggle(2);
            GUIManager.OpenWindow(open_window_type.ShopPanel, true);
        }
    }

    protected List<Cross.Variant> getFirstChargeAwdItems()
    {
        RoleInfo role = PlayerManager.characterInfo;
        return LoadConfigManager.clientGeneralConfig.GetFirstChargeAwdItems(role.camp, role.carr, role.sex);
    }

    void opFstCharge()
    {
        if (_isfst)
        {
            // Camp 0 returns before _isfst is cleared and before the button label is set, so the
            // next open tries to create the slots again.
            if (PlayerManager.characterInfo.camp == 0)
            {
                return;
            }
            int len = ShowItems.childCount;
            if (len >= 0)
            {
                List<Cross.Variant> its = getFirstChargeAwdItems();
                // Creates its.Count - 2 slots spaced 93 apart in a centred horizontal row; six
                // config items give four slots.
                FirstGifts = GuiBagItemTools.instance.CreateGuiBagItems(ShowItems, its.Count - 2, 93f, BagItemDiret.horizontal, BagItemStartingPoint.center);
                SetItems(its);
            }
            _isfst = false;
        }
        else
        {
            List<Cross.Variant> its = getFirstChargeAwdItems();
            SetItems(its);
        }
        _setRechargeBtn();
    }

    void _setRechargeBtn()
    {

        // A positive value labels the button get, and zero labels it recharge, matching the branch
        // OnClickReceive takes.
        uint num = GameDataManager.cardData.getTcyb();
        if (num > 0)
        {
            if (BtnText != null)
                BtnText.text = SystemManager.database.GetLanguagePark("newpanel", "get");
        }
        else
        {
            if (BtnText != null)
                BtnText.text = SystemManager.database.GetLanguagePark("newpanel", "recharge");
        }
    }
}
