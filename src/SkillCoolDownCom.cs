/*
 * Each frame reads the slot's end time from SkillCdController and shows a mask and seconds left
 * while it is in the future. When a cooldown it was showing has ended, it hides the mask once and
 * asks the controller to play the end marker.
 */
using UnityEngine;

//技能按钮上的冷却遮罩: 冷却中显示遮罩和剩余秒数, 结束时播放冷却结束特效
public class SkillCoolDownCom : MonoBehaviour
{
    public int skillPos;
    public UISprite cdMask;
    public UILabel cdLabel;

    private float _endTime;
    private float _cdTime;

    void Update()
    {
        SkillCdController cd = SkillCdController.Instance;
        float end;
        if (cd != null && cd.cdEndTime.TryGetValue(skillPos, out end) && end > Time.time)
        {
            // A new end time starts a new cooldown, and the time left at that frame becomes the
            // full length: 10 s ahead gives _cdTime 10; 2.5 s later fill is 0.75 and the label
            // shows 8.
            if (end != _endTime)
            {
                _endTime = end;
                _cdTime = end - Time.time;
            }
            float left = end - Time.time;
            cdMask.gameObject.SetActive(true);
            cdMask.fillAmount = left / _cdTime;
            cdLabel.text = Mathf.CeilToInt(left).ToString();
            return;
        }
        // _endTime above 0 means a shown cooldown just ended, so the marker plays once, not every
        // frame.
        if (_endTime > 0f)
        {
            _endTime = 0f;
            cdMask.gameObject.SetActive(false);
            cdLabel.text = string.Empty;
            if (cd != null)
            {
                cd.PlayCdOverEff(skillPos);
            }
        }
    }
}
