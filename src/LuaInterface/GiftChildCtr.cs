/*
 * Drives one sign-in day cell. The Variant overload fills the day number, reward and signed state
 * from server data, and the bool overload updates the signed mark after signing.
 * RefreshNextGiftChild flags the cell as next only when it is not yet signed.
 */
using Cross;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// 签到日历的一天: 奖励, 已签到, 下一天可签
    /// </summary>
    public class GiftChildCtr : MonoBehaviour
    {
        public UILabel dayLabel;
        public UILabel awardLabel;
        public GameObject signed;
        public GameObject next;

        public Variant data;
        public int index;

        public void InitGiftChild(Variant dayData, int idx)
        {
            data = dayData;
            index = idx;
            gameObject.SetActive(true);
            // The day label is one-based; index 0 shows "1".
            dayLabel.text = (idx + 1).ToString();
            if (dayData != null && dayData.ContainsKey("itm"))
            {
                // Only the first entry of "itm" is shown, as its name from the "itemname" language
                // section, then " x" and its count.
                awardLabel.text = SystemManager.database.GetLanguagePark("itemname", dayData["itm"][0]["id"]._str) + " x" + dayData["itm"][0]["cnt"]._str;
            }
            bool isSigned = dayData != null && dayData.ContainsKey("sign") && dayData["sign"]._bool;
            signed.SetActive(isSigned);
            next.SetActive(false);
        }

        /// <summary>
        /// 签到后标记为已签
        /// </summary>
        public void InitGiftChild(bool isSigned)
        {
            signed.SetActive(isSigned);
            next.SetActive(false);
        }

        /// <summary>
        /// 标记为下一个可签的日子
        /// </summary>
        public void RefreshNextGiftChild()
        {
            next.SetActive(!signed.activeSelf);
        }
    }
}
