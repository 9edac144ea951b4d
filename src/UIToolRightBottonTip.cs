/*
 * Shows a queue of item notices (SisterNoticeData) one at a time as a bottom-right tip with a
 * seven-step countdown. SetShowData starts the ShowList coroutine on UIToolTipManager while the
 * public Sisterdata list has entries, and hides the tip and plays the click sound when the list is
 * empty. ShowList takes the head of the queue, fills in the name, power, count and button, and
 * starts a repeating timer that calls leftTime. Confirming the notice, by button or when the
 * countdown runs out, uses the item through PlayerManager.bagPacks. Closing then clears the timer
 * and calls SetShowData again for the next notice.
 */
using UnityEngine;
using System;
using System.Collections;
using Cross;
using System.Collections.Generic;

public class UIToolRightBottonTip : MonoBehaviour 
{
    public UILabel Name, Timer, BtnName, PowerValue;
    public GameObject Evaluate, chouseNum;
    public GuiBagItem GUI_Bagitem;
    public UIInput Num;


    SisterNoticeData _SisterNoticeData;
    private int curMaxNum, curNum;
    private string _type;
    private int _endtime, _starttime;
    private object _timerHandle;//计时器句柄
    /// <summary>
    /// Seconds left on the countdown, reset to 7 for each notice and counted down by leftTime.
    /// </summary>
    private int atime = 7;
    public List<SisterNoticeData> Sisterdata = new List<SisterNoticeData>();
    /// <summary>
    /// Gate for ShowList's loop: it is cleared as soon as a notice is taken, so each run shows one
    /// notice. CLoseThis and OnClickBtn set it back to true before calling SetShowData.
    /// </summary>
    bool lastReturnTrue = true;
    public void SetShowData()
    {
        if (Sisterdata.Count > 0)
        {
            UIToolTipManager.Instance.StartCoroutine(ShowList());
        }
        else
        {
            this.gameObject.SetActive(false);
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1",
            "jm_ty_1", false, true);
        }
    }

    IEnumerator ShowList()
    {
        yield return null;
        while (lastReturnTrue)
        {
            lastReturnTrue = false;
            // The caller has already checked that Sisterdata is not empty, so index 0 exists here.
            var notice = Sisterdata[0];
            _SisterNoticeData = notice;
            Sisterdata.RemoveAt(0);
            if (notice != null)
            {

                Evaluate.SetActive(false);

                var name = SystemManager.database.GetLanguagePark("itemname", notice.data.data.tpid.ToString());
                // The item's quality from the server item config picks the color prefix placed
                // before the localized name.
                var itemConf = LoadConfigManager.svrItemConfig.get_item_conf(notice.data.data.tpid)["conf"];
                _setItemName(UIUtility.GetItemColorbyQual(itemConf["qual"]._int, false) + name);
                _type = notice.type;
                // Only notices for a better piece of equipment show the Evaluate block with the
                // item's combat power.
                if (notice.desc == "msg_betterequip")
                {
                    Evaluate.SetActive(true);
                    PowerValue.text = UIUtility.GetCombpt(notice.data.data).ToString();
                }
                // Only batch-use notices fill the count stepper. Both the maximum and the starting
                // count are the stack size in notice.data.data.cnt.
                if (notice.type == "batchuse")
                {
                    curMaxNum = (int)notice.data.data.cnt;
                    curNum = (int)notice.data.data.cnt;
                    Num.value = curNum.ToString();
                }
                _setguibagitem((int)notice.data.data.tpid);
                _setBntlabel(notice.label);
                _setdesc(notice.desc);


                atime = 7;
                Timer.text = atime.ToString() + "s";
                SetTimeer(leftTime);
                gameObject.SetActive(true);
                GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1",
                "jm_ty_1", false, true);
            }
            
        }
    }
    private void _setBntlabel(string txt)
    {
        if (BtnName != null)
        {
            BtnName.text = SystemManager.database.GetLanguagePark("beginner_guide_sister", txt);
        }
    }
    private void _setdesc(string txt)
    {
    }

    private void _setguibagitem(int id)
    {
        if (GUI_Bagitem != null)
        {
            GUI_Bagitem.SetValue(id);
        }
    }

    private void _setItemName(string txt)
    {
        if (Name != null)
        {
            Name.text = txt;
        }
    }


	/// <summary>
	/// 单击加号按钮
	/// </summary>
	public void OnClickPlus()
	{
        // Keeps curNum at or below curMaxNum. The input box is rewritten on every click so it
        // matches curNum.
        if (curNum < curMaxNum)
        {
            curNum++;
        }
        Num.value = curNum.ToString();
	}
	
	/// <summary>
	/// 单击减号按钮
	/// </summary>
	public void OnClickMinus()
	{
        // Stops at 0, so the minus button never drives the count negative.
        if (curNum > 0)
        {
            curNum--;
        }
        Num.value = curNum.ToString();
    }
	
	/// <summary>
	/// 单击提交按钮
	/// </summary>
	public void OnClickBtn()
	{
        // Typed text takes priority over the stepper. Text that cannot be parsed falls back to
        // curNum, and values above curMaxNum are cut to it. For example, with max 5 and "9" typed,
        // 5 is used.
        if (_type == "batchuse")
        {
            int inputNum;
            if (!int.TryParse(Num.value, out inputNum))
            {
                inputNum = curNum;
            }
            if (inputNum <= curMaxNum)
            {
                curNum = inputNum;
            }
            else
            {
                curNum = curMaxNum;
            }
            PlayerManager.bagPacks.SetBatchData(_SisterNoticeData.data, curNum);
        }
        else if (_type == "item")
        {
            PlayerManager.bagPacks.user_Item(_SisterNoticeData.data);
        }

        CLoseThis();
        lastReturnTrue = true;
        SetShowData();
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1",
        "jm_ty_1", false, true);
    }

	
	/// <summary>
	/// 关闭
	/// </summary>
	public void CLoseThis()
	{
		this.gameObject.SetActive(false);
        // Stops the countdown so leftTime no longer fires for the notice being closed.
        APP.Instance.timer.clearTimer(_timerHandle);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1",
        "jm_ty_1", false, true);
        lastReturnTrue = true;
        SetShowData();
    }


    private void leftTime()
    {


        // Trace from atime 7: the ticks show 6s down to 0s, and the tick after 0s clears the timer
        // and confirms the notice as if the button were pressed.
        if (atime > 0)
        {
            atime--;
            Timer.text = atime.ToString() + "s";
        }
        else
        {
            APP.Instance.timer.clearTimer(_timerHandle);
            OnClickBtn();
        }
    }



    /// <summary>
    /// 设置计时器
    /// </summary>
    /// <param name="fun">回调</param>
    private void SetTimeer(System.Action fun)
    {
        // Keeps the handle so CLoseThis and leftTime can clear this loop. fun runs with a 1000
        // interval on APP.Instance.timer.
        _timerHandle = APP.Instance.timer.doLoop(1000, fun, true);

    }

    public void Update()
    {
    }
}
