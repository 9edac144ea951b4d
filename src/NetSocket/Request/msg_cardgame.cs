/*
 * Data holder for a card-flip game: a reward count and its list of cards.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 翻牌游戏
    public class msg_cardgame
    {
        public uint getawd_cnt;
        public List<msg_cardgame_cards> cards;
    }
}
