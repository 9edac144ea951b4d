/*
 * Data holder for one card in the card-flip game, with no read logic.
 */
namespace NetSocket.Request
{
    // 翻牌游戏的一张牌
    public class msg_cardgame_cards
    {
        public uint id;
        public uint pt;
        public uint fcnt;
        public uint ybbuy;
    }
}
