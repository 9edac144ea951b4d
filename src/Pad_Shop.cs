using UnityEngine;

/// <summary>
/// 商城: 页签 1 热卖 2 元宝 3 绑定元宝 4 积分
/// </summary>
public class Pad_Shop : PadBase
{
    public UIToggle[] Toggles;
    public UILabel titleLabel;

    public int currentToggle = 1;

    public void SetCurrentToggle(int index)
    {
        currentToggle = index;
        if (Toggles != null)
        {
            for (int i = 0; i < Toggles.Length; i++)
            {
                if (Toggles[i] != null)
                {
                    Toggles[i].value = (i + 1 == index);
                }
            }
        }
        titleLabel.text = SystemManager.database.GetLanguagePark("shop", "tab" + index);
    }

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            SetCurrentToggle(currentToggle);
        }
    }

    public override void ShowPad(bool isShow, int type)
    {
        if (isShow)
        {
            currentToggle = type;
        }
        ShowPad(isShow);
    }

    public void OnClickToggle()
    {
        if (UIToggle.current != null && UIToggle.current.value)
        {
            int index;
            if (int.TryParse(UIToggle.current.name.Replace("tab", string.Empty), out index))
            {
                currentToggle = index;
                titleLabel.text = SystemManager.database.GetLanguagePark("shop", "tab" + index);
            }
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
