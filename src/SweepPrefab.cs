/*
 * Fills one sweep row for a chapter: the reward item chosen by character sex, the chapter texture,
 * a description and the sweep button's visibility. SetData stores the chapter. When the sweep
 * button is pressed, sweep passes that chapter to the copy map to buy a count and sweep, then
 * hides the nine-content model if that content is active.
 */
using Cross;
using UnityEngine;
using XLua;
using Mogo.Util;

[Hotfix]
public class SweepPrefab : MonoBehaviour
{
    public TextureManager DayIndex;
    public UILabel desc;
    public GameObject sweepBtn;
    public GuiBagItem guibagitem;
 
    /// <summary>
    /// Chapter number from the last SetData, used by sweep.
    /// </summary>
    private int cha;
    public void SetData(Variant data)
    {
        if(guibagitem!=null)
        {
            this._setbagitem(PlayerManager.characterInfo.sex, data);
        }
        this._setDayIndex(data["cahpter"]._int32);
        this.cha = data["cahpter"]._int32;
        // Unpassed chapters show the pass prompt and no button; passed ones show the sweepable max
        // floor with the button.
        if (!data["pass"]._bool)
        {
            this._setdesc(SystemManager.database.GetLanguagePark("multiLvlInfo", "passP"));
            this.sweepBtn.gameObject.SetActive(false);
        }
        else
        {
            string str = string.Empty;
            str = SystemManager.database.GetLanguagePark("multiLvlInfo", "canSweep");
            str = DebugTrace.Printf(str, new string[] { data["maxfloor"]._str });
            this._setdesc(str);
            this.sweepBtn.gameObject.SetActive(true);
        }
        // The current chapter overrides the text above: the sweepable floor is one below "floor",
        // e.g. floor 5 gives 4, and when that result is 0 the button is hidden again.
        if (data["cur"]._bool)
        {
            string str2 = string.Empty;
            str2 = SystemManager.database.GetLanguagePark("multiLvlInfo", "canSweep");
            str2 = DebugTrace.Printf(str2, new string[] { (data["floor"]._int32 - 1).ToString() });
            this._setdesc(str2);
            this.sweepBtn.gameObject.SetActive(true);
            if ((data["floor"]._int32 - 1) == 0)
            {
                this.sweepBtn.gameObject.SetActive(false);
            }
        }
    }

    private void _setbagitem(uint sex, Variant _data)
    {
        // Sex 0 uses "awdID_b"; any other value uses "awdID_g".
        if (sex == 0)
        {
            this.guibagitem.SetValue(_data["awdID_b"]._int32);
        }
        else
        {
            this.guibagitem.SetValue(_data["awdID_g"]._int32);
        }
    }

    /// <summary>
    /// Skipped when no texture manager is assigned; the chapter is mapped to a texture name by
    /// NineContent.ReturnChaperIndex.
    /// </summary>
    private void _setDayIndex(int cahpter)
    {
        if (this.DayIndex != null)
        {
            this.DayIndex.LoadTextureNow(NineContent.ReturnChaperIndex(cahpter));
        }
    }

    private void _setdesc(string str)
    {
        if (this.desc != null)
        {
            this.desc.text = str;
        }
    }

    public void sweep()
    {
        GUIManager.pad_CopyMap.buycntAndSweep(this.cha);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        if (GUIManager.pad_CopyMap._NineContent.gameObject.activeSelf)
        {
            GUIManager.pad_CopyMap._NineContent.ModelTrans.gameObject.SetActive(false);
        }
    }
}
