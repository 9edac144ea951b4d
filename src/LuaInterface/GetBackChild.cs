/*
 * Fills one recoverable-exp row: the name comes from the "undoexp" language section keyed by the
 * entry's "tp", and the exp text from "info", or is empty when absent.
 */
using Cross;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// 活动经验找回的一项: 活动, 可找回经验, 找回
    /// </summary>
    public class GetBackChild : MonoBehaviour
    {
        public UILabel nameLabel;
        public UILabel expLabel;

        public Variant data;
        public int index;

        public void InitChild(Variant undo, int idx)
        {
            data = undo;
            index = idx;
            nameLabel.text = SystemManager.database.GetLanguagePark("undoexp", undo["tp"]._str);
            expLabel.text = undo.ContainsKey("info") ? undo["info"]._str : string.Empty;
        }
    }
}
