/*
 * Drives the mail window: it builds one list row per cached mail, shows the chosen mail's text and
 * attachments, and sends claim and delete requests. GameDataManager.mailData owns the mail list,
 * and ShowPad rebuilds the rows through mailRank and AddMail, keyed by id in mailList. Selecting a
 * row stores selectId and asks mailData for that mail; UpdateMail fills the detail pane only when
 * the incoming id matches selectId, after formatMailData rewrites coded titles into language-table
 * text. Ids over 100000 are handled apart from ordinary mail, with claims going to cardData and
 * deletes to delMailSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;
using Cross;
using Mogo.Util;

/// <summary>
/// 邮件系統
/// </summary>
public class mailPanel : PadBase
{
    public GuiBagItem templateBg;

    public template_mail tmail;

    public UILabel mailTitle;
    public UILabel mailDesc;
    public UILabel mailType;
    public UILabel mailDate;

    /// <summary>
    /// Holds the list instance last used to build rows; ShowPad compares references, not contents,
    /// to decide whether a rebuild is needed.
    /// </summary>
    public List<mails> _mail_list = new List<mails>();											//用于缓存与邮箱中同步的 邮件数据
    public GameObject mailParant;
    /// <summary>
    /// Maps a mail id to its row widget; AddMail adds entries, DelMail removes them, and mailRank
    /// clears the map before rebuilding.
    /// </summary>
    public Dictionary<uint, template_mail> mailList = new Dictionary<uint, template_mail>();
    /// <summary>
    /// Detail records cached by mail id; UpdateMail adds a new entry or overwrites an existing one,
    /// so a repeated id never throws.
    /// </summary>
    private Dictionary<uint, s2c_get_mail> mailDetilList = new Dictionary<uint, s2c_get_mail>();
    /// <summary>
    /// Id of the mail the player last picked; UpdateMail, getMailItem, DelMail and the click
    /// handlers all act on it.
    /// </summary>
    private uint selectId;
    public GuiBagItem[] awardItems;
    public GameObject itemCont;
    public GameObject none;
    public GameObject right;
    public GameObject left;
    public UIScrollView uisv;
    bool isFirstOpen = false;
    public GameObject[] RedPoint;
    /// <summary>
    /// Level keys read once from the "jiuchongtian" config entry and split on commas;
    /// formatMailData loads them lazily on first use.
    /// </summary>
    private string[] tempids;
    /// <summary>
    /// Ids whose attachments were claimed here, so rows rebuilt later by AddMail keep their
    /// attachment icon hidden.
    /// </summary>
    private List<uint> getMailID = new List<uint>();

    void Awake()
    {

    }

    /// <summary>
    /// launcher信件红点
    /// </summary>
    public void SetMailRed(bool isShow)
    {
        RedPoint[1].SetActive(isShow);
    }

    /// <summary>
    /// 创建物品对象
    /// </summary>
    [ContextMenu("creatckbag")]
    public void creatckbag()
    {
          awardItems = null;
          NGUITools.DestroyChildren(itemCont.transform);
          if (awardItems == null || awardItems.Length == 0)
          {
              awardItems = CreateGuiBagItems(itemCont.transform, 5, 120.0f);
          }
    }

    /// <summary>
    /// 批量创建物品对象
    /// </summary>
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int column, float width)
    {
        // One slot per column on a single row: with column 5 and width 120 the local x positions
        // are 0, 120, 240, 360 and 480, with y and z at 0.
        GuiBagItem[] tmpItems = new GuiBagItem[column];
        Vector3 fromPos = Vector3.zero;
        for (int i = 0; i < column; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(templateBg.gameObject);
            go.transform.parent = tf;
            fromPos.x = width * i;
            go.transform.localPosition = fromPos;
            go.transform.localScale = Vector3.one;
            // Each copy is initialised with Maincreat and then given an empty icon, so it starts
            // out blank.
            go.transform.GetComponent<GuiBagItem>().Maincreat();
            go.transform.GetComponent<GuiBagItem>().SetIcon(string.Empty);
            tmpItems[i] = go.transform.GetComponent<GuiBagItem>();
        }
        return tmpItems;
    }

    public override void ShowPad(bool isShow)
    {
        // Only the opening path does extra work; on close the call is just the base pad behaviour.
        base.ShowPad(isShow);
        if (isShow)
        {
            setBuddyRedPoint();            
            if (GameDataManager.mailData._mail_list.Count == 0)
            {
                NGUITools.SetActive(none, true);
                NGUITools.SetActive(right, false);
                NGUITools.SetActive(left, false);
                return;
            }
            else
            {
                NGUITools.SetActive(none, false);
                NGUITools.SetActive(right, true);
                NGUITools.SetActive(left, true);
            }

            // After the first rebuild _mail_list and the data list are the same instance, so
            // reopening skips the rebuild unless mailData has swapped in a new list object.
            if (GameDataManager.mailData._mail_list != _mail_list)
            {
                mailRank();
            }             
            
        }
    }

    /// <summary>
    /// Index 0 of RedPoint is the friend marker, driven by FriendPanel; index 1 is the launcher
    /// mail marker set by SetMailRed.
    /// </summary>
    public void setBuddyRedPoint()
    {
        bool needFirend = GUIManager.FriendPanel.IsNeedShowRed();
        RedPoint[0].SetActive(needFirend);
    }
    /// <summary>
    /// 刷新邮件列表
    /// </summary>
    public void mailRank()
    {
        mailList.Clear();
        _mail_list = GameDataManager.mailData._mail_list;
        NGUITools.DestroyChildren(mailParant.transform);
        // Walks the data list from its last entry to its first, so rows are added in reverse list
        // order before the UITable repositions them.
        for (int i = _mail_list.Count-1; i >=0; i--)
        {
            mails tmailData = _mail_list[i];
            AddMail(tmailData);
        }
        mailParant.GetComponent<UITable>().repositionNow = true;
    }

    public bool checkMailRed()
    {
        List<mails> emailList = GameDataManager.mailData._mail_list;
        for (int i = 0; i < emailList.Count; ++i)
        {
            // A mail counts toward the red dot when bit 0 of its flag is clear, the same state in
            // which AddMail shows the row's typeicon.
            if ((emailList[i].flag & 1) != 1)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 选中某个邮件时，刷新邮件内容，包括附件数据
    /// </summary>
    public void UpdateMail(s2c_get_mail data)
    {
        // Titles are rewritten first, so every later check in this method sees the formatted title
        // and message.
        data = formatMailData(data);    // 对部分title 和 msg进行特殊处理
        if (GameDataManager.mailData._mail_list.Count == 0)
        {
            NGUITools.SetActive(none, true);
            NGUITools.SetActive(right, false);
            NGUITools.SetActive(left, false);
            return;
        }
        else
        {
            NGUITools.SetActive(none, false);
            NGUITools.SetActive(right, true);
            NGUITools.SetActive(left, true);
        }

        if (!mailDetilList.ContainsKey(data.id))
        {
            mailDetilList.Add(data.id, data);
        }
        else
        {
            mailDetilList[data.id] = data;
        }
        // Receiving the detail hides the row's typeicon, the same marker AddMail hides when bit 0
        // of the flag is set.
        if (mailList.ContainsKey(data.id))
        {
            template_mail mail = mailList[data.id];
            NGUITools.SetActive(mail.typeicon.gameObject, false);
        }
        // Every slot is cleared before refilling so a previous mail's attachments do not remain in
        // slots the new mail leaves unused.
        for (int j = 0; j < awardItems.Length; j++)
        {
            awardItems[j].SetValue(null);
        }
        // Details can arrive for a mail other than the current selection; those are cached above
        // but not shown.
        if (selectId == data.id)
        {
            // Resets the scroll view to its start so a long previous message does not leave the
            // new one scrolled down.
            uisv.SetDragAmount(0, 0, false);
            if (data.title.Contains("lvl_mail#"))
            {
                mailTitle.text = SystemManager.database.GetLanguagePark("mail", "level_title");
            }
            else
            {
                mailTitle.text = data.title;
                string[] tmp = ExtensionMethods.split(data.title, "/");
                // A title that splits on "/" into exactly five parts is read positionally: part 1
                // is a bossrank key, part 2 a monName key, part 4 a mapName key, and part 3 goes
                // into the message as it stands.
                if (tmp.Length == 5)
                { 
                    mailTitle.text = SystemManager.database.GetLanguagePark("bossrank", tmp[1]);
                    string monname = SystemManager.database.GetLanguagePark("monName", tmp[2]);
                    string mapName = SystemManager.database.GetLanguagePark("mapName", tmp[4]);
                    data.msg = DebugTrace.Printf(SystemManager.database.GetLanguagePark("bossrank", "mail_msg1"),
                                                new string[] { mapName, monname, tmp[3] });
                    data.frmnm = SystemManager.database.GetLanguagePark("bossrank", "mail_frmnm");                        
                }            
            }
            // Replaces the literal two-character sequence backslash-n with a real line break.
            mailDesc.text = data.msg.Replace("\\n",System.Environment.NewLine); 
            mailDate.text =APP.Instance.timer.ConvertIntDateTime(data.tm).ToString("yyyy/MM/dd");//获得邮件日期
            mailType.text = SystemManager.database.GetLanguagePark("newpanel", "fromsSys");

            // k is the next free slot: bound currency, then gold, then items, then equipment fill
            // slots in that order, so a mail with gold and two items uses slots 0, 1 and 2.
            int k = 0;
            if (data.itm != null)
            {
                if (data.itm.bndyb > 0)
                {
                    awardItems[k].ShowAwdInfo(APP.createGroup(new object[]{ "bndyb",data.itm.bndyb}), false);
                    k++;

                }
                if (data.itm.gld > 0)
                {
                    awardItems[k].ShowAwdInfo(APP.createGroup(new object[] { "gld",data.itm.gld }), false);
                    k++;
                }
                if (data.itm.itm != null)
                {
                    for (int i = 0; i < data.itm.itm.Count; i++)
                    {
                        awardItems[k].ShowAwdInfo(APP.createGroup(new object[]{ "tpid", data.itm.itm[i].id, "cnt", data.itm.itm[i].cnt }), false);
                        k++;
                    }
                }
                if (data.itm.eqp != null)
                {
                    for (int i = 0; i < data.itm.eqp.Count; i++)
                    {
                        // Equipment passes its flvl value under the "cnt" key that ShowAwdInfo
                        // reads.
                        awardItems[k].ShowAwdInfo(APP.createGroup(new object[]{"tpid",data.itm.eqp[i].id,"cnt",data.itm.eqp[i].flvl}), false);
                        k++;
                    }
                }
            }
        }
    }

    s2c_get_mail formatMailData(s2c_get_mail maildata)
    {
        if (tempids == null)
        {
            tempids = ExtensionMethods.split(LoadConfigManager.clientGeneralConfig.GetCommonConf("jiuchongtian")._str, ",");
        }
        // The first pattern the title contains wins, so the order of these branches decides which
        // rewrite applies when a title matches several.
        if (maildata.title.Contains("/option"))
        {
            //特殊处理
            uint msgid = ExtensionMethods.ToUint(maildata.title.Replace("/option", ""));
            Variant messenger = LoadConfigManager.clientGeneralConfig.GetMessengerConf((int)msgid, (uint)PlayerManager.characterInfo.carr);
            if (messenger != null)
            {
                maildata.title = SystemManager.database.GetLanguagePark("ui_text", messenger["title"]._str);
                maildata.frmnm = SystemManager.database.GetLanguagePark("ui_text", messenger["frmnm"]._str);
                // The message is split on "_": "5_20" has a second part above zero, so the "msg"
                // template gets both parts; "5_0" uses "msg1" with just "5"; text without "_" gets
                // the plain "msg" text.
                string[] tmpStr = ExtensionMethods.split(maildata.msg, "_");
                if (tmpStr != null && tmpStr.Length >= 2)
                {
                    if (ExtensionMethods.ToUint(tmpStr[1]) > 0)
                    {
                        string temp = SystemManager.database.GetLanguagePark("ui_text", messenger["msg"]._str);
                        maildata.msg = DebugTrace.Printf(temp, new string[]{
                                                                            tmpStr[0],
                                                                            tmpStr[1]  });
                    }
                    else {
                        string temp = SystemManager.database.GetLanguagePark("ui_text", messenger["msg1"]._str);
                        maildata.msg = DebugTrace.Printf(temp, new string[]{
                                                                            tmpStr[0] });
                    }

                }
                else
                {
                    maildata.msg = SystemManager.database.GetLanguagePark("ui_text", messenger["msg"]._str);
                }
            }
            return maildata;
        }
        else if (maildata.title.Contains("/ladder_rank_awd/"))
        {
            // The number after the tag is shown plus one, so a stored 0 displays as 1.
            uint tr = ExtensionMethods.ToUint(maildata.title.Replace("/ladder_rank_awd/", "")) + 1;
            maildata.title = SystemManager.database.GetLanguagePark("ui_text", "messenger_title23");

            string lastDate = getlastDate(maildata);

            maildata.msg = DebugTrace.Printf(SystemManager.database.GetLanguagePark("ui_text", "messenger_msg23"),
                                                                    new string[] { tr.ToString(), lastDate });
            return maildata;
        }
        else if (maildata.title.Contains("/sellitm")) {

            // For a title such as "/sellitm 1001 x:yb,3" the item key is "1001" (first word after
            // the tag) and multiples becomes "3", taken only when the part after ':' contains "yb"
            // and has a comma.
            string[] arrItem = maildata.title.Split(':');
            string itemids = arrItem[0].Replace("/sellitm ", "").Split(' ')[0];
            string multiples = string.Empty;
            if (arrItem.Length>1 && arrItem[1].Contains("yb")&& arrItem[1].Split(',').Length>1)
            {
                multiples = arrItem[1].Split(',')[1];                
            }
            string strItems = SystemManager.database.GetLanguagePark("itemname", itemids);
            string mult = DebugTrace.Printf(SystemManager.database.GetLanguagePark("mail", "t_shopSell_yb"), new string[] { multiples });
            string msg = DebugTrace.Printf(SystemManager.database.GetLanguagePark("mail", "t_shopSell_sucess"), new string[] { strItems }) +
                mult + SystemManager.database.GetLanguagePark("mail", "t_shopSell_get");
            maildata.title = SystemManager.database.GetLanguagePark("newpanel", "marketMsg");
            maildata.msg = msg;
            return maildata;
        }
        else if (maildata.title.Contains("lvl_mail#")) {

            // Whatever follows the tag is the level key; "999" or any key listed in tempids swaps
            // the level name for the tower text.
            string lvl = maildata.title.Replace("lvl_mail#", "");
            maildata.title = DebugTrace.Printf(SystemManager.database.GetLanguagePark("ui_text", "messenger_title24"), new string[] { SystemManager.database.GetLanguagePark("levelName",lvl)});
            if (tempids!=null)
            {
               if (lvl=="999" || System.Array.IndexOf(tempids, lvl)>-1)
               {
                   maildata.title = DebugTrace.Printf(SystemManager.database.GetLanguagePark("ui_text", "messenger_title24"), new string[] { SystemManager.database.GetLanguagePark("newpanel", "tower") });
               }
            }            
           maildata.msg = SystemManager.database.GetLanguagePark("ui_text", "messenger_msg24");
            return maildata;
        }
        else if (maildata.title.Contains("divorce_"))
        {
            // The numeric suffix selects which messenger_marry text is used, and the sender name
            // fills its placeholder.
            string marryid = maildata.title.Replace("divorce_", "");
            int id = System.Convert.ToInt32(marryid);
            maildata.title = SystemManager.database.GetLanguagePark("ui_text", "messenger_title25");
            maildata.msg = DebugTrace.Printf(SystemManager.database.GetLanguagePark("ui_text", "messenger_marry" + id), new string[] { maildata.frmnm });
            return maildata;
        }
        else if (maildata.title.Contains("getybitem_"))
        {
            // The numeric suffix picks the messenger_msg_ entry used as the body.
            string strid = maildata.title.Replace("getybitem_", "");
            int id = System.Convert.ToInt32(strid);
            maildata.title = SystemManager.database.GetLanguagePark("ui_text", "messenger_title26");
            maildata.msg = SystemManager.database.GetLanguagePark("ui_text", "messenger_msg_" + id);
            return maildata;
        } 
        else if (maildata.title.Contains("offlinetime"))
        {
            maildata.title = SystemManager.database.GetLanguagePark("ui_text", "messenger_title27");
            maildata.msg = SystemManager.database.GetLanguagePark("ui_text", "messenger_msg_offlinetime");
            return maildata;
        }
        // Titles matching no pattern come back unchanged.
        return maildata;
    }


    static string getlastDate(s2c_get_mail maildata)
    {        
        System.DateTime time = System.DateTime.MinValue;
        // Subtracts 86400 seconds from the mail timestamp, so the month and day shown are for the
        // day before the mail was sent.
        time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0)).AddSeconds(maildata.tm-86400);  
        string lastDate = DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "date"), new string[] { time.Month.ToString(), time.Day.ToString() });
        return lastDate;
    }



    /// <summary>
    /// 选中某个邮件
    /// </summary>
    public void SelectMail(uint id, uint glbmail)
    {
        // Must be set before the request so the reply passes the selectId check in UpdateMail.
        selectId = id;
        GameDataManager.mailData.get_mail(id, glbmail);
    }

    /// <summary>
    /// Builds a detail record from the cached list entry instead of asking the server, then shows
    /// it through UpdateMail. An id of 100007 matches the entry whose tp is 7.
    /// </summary>
    public void SelectCardMial(uint id)
    {
        if (GameDataManager.mailData._mail_list != null && GameDataManager.mailData._mail_list.Count > 0)
        {
            List<mails> mailsLists = GameDataManager.mailData._mail_list;
            for (int j = 0; j < mailsLists.Count; j++)
            {
                if (mailsLists[j].tp == id - 100000)
                {
                    s2c_get_mail mydate = new s2c_get_mail();
                    mydate.glbmail = mailsLists[j].tp;
                    mydate.id = mailsLists[j].id;
                    mydate.tm = mailsLists[j].tm;
                    mydate.title = mailsLists[j].title;
                    if (mailsLists[j].msg != null)
                    {
                        mydate.msg = mailsLists[j].msg;
                    }
                    else
                    {
                        mydate.msg = string.Empty;
                    }
                    mydate.frmcid = mailsLists[j].frmcid;
                    mydate.flag = mailsLists[j].flag;
                    mydate.itm = new s2c_get_mail.itmC();
                    mydate.itm.bndyb = mailsLists[j].itm.bndyb;
                    mydate.itm.gld = mailsLists[j].itm.gld;

                    if (mailsLists[j].itm.itm != null && mailsLists[j].itm.itm.Count > 0)
                    {
                        List<msg_itm> milsitems = mailsLists[j].itm.itm;
                        mydate.itm.itm = new List<s2c_get_mail.itmCC>();
                        for (int k = 0; k < milsitems.Count; ++k)
                        {
                            s2c_get_mail.itmCC myitems = new s2c_get_mail.itmCC();
                            myitems.cnt = milsitems[k].cnt;
                            myitems.id = milsitems[k].id;
                            mydate.itm.itm.Add(myitems);
                        }
                    }

                    if (mailsLists[j].itm.eqp != null && mailsLists[j].itm.eqp.Count > 0)
                    {
                        List<msg_eqp> mileqp = mailsLists[j].itm.eqp;
                        mydate.itm.eqp = new List<s2c_get_mail.eqpC>();
                        for (int k = 0; k < mileqp.Count; ++k)
                        {
                            s2c_get_mail.eqpC myeqp = new s2c_get_mail.eqpC();
                            myeqp.flvl = mileqp[k].flvl;
                            myeqp.id = mileqp[k].id;
                            mydate.itm.eqp.Add(myeqp);
                        }
                    }


                    // UpdateMail shows the record only if this id also equals the matched entry's
                    // own id.
                    selectId = id;
                    UpdateMail(mydate);


                }
            }
        }
    }

    public string getMailDay(uint tm)
    {
        string temp = string.Empty;

        // The server time is divided by 1000 so it can be subtracted from tm, which is already in
        // seconds.
        uint curtm = (uint)(Connection.cur_server_tm / 1000);
        uint daytm = curtm - tm;              //离发送时间已经过去的秒数
        uint t = daytm / (60 * 60 * 24);     //发送到现在过去的天数  
        // Days left out of ten: a mail sent 3 days and some hours ago gives t 3 and a label of 7;
        // the clamp keeps the value from going above 10.
        uint reatm = 10 - (t);                //还剩多少天数
        if (reatm > 10)
        {
            reatm = 10;
        }

        temp = reatm + SystemManager.database.GetLanguagePark("newpanel", "day");

        return temp;
    }
    /// <summary>
    /// 添加邮件
    /// </summary>
    public void AddMail(mails data)
    {
        if (GameDataManager.mailData._mail_list.Count == 0)
        {
            NGUITools.SetActive(none, true);
            NGUITools.SetActive(right, false);
            NGUITools.SetActive(left, false);
            return;
        }
        else
        {
            NGUITools.SetActive(none, false);
            NGUITools.SetActive(right, true);
            NGUITools.SetActive(left, true);
        }
        // Every call clones the tmail template, so calling this without clearing mailParant first
        // leaves stale rows next to new ones.
        template_mail tmailtmp = GameObject.Instantiate(tmail);
        tmailtmp.transform.parent = mailParant.transform;
        tmailtmp.transform.localScale = Vector3.one;
        NGUITools.SetActive(tmailtmp.gameObject, true);

        //系统邮件
        tmailtmp.typetext.text = SystemManager.database.GetLanguagePark("mail", "system");

        // The attachment icon follows itms_cnt, except that the getMailID check below hides it for
        // mails already claimed here.
        if (data.itms_cnt > 0)
        {
            NGUITools.SetActive(tmailtmp.icon.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(tmailtmp.icon.gameObject, false);
        }

        if ((data.flag & 1) == 1)
        {
            NGUITools.SetActive(tmailtmp.typeicon.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(tmailtmp.typeicon.gameObject, true);
        }
        for (int i = 0; i < getMailID.Count; i++)
        {
            if (data.id == getMailID[i])
            {
                NGUITools.SetActive(tmailtmp.icon.gameObject, false);
            }
        }
        tmailtmp.dayText.text = getMailDay(data.tm);

        tmailtmp.id = data.id;
        tmailtmp.glbmail = (uint)data.glbmail;
        // Dictionary.Add throws on a repeated id, which is why mailRank clears mailList before
        // adding rows again.
        mailList.Add(data.id, tmailtmp);
        tmailtmp.GetComponent<UIToggle>().value = true;
        mailParant.GetComponent<UITable>().repositionNow = true;
    }

    /// <summary>
    /// 收取物品
    /// </summary>
    public void getMailItem(uint mailid)
    {
        // Only the shown mail's slots are emptied; other mails just lose their row icon.
        if (mailid == selectId)
        {
            for (int j = 0; j < awardItems.Length; j++)
            {
                awardItems[j].SetValue(null);
            }
        }
        if (mailList.ContainsKey(mailid))
        {
            getMailID.Add(mailid);
            NGUITools.SetActive(mailList[mailid].icon.gameObject, false);
        }

    }

    /// <summary>
    /// 删除邮件
    /// </summary>
    /// <param name="mailid"></param>
    public void DelMail(uint mailid)
    {
        if (mailList.ContainsKey(mailid))
        {
            // DestroyImmediate removes the row at once, so the GetComponentsInChildren call below
            // no longer finds its toggle.
            GameObject.DestroyImmediate(mailList[mailid].gameObject);
        }
        mailList.Remove(mailid);
        if (mailid == selectId)
        {

            // If the removed mail was selected, the first remaining toggle is switched on and the
            // rest off, giving the list a selection again.
            UIToggle[] toggles = mailParant.GetComponentsInChildren<UIToggle>();

            for (int i = 0; i < toggles.Length; i++)
            {
                if (i == 0)
                {
                    toggles[i].value = true;
                }
                else
                {
                    toggles[i].value = false;
                }
            }
        }
        mailParant.GetComponent<UITable>().repositionNow = true;
                // The empty-state check reads the data list, so which view appears depends on
                // whether mailData already dropped this mail.
                if (GameDataManager.mailData._mail_list.Count == 0)
        {
            NGUITools.SetActive(none, true);
            NGUITools.SetActive(right, false);
            NGUITools.SetActive(left, false);
			return;
        }
        else
        {
            NGUITools.SetActive(none, false);
            NGUITools.SetActive(right, true);
            NGUITools.SetActive(left, true);
        }

    }

    //全部删除
    public void OnClickDelAll()
    {
        // j counts mails skipped because their row still shows the attachment icon; such mails are
        // never deleted.
        int j = 0;
        UIToolTipManager.Instance.ShowSystemTip(SystemManager.database.GetLanguagePark("newpanel", "deleteAllMail"), delegate()
        {
            
            for (int i = 0; i < GameDataManager.mailData._mail_list.Count; i++)
            {

                if (mailList.ContainsKey(GameDataManager.mailData._mail_list[i].id) && mailList[GameDataManager.mailData._mail_list[i].id].icon.gameObject.activeSelf)
                {
                    j++;
                }
                else
                {
                    if (GameDataManager.mailData._mail_list[i].id > 100000)
                    {
                        GameDataManager.mailData.delMailSuccess(GameDataManager.mailData._mail_list[i].id);

                    }
                    else
                    {
                        GameDataManager.mailData.del_mail(GameDataManager.mailData._mail_list[i].id);
                    }
                }

            }
            // Runs when every mail was skipped, including when the list is empty and both counts
            // are 0.
            if (j == GameDataManager.mailData._mail_list.Count)
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "cantDeleteMail"), PopTipMsgType.SYSMSG_TYPE_CENTER3);
            }

            
        }, delegate() { }, "确定", "取消");
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    //一键领取
    public void OnClickOneKey()
    {
        // Claims everything at once: ids under 100000 request their attachments, and larger ids
        // claim the card numbered id minus 100000.
        for (int i = 0; i < GameDataManager.mailData._mail_list.Count; i++)
        {
            if (GameDataManager.mailData._mail_list[i].id < 100000)
            {
                GameDataManager.mailData.get_mail_item(GameDataManager.mailData._mail_list[i].id);
            }
            else
            {
                GameDataManager.cardData.php_get_card_id(GameDataManager.mailData._mail_list[i].id - 100000);
            }
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }
    //删除
    public void OnClickDel()
    {
        // A selected mail whose attachment icon is still showing cannot be deleted; the player
        // must claim it first.
        if (mailList[selectId].icon.gameObject.activeSelf)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "cantDeleteMail"), PopTipMsgType.SYSMSG_TYPE_CENTER3);
            return;
        }
        UIToolTipManager.Instance.ShowSystemTip(SystemManager.database.GetLanguagePark("newpanel", "isDelete"), delegate()
        {
            if (selectId > 100000)
            {
                GameDataManager.mailData.delMailSuccess(selectId);
            }
            else
            {
                GameDataManager.mailData.del_mail(selectId);
            }
        }, delegate() { }, "确定", "取消");
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }
    //获取
    public void OnClickGet()
    {
        // For ids over 100000 the card id is the mail id minus 100000, so 100012 claims card 12.
        if (selectId > 100000)
        {
            GameDataManager.cardData.php_get_card_id(selectId - 100000);
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
        else
        {
            GameDataManager.mailData.get_mail_item(selectId);
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
    }

    public void OnClickClose()
    {
        // The override only adds work when showing, so calling the base directly gives the same
        // close behaviour.
        base.ShowPad(false);
    }
}
