/*
 * Changes only the message number and hides the base t_msg_type with new; all reading and writing
 * comes from s2c_fetch_card_awd_res.
 */
namespace NetSocket.Request
{
    // 激活码兑换的结果: 和领取卡片奖励的结果读法一样(res 1 成功或错误码, 卡类型, 用过的激活码)
    [MessagePortalAttribute(50023)]
    public class s2c_item_card_res : s2c_fetch_card_awd_res
    {
        public new const ushort t_msg_type = (ushort)50023;

        public s2c_item_card_res()
        {
            msg_type_ = 50023;
        }
    }
}
