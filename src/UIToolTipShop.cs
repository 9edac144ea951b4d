/*
 * Quick-buy panel. Show keeps the caller's TempShop and edits its cnt in place, starting at 1 when
 * it is 0. Add and Sub keep the count within 1 and max (max 0 means no cap). Buy sends the
 * purchase through the bag packs and closes, while Close first clears the bag packs' buy callback.
 * Both end in _hide, which runs the entry's closeCallback.
 */
using UnityEngine;

/// <summary>
/// 快捷购买: 物品, 数量, 购买
/// </summary>
public class UIToolTipShop : MonoBehaviour
{
    public UILabel itemName;
    public UILabel cntLabel;
    public UILabel explain;

    //正在购买的物品
    public TempShop _buyitemData;

    public void Show(TempShop data, bool isShow = true)
    {
        if (!isShow || data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        _buyitemData = data;
        // The caller's object is changed, so it keeps the last count after the panel closes.
        if (_buyitemData.cnt == 0)
        {
            _buyitemData.cnt = 1;
        }
        itemName.text = SystemManager.database.GetLanguagePark("itemname", data.tpid.ToString());
        explain.text = data.explain;
        cntLabel.text = data.cnt.ToString();
        gameObject.SetActive(true);
    }

    public void OnClickAdd()
    {
        if (_buyitemData == null)
        {
            return;
        }
        // e.g. max 5 and cnt 5 leave the count at 5, while max 0 lets it always grow.
        if (_buyitemData.max == 0 || _buyitemData.cnt < _buyitemData.max)
        {
            _buyitemData.cnt++;
        }
        cntLabel.text = _buyitemData.cnt.ToString();
    }

    public void OnClickSub()
    {
        if (_buyitemData == null)
        {
            return;
        }
        // The count never goes below 1.
        if (_buyitemData.cnt > 1)
        {
            _buyitemData.cnt--;
        }
        cntLabel.text = _buyitemData.cnt.ToString();
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void OnClickBuy()
    {
        if (_buyitemData == null)
        {
            return;
        }
        PlayerManager.bagPacks.BuyItemNormal(_buyitemData.npcid, _buyitemData.tpid, _buyitemData.cnt, _buyitemData.mktp, -1);
        _hide();
    }

    /// <summary>
    /// 不买就关掉: 买到后的回调也不再等
    /// </summary>
    public void OnClickClose()
    {
        PlayerManager.bagPacks._buy_callback = null;
        _hide();
    }

    private void _hide()
    {
        // The entry is detached before the callback, so a callback that reopens the panel with new
        // data is not undone.
        TempShop data = _buyitemData;
        _buyitemData = null;
        gameObject.SetActive(false);
        if (data != null && data.closeCallback != null)
        {
            data.closeCallback();
        }
    }
}
