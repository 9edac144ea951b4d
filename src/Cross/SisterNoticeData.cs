namespace Cross
{
    /// <summary>
    /// 右下角小助手提示: 更好的装备可穿戴(msg_betterequip)、可批量使用的物品(batchuse)
    /// </summary>
    public class SisterNoticeData
    {
        public string type;         //equip / batchuse / item
        public string desc;         //提示说明的语言包key
        public string label;        //按钮文字的语言包key
        public NoticeItem data;

        public class NoticeItem
        {
            public EquipInfo data;
        }
    }
}
