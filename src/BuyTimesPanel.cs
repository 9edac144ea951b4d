/*
 * Panel for buying extra plays of the richman game. SetData fills in the price and limit and shows
 * the panel, the add and subtract buttons keep the count between 1 and max, and Buy sends the
 * count and currency choice through playerFunData and hides the panel.
 */
using Cross;
using UnityEngine;

/// <summary>
/// 购买次数: 数量加减, 花费(绑定元宝或元宝), 购买
/// </summary>
public class BuyTimesPanel : MonoBehaviour
{
    //大富翁购买次数
    public const uint RICHMAN_BUY = 2;

    public UILabel title;
    public UILabel cntLabel;
    public UILabel costLabel;

    public bool isbnd;
    public int cnt = 1;
    public int need;
    public int max = 1;

    /// <summary>
    /// data: isbnd 是否绑定元宝, cnt 数量, need 单价, max 最多可买, tileName 标题
    /// </summary>
    public void SetData(Variant data)
    {
        isbnd = data["isbnd"]._bool;
        cnt = data["cnt"]._int;
        need = data["need"]._int;
        // Without a max key the starting count is also the limit, so the count can only go down.
        max = data.ContainsKey("max") ? data["max"]._int : cnt;
        title.text = data.ContainsKey("tileName") ? data["tileName"]._str : string.Empty;
        _refresh();
        gameObject.SetActive(true);
    }

    private void _refresh()
    {
        cntLabel.text = cnt.ToString();
        // Total cost is count times unit price, e.g. 3 at 20 shows 60.
        costLabel.text = (cnt * need).ToString();
    }

    public void OnClickAdd()
    {
        if (cnt < max)
        {
            cnt++;
            _refresh();
        }
    }

    public void OnClickSub()
    {
        if (cnt > 1)
        {
            cnt--;
            _refresh();
        }
    }

    public void OnClickBuy()
    {
        // isbnd selects bound ingots; the panel closes without waiting for the server's reply.
        GameDataManager.playerFunData.getRichman(RICHMAN_BUY, (uint)cnt, isbnd);
        gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
