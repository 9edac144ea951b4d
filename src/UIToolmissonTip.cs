/*
 * Countdown prompt. ShowTips stores the callbacks, the text and the seconds, and Update counts
 * down with frame time and acts as a sure click at zero. Show(id) uses it for quest travel with a
 * COUNT_TIME countdown whose sure callback runs AutoMis for the quest. Either way out resets
 * CountTime to -1, clears both callbacks and hides the panel, then runs the callback read
 * beforehand.
 */
using System;
using UnityEngine;

/// <summary>
/// 倒计时提示: 任务传送 / 即将进入副本; 倒计时结束自动确定, 也可以马上确定或取消
/// </summary>
public class UIToolmissonTip : MonoBehaviour
{
    //任务传送倒计时秒数
    public const float COUNT_TIME = 5f;

    public UILabel desc;
    public UILabel timeLabel;

    //剩余秒数, 不在倒计时为 -1
    public float CountTime = -1;

    private Action _sure;
    private Action _cancel;

    /// <summary>
    /// 任务传送: 倒计时后自动前往任务
    /// </summary>
    public void Show(uint id, bool isShow)
    {
        if (!isShow)
        {
            CountTime = -1;
            gameObject.SetActive(false);
            return;
        }
        ShowTips(SystemManager.database.GetLanguagePark("misname", id.ToString()), () =>
        {
            if (PlayerManager.Instance != null && PlayerManager.Instance.mission != null)
            {
                PlayerManager.Instance.mission.AutoMis(id);
            }
        }, null, COUNT_TIME);
    }

    public void ShowTips(string text, Action sure, Action cancel, float time)
    {
        _sure = sure;
        _cancel = cancel;
        desc.text = text;
        CountTime = time;
        // The label rounds up; e.g. 4.2 seconds left shows 5.
        timeLabel.text = Mathf.CeilToInt(CountTime).ToString();
        gameObject.SetActive(true);
    }

    private void Update()
    {
        // -1 marks no countdown, so Update does nothing while idle.
        if (CountTime < 0)
        {
            return;
        }
        // Time.deltaTime is scaled, so this countdown follows Time.timeScale.
        CountTime -= Time.deltaTime;
        if (CountTime <= 0)
        {
            OnClickGo();
            return;
        }
        timeLabel.text = Mathf.CeilToInt(CountTime).ToString();
    }

    /// <summary>
    /// 马上确定
    /// </summary>
    public void OnClickGo()
    {
        // Read before _close, which sets both callback fields to null.
        Action act = _sure;
        _close();
        if (act != null)
        {
            act();
        }
    }

    public void OnClickClose()
    {
        Action act = _cancel;
        _close();
        if (act != null)
        {
            act();
        }
    }

    private void _close()
    {
        CountTime = -1;
        _sure = null;
        _cancel = null;
        gameObject.SetActive(false);
    }
}
