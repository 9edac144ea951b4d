using UnityEngine;

/// <summary>
/// 邮件列表的一项: 类型, 有附件, 未读, 日期
/// </summary>
public class template_mail : MonoBehaviour
{
    public UILabel typetext;
    public UILabel dayText;
    public UISprite icon;
    public UISprite typeicon;

    public uint id;
    public uint glbmail;

    //点击: 在邮件界面选中这封邮件
    private void OnClick()
    {
        GUIManager.MailPanel.SelectMail(id, glbmail);
    }
}
