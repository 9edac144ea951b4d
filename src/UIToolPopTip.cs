/*
 * Floating message. Each Show variant sets the label and shows or hides the money icon, then _show
 * sets a hide time showTime seconds ahead and activates the panel. UpdateTime, called from
 * outside, hides it once that time passes, and showing again restarts the timer.
 */
using UnityEngine;

/// <summary>
/// 飘字提示: 文字, 获得金钱, 获得物品; 几秒后消失
/// </summary>
public class UIToolPopTip : MonoBehaviour
{
    //显示时间(秒)
    public float showTime = 2f;

    public UILabel msgLabel;
    public UISprite moneySprite;

    private float _hideTime;

    public void Show(string msg)
    {
        msgLabel.text = msg;
        moneySprite.gameObject.SetActive(false);
        _show();
    }

    /// <summary>
    /// tp 1 金币 2 元宝 3 绑定元宝 4 经验; isMon: 击杀怪物获得
    /// </summary>
    public void ShowMoney(string msg, int tp, bool isMon)
    {
        string[] sprites = { string.Empty, "jinbi", "yuanbao", "bangyuan", "jingyan" };
        // Kill rewards get a green colour tag closed by [-]; e.g. msg "50" with isMon true gives
        // "[00ff00]+50[-]".
        msgLabel.text = (isMon ? "[00ff00]+" : "+") + msg + (isMon ? "[-]" : string.Empty);
        // A tp past the end of the table leaves the sprite name empty, and tp 0 maps to empty as
        // well.
        moneySprite.spriteName = tp < sprites.Length ? sprites[tp] : string.Empty;
        moneySprite.gameObject.SetActive(true);
        _show();
    }

    /// <summary>
    /// 获得物品: 名字, 品质, 数量
    /// </summary>
    public void ShowItem(string name, int qual, int cnt)
    {
        msgLabel.text = UIUtility.GetItemColorbyQual(qual) + name + "[-] x" + cnt;
        moneySprite.gameObject.SetActive(false);
        _show();
    }

    private void _show()
    {
        // Unscaled time keeps the countdown running when Time.timeScale is 0 or changed.
        _hideTime = Time.unscaledTime + showTime;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 每帧检查是否到了消失时间
    /// </summary>
    public void UpdateTime()
    {
        if (gameObject.activeSelf && Time.unscaledTime >= _hideTime)
        {
            Hide();
        }
    }
}
