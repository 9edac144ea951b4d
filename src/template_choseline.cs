/*
 * One selectable line entry: clicking it stores its index on the map panel while it is toggled on.
 * UpdateState labels it with index plus one and picks a picture and a sprite from busy.
 */
using UnityEngine;
using Mogo.Util;

public class template_choseline : MonoBehaviour {

    public TextureManager point;
    public UISprite word;
    public UILabel lineword;
    public int index;
    public uint busy;//拥挤程度

    public void OnClickLine()
    {

        // Only the click that turns the toggle on records the choice.
        if (UIToggle.current.value)
        {
            if (GUIManager.MapPanel.IsShow())
            {
                GUIManager.MapPanel.choseIndex = (uint)index; 
            }
            if (GUIManager.SystemPanel.IsShow())
            {
                GUIManager.MapPanel.choseIndex = (uint)index; 
            }
           
        }    
    }


    public void UpdateState()
    {   
        lineword.text = DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "chooseLine"), new[] { (index + 1).ToString() });
        // The bands are above 80, then 51 to 80, then 50 or less; busy 80 falls in the middle band
        // and busy 50 in the last.
        if (busy > 80)
        {
            if (point!=null)
            {
                point.LoadTextureNow("huobao");
            }  
            word.spriteName = "火爆";
        }
        else
        if (busy > 50 && busy<=80)
        {
            if (point!=null)
            {
                point.LoadTextureNow("yongji");
            }       
            word.spriteName = "拥挤";
        }
        else
        {
            if (point!=null)
            {
                point.LoadTextureNow("liuchang");
             }       
            word.spriteName = "流畅";
        }
    }
}
