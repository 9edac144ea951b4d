/*
 * Keeps a local mail list in step with the server. The request methods only send messages, and the
 * On handlers apply the replies to _mail_list, forwarding them to the mail panel when it is
 * showing. Lookups by id scan the list and return the first match.
 */
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 邮件数据
/// </summary>
public class MailData
{
    /// <summary>
    /// Holds personal and server-wide mails together, told apart by glbmail. It is sorted by tm
    /// after each list reply, and new mails are appended at the end.
    /// </summary>
    public List<mails> _mail_list = new List<mails>();          //与邮箱同步的邮件列表

    /// <summary>
    /// 请求邮件列表 glbmail: 0 个人邮件, 1 全服邮件
    /// </summary>
    public void get_mail_list(uint sidx, uint eidx, uint glbmail)
    {
        c2s_get_mail_list msg = new c2s_get_mail_list();
        msg.sidx = sidx;
        msg.eidx = eidx;
        msg.glbmail = glbmail;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 请求一封邮件的内容
    /// </summary>
    public void get_mail(uint id, uint glbmail)
    {
        c2s_get_mail msg = new c2s_get_mail();
        msg.id = id;
        msg.glbmail = glbmail;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void del_mail(uint id)
    {
        c2s_del_mail msg = new c2s_del_mail();
        msg.id = id;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 收取邮件附件
    /// </summary>
    public void get_mail_item(uint id)
    {
        c2s_get_mail_item msg = new c2s_get_mail_item();
        msg.id = id;
        NetworkManager.ClientHandle.Send(msg);
    }

    public mails get_mail_data(uint id)
    {
        for (int i = 0; i < _mail_list.Count; i++)
        {
            if (_mail_list[i].id == id)
            {
                return _mail_list[i];
            }
        }
        return null;
    }

    //打开着的邮件界面跟着刷新, 没打开时下次打开按 _mail_list 重建

    /// <summary>
    /// 邮件列表返回: 替换同类(个人/全服)的邮件
    /// </summary>
    public void OnGetMailList(s2c_get_mail_list data)
    {
        // Mails of the other kind are carried over and the reply replaces all of this kind; e.g. a
        // personal list reply keeps the global mails and drops the old personal ones.
        List<mails> list = new List<mails>();
        for (int i = 0; i < _mail_list.Count; i++)
        {
            if (_mail_list[i].glbmail != data.glbmail)
            {
                list.Add(_mail_list[i]);
            }
        }
        if (data.mails != null)
        {
            for (int i = 0; i < data.mails.Count; i++)
            {
                list.Add(data.mails[i]);
            }
        }
        // Ascending by tm, oldest first.
        list.Sort((a, b) => a.tm.CompareTo(b.tm));
        _mail_list = list;
        if (GUIManager.MailPanel.IsShow())
        {
            GUIManager.MailPanel.mailRank();
        }
    }

    /// <summary>
    /// 邮件内容返回: 标记为已读
    /// </summary>
    public void OnGetMail(s2c_get_mail data)
    {
        mails m = get_mail_data(data.id);
        if (m != null)
        {
            // Bit 1 of flag marks the mail as read; the other bits are kept.
            m.flag |= 1;
        }
        if (GUIManager.MailPanel.IsShow())
        {
            GUIManager.MailPanel.UpdateMail(data);
        }
    }

    /// <summary>
    /// 收到新邮件
    /// </summary>
    public void OnGotNewMail(s2c_got_new_mail data)
    {
        // Mails whose id is already listed are ignored, so a repeated notice adds no second copy.
        if (data.mail == null || get_mail_data(data.mail.id) != null)
        {
            return;
        }
        _mail_list.Add(data.mail);
        if (GUIManager.MailPanel.IsShow())
        {
            GUIManager.MailPanel.AddMail(data.mail);
        }
    }

    public void OnGetMailItemRes(s2c_get_mail_item_res data)
    {
        mails m = get_mail_data(data.id);
        if (m != null)
        {
            // A zero attachment count marks the items as collected.
            m.itms_cnt = 0;
        }
        if (GUIManager.MailPanel.IsShow())
        {
            GUIManager.MailPanel.getMailItem(data.id);
        }
    }

    public void OnDelMailRes(s2c_del_mail_res data)
    {
        delMailSuccess(data.id);
    }

    /// <summary>
    /// 删除成功: 从列表中移除
    /// </summary>
    public void delMailSuccess(uint id)
    {
        // Unknown ids return without touching the list or the panel.
        mails m = get_mail_data(id);
        if (m == null)
        {
            return;
        }
        _mail_list.Remove(m);
        if (GUIManager.MailPanel.IsShow())
        {
            GUIManager.MailPanel.DelMail(id);
        }
    }
}
