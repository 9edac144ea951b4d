/*
 * Drives one item cell. A cell shows either a real BagItem, through SetValue(BagItem), or only an
 * item template id, through SetValue(int). Both paths set the icon, the quality frame and the
 * count through SetIcon, ShowQual and SetItemNum. Setting one of bagItem and _tpid always clears
 * the other, and empty cells show the slot background. A click goes to ActionOnClick when one is
 * set; otherwise it opens the tooltip for what the cell holds. Maincreat resets a freshly made
 * cell to empty.
 */
using System;
using Cross;
using UnityEngine;

// one item cell of the bag, the warehouse, the equipment slots and the award lists
public class GuiBagItem : MonoBehaviour
{
    public UISprite uiBackground;

    public UISprite uiIcon;

    public UISprite uiQual;

    public UISprite uiLock;

    public UISprite uiSelect;

    public UISprite upSprite;

    public UISprite equipmentUp;

    public UILabel uiNum;

    public UILabel uiOrder;

    public BagItem bagItem;

    public bool isSelected;

    public PositionType posType;

    public Action<GuiBagItem> ActionOnClick;

    // item template id shown when the cell was filled by SetValue(int)
    private int _tpid;

    /// <summary>
    /// Leaves the background as it is. SetItemNum(0) hides the count, and ShowQual(-1) hides the
    /// quality frame.
    /// </summary>
    public void Maincreat()
    {
        bagItem = null;
        _tpid = 0;
        isSelected = false;
        if (uiLock != null) uiLock.gameObject.SetActive(false);
        if (uiSelect != null) uiSelect.gameObject.SetActive(false);
        if (upSprite != null) upSprite.gameObject.SetActive(false);
        if (equipmentUp != null) equipmentUp.gameObject.SetActive(false);
        if (uiOrder != null) uiOrder.gameObject.SetActive(false);
        SetItemNum(0);
        ShowQual(-1);
    }

    public void SetActive(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void SetIcon(string spriteName)
    {
        if (uiIcon == null)
        {
            return;
        }
        uiIcon.spriteName = spriteName;
        uiIcon.gameObject.SetActive(!string.IsNullOrEmpty(spriteName));
    }

    public void SetBackground(string spriteName, UIAtlas atlas)
    {
        if (uiBackground == null)
        {
            return;
        }
        if (atlas != null)
        {
            uiBackground.atlas = atlas;
        }
        uiBackground.spriteName = spriteName;
        // the slot's picture shows only while the slot is empty
        uiBackground.gameObject.SetActive(bagItem == null);
    }

    public void SetValue(BagItem bi)
    {
        bagItem = bi;
        _tpid = 0;
        if (equipmentUp != null) equipmentUp.gameObject.SetActive(false);
        if (upSprite != null) upSprite.gameObject.SetActive(false);
        // A null item empties the cell and brings the slot background back.
        if (bi == null)
        {
            SetIcon(string.Empty);
            SetItemNum(0);
            ShowQual(-1);
            if (uiBackground != null) uiBackground.gameObject.SetActive(true);
            return;
        }
        if (uiBackground != null) uiBackground.gameObject.SetActive(false);
        UpdateBagItemShow();
    }

    public void SetValue(int tpid)
    {
        bagItem = null;
        _tpid = tpid;
        // Zero and negative ids count as an empty cell.
        if (uiBackground != null) uiBackground.gameObject.SetActive(tpid <= 0);
        if (tpid <= 0)
        {
            SetIcon(string.Empty);
            SetItemNum(0);
            ShowQual(-1);
            return;
        }
        // The icon falls back to the id's text when the config has no icon. The count is hidden
        // because a bare template has no stack size.
        Variant conf = LoadConfigManager.svrItemConfig.get_item_conf((uint)tpid);
        SetIcon(GetIconName(conf, tpid));
        ShowQual(GetQual(conf));
        SetItemNum(0);
    }

    public void UpdateBagItemShow()
    {
        if (bagItem == null)
        {
            SetValue((BagItem)null);
            return;
        }
        Variant conf = bagItem.baseItemTemp;
        SetIcon(GetIconName(conf, (int)bagItem.info.tpid));
        ShowQual(GetQual(conf));
        // Uses the default minShow of 1, so a stack of exactly 1 shows no number.
        SetItemNum((int)bagItem.info.cnt);
    }

    public void SetItemNum(int num)
    {
        SetItemNum(num, 1);
    }

    // the count shows when it is above minShow
    public void SetItemNum(int num, int minShow)
    {
        if (uiNum == null)
        {
            return;
        }
        // With minShow 0, as award lists use it, a count of 1 shows while 0 and negative counts
        // stay hidden.
        bool show = num > minShow;
        uiNum.text = show ? num.ToString() : string.Empty;
        uiNum.gameObject.SetActive(show);
    }

    public void ShowSpecialNum(string num)
    {
        if (uiNum == null)
        {
            return;
        }
        uiNum.text = num;
        // The text appears exactly as given, with no number formatting, and an empty string hides
        // the label.
        uiNum.gameObject.SetActive(!string.IsNullOrEmpty(num));
    }

    // an award given as {tpid, cnt} or as an amount of gold / bound ingots / experience
    public void ShowAwdInfo(Variant awd, bool isHideNum)
    {
        if (awd == null)
        {
            SetValue((BagItem)null);
            return;
        }
        // Keys are checked in the order tpid, gld, bndyb, exp, and only the first one present is
        // used. An award with none of them leaves the cell unchanged.
        if (awd.ContainsKey("tpid"))
        {
            SetValue(awd["tpid"]._int);
            // A missing cnt gives 0, which stays hidden.
            SetItemNum(awd.ContainsKey("cnt") ? awd["cnt"]._int : 0, 0);
        }
        else if (awd.ContainsKey("gld"))
        {
            SetValue(GOLD_TPID);
            ShowSpecialNum(awd["gld"]._str);
        }
        else if (awd.ContainsKey("bndyb"))
        {
            SetValue(BNDYB_TPID);
            ShowSpecialNum(awd["bndyb"]._str);
        }
        else if (awd.ContainsKey("exp"))
        {
            SetValue(EXP_TPID);
            ShowSpecialNum(awd["exp"]._str);
        }
        // This runs last, so it also clears the gold, ingot or experience amounts that
        // ShowSpecialNum wrote.
        if (isHideNum)
        {
            SetItemNum(0);
        }
    }

    public void SetLock(bool isLock)
    {
        if (uiLock != null)
        {
            uiLock.gameObject.SetActive(isLock);
        }
        // Locking empties the cell. Unlocking only hides the lock sprite, and the cell stays empty
        // until a SetValue call.
        if (isLock)
        {
            bagItem = null;
            _tpid = 0;
            SetIcon(string.Empty);
            SetItemNum(0);
            ShowQual(-1);
        }
    }

    public void SetSelected(bool selected)
    {
        isSelected = selected;
        if (uiSelect != null)
        {
            uiSelect.gameObject.SetActive(selected);
        }
    }

    public void SetUpSpriteName(string spriteName)
    {
        if (upSprite != null)
        {
            upSprite.spriteName = spriteName;
        }
    }

    public void SetOrderMessage(string msg)
    {
        if (uiOrder == null)
        {
            return;
        }
        uiOrder.text = msg;
        uiOrder.gameObject.SetActive(!string.IsNullOrEmpty(msg));
    }

    private void OnClick()
    {
        if (ActionOnClick != null)
        {
            // A click handler replaces the tooltip completely.
            ActionOnClick(this);
            return;
        }
        if (UIToolTipManager.Instance == null)
        {
            return;
        }
        if (bagItem != null)
        {
            UIToolTipManager.Instance.ShowPad(true, bagItem);
        }
        else if (_tpid > 0)
        {
            // A template-only cell opens a tooltip only when the player's bag holds an item with
            // that id; otherwise the click does nothing.
            BagItem bi = PlayerManager.bagPacks.GetItemDataBytpid((uint)_tpid);
            if (bi != null)
            {
                UIToolTipManager.Instance.ShowPad(true, bi);
            }
        }
    }

    private void ShowQual(int qual)
    {
        if (uiQual == null)
        {
            return;
        }
        if (qual < 0)
        {
            uiQual.gameObject.SetActive(false);
            return;
        }
        uiQual.gameObject.SetActive(true);
        float a = uiQual.alpha;
        // the frame takes the colour of the quality, keeping its alpha
        string hex = UIUtility.GetItemColorbyQual(qual).Trim('[', ']');
        // The colour code comes with square brackets, which are trimmed off before the six hex
        // digits are split into bytes. For example, ff8000 gives r 1, g about 0.5 and b 0.
        int rgb = Convert.ToInt32(hex, 16);
        uiQual.color = new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f, a);
    }

    /// <summary>
    /// Returns -1, which hides the frame, when the config or its conf.qual entry is missing.
    /// </summary>
    private static int GetQual(Variant itemConf)
    {
        if (itemConf == null || !itemConf.ContainsKey("conf") || !itemConf["conf"].ContainsKey("qual"))
        {
            return -1;
        }
        return itemConf["conf"]["qual"]._int;
    }

    private static string GetIconName(Variant itemConf, int tpid)
    {
        if (itemConf != null && itemConf.ContainsKey("conf") && itemConf["conf"].ContainsKey("icon"))
        {
            return itemConf["conf"]["icon"]._str;
        }
        return tpid.ToString();
    }

    // template ids of the items that stand for money and experience in award lists
    private const int GOLD_TPID = 453;

    private const int EXP_TPID = 454;

    private const int BNDYB_TPID = 1610;
}
