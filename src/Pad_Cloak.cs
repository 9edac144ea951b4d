using UnityEngine;

/// <summary>
/// 披风面板: 从爬塔界面打开, 关闭时还原爬塔模型
/// </summary>
public class Pad_Cloak : PadBase
{
    public UILabel cloakName;

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            cloakName.text = SystemManager.database.GetLanguagePark("newpanel", "cloak");
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
        if (GUIManager.pad_CopyMap._NineContent.flag)
        {
            GUIManager.pad_CopyMap._NineContent.ModelTrans.gameObject.SetActive(true);
        }
    }
}
