/*
 * Shows one boss card in the cross-server hall with its level, first-damage and kill text, first
 * reward item and an optional model. It is kept as the single selected card among the hall's
 * crossBoss array. A click clears the selection and the frame on every card in that array, then
 * marks this one.
 */
using Cross;
using UnityEngine;
using XLua;

[Hotfix]
public class CrossBossCtrl : MonoBehaviour
{
    public GameObject thisObj;
    public UILabel BossLevelLab;
    public UILabel BossWordLab;
    public UILabel BossAnswerLab;
    public GuiBagItem ItemAwd;
    public GameObject UIFrame;
    public GuiModelBag modelBag;

    public uint mid;
    /// <summary>
    /// Selection flag; set only by OnClickBg, which also clears it on every card in the hall.
    /// </summary>
    public bool isSelect;

    public CrossBossCtrl()
    {
    }

    public void SetBossInfo(Variant info)
    {
        this.thisObj.SetActive(true);
        this.BossLevelLab.text = (string) info["lvl"];
        this.mid = (uint) info["mid"];
        this.BossWordLab.text = SystemManager.database.GetLanguagePark("newpanel", "damageFirst");
        // The answer label holds two lines: the hurt value or "  --", then the kill value or "
        // --".
        if (info.ContainsKey("hurt"))
        {
            this.BossAnswerLab.text = info["hurt"]._str + "\n";
        }
        else
        {
            this.BossAnswerLab.text = "  --\n";
        }
        if (info.ContainsKey("kill"))
        {
            this.BossAnswerLab.text = this.BossAnswerLab.text + info["kill"]._str;
        }
        else
        {
            this.BossAnswerLab.text = this.BossAnswerLab.text + "  --";
        }
        // Only the first reward of the first award group is shown, so info["awds"] must hold at
        // least one nested entry.
        this.ItemAwd.SetValue(info["awds"]._arr[0]._arr[0]["tpid"]._int);
        this.ItemAwd.SetItemNum(info["awds"]._arr[0]._arr[0]["cnt"]._int, 0);
        // An img id of 0 means no model is spawned.
        if (info["img"]._int != 0)
        {
            this.modelBag.SpawnNuiModel(this.modelBag.transform, info["img"]._int, 100f, 0f, null, 0f, 0f, false, false);
        }
    }

    public void isShowBossModel(bool isShow)
    {
        this.modelBag.gameObject.SetActive(isShow);
    }

    public void OnClickBg()
    {
        // Clearing all cards includes this one, so the two lines after the loop re-enable only
        // this card.
        for (int i = 0; i < GUIManager.crossServiceHall.crossBoss.Length; i++)
        {
            GUIManager.crossServiceHall.crossBoss[i].isSelect = false;
            GUIManager.crossServiceHall.crossBoss[i].UIFrame.gameObject.SetActive(false);
        }
        this.isSelect = true;
        this.UIFrame.SetActive(true);
    }
}
