/*
 * Fills one titan preview entry from a Cross.Variant row. It shows an unlock text keyed by grade +
 * 1 while the character's noblv is below the row's noblvl, and a completed text otherwise.
 */
using UnityEngine;

public class PreviewItem : MonoBehaviour
{
    public UISprite TaitanIcon;
    public UILabel TaitanName;
    public UILabel State;
    private int avatarid;

    public void SetData(Cross.Variant data,int grade)
    {
        TaitanIcon.spriteName = data["icon"];
        TaitanName.text = SystemManager.database.GetLanguagePark("taitanname",data["taitanname"]);
        // The id is kept so that a click can add the matching model to the panel.
        avatarid = data["avatarid"];
        if (PlayerManager.characterInfo.noblv < data["noblvl"])
        {
            State.text = SystemManager.database.GetLanguagePark("taitanjihuo", (grade+1).ToString());
        }
        else
        {
            State.text = SystemManager.database.GetLanguagePark("taitan", "compeletecolor");
        }
    }

    public void OnClickShowModel()
    {
        GUIManager.WuxunPanel.AddModeToPanel(avatarid);
    }
}
