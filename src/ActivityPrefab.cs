/*
 * Drives one entry in an activity list. SetInfo caches the display strings and the data Variant,
 * derives the grey state from its "isopen" value, then pushes each cached value onto its widgets
 * in turn. OnEnable reloads the attend texture from the cached name, so a reactivated entry shows
 * it again without another SetInfo call. A click forwards the data and an index parsed from the
 * parent object's name to the activity hall panel, sets that panel's JoinIn object by "isopen",
 * and plays a sound.
 */
using UnityEngine;
using Cross;
using System;

public class ActivityPrefab : MonoBehaviour
{
    public UILabel actName;
    public UILabel actTime;
    public TextureManager isAttend;
    public UISprite Uitexture;
    public UISprite greybg;
    public GameObject propgo;
    public UILabel propname;

    private string _actName;
    private string _actTime;
    private string _isAttend;
    private string _Uitexture;



    public bool IsShowGrey = false;

    private Variant _data;

    /// <summary>
    /// Before the first SetInfo call _isAttend is null, so this does nothing.
    /// </summary>
    private void OnEnable()
    {
        SetIsAttend();
    }
    /// <summary>
    /// A null or empty cached name leaves the label's previous text in place rather than clearing
    /// it; SetTimeStr follows the same rule.
    /// </summary>
    public void SetPrefabName()
    {
        if (!_actName.IsNullOrEmpty())
        {
            actName.text = _actName;
        }
    }

    public void SetIsAttend()
    {

        if (!_isAttend.IsNullOrEmpty())
        {
            isAttend.LoadTextureNow(_isAttend);
        }
    }

    public void SetTimeStr()
    {
        if (!_actTime.IsNullOrEmpty())
        {
            actTime.text = _actTime;
        }
    }
    /// <summary>
    /// The prop object is hidden first and each known key shows it again with its language text and
    /// sprite. An unknown key leaves it hidden and the sprite unchanged, while a null or empty key
    /// changes nothing at all. "qzbg" and "sbqzbg" share the same text key and sprite.
    /// </summary>
    public void SetUITexture(string name)
    {
        if (!name.IsNullOrEmpty())
        {
            propgo.SetActive(false); 
            switch (name)
            {
                case "gcz":
                    propname.text = SystemManager.database.GetLanguagePark("newpanel", "output1");
                    propgo.SetActive(true);
                    Uitexture.spriteName = "05门派战";
                    break;
                case "zxdz":
                    propname.text = SystemManager.database.GetLanguagePark("newpanel", "output2");
                    propgo.SetActive(true);
                    Uitexture.spriteName = "06势力战";
                    break;
                case "jhpd":
                    propname.text = SystemManager.database.GetLanguagePark("newpanel", "output3");
                    propgo.SetActive(true);
                    Uitexture.spriteName = "02-江湖泡点";
                    break;
                case "qzbg":
                    propname.text = SystemManager.database.GetLanguagePark("newpanel", "output4");
                    propgo.SetActive(true);                  
                    Uitexture.spriteName = "01奇珍宝阁";
                    break;
                case "sbqzbg":
                    propname.text = SystemManager.database.GetLanguagePark("newpanel", "output4");
                    propgo.SetActive(true);                  
                    Uitexture.spriteName = "01奇珍宝阁";
                    break;
                case "txdy":
                    propname.text = SystemManager.database.GetLanguagePark("newpanel", "output5");
                    propgo.SetActive(true);
                    Uitexture.spriteName = "03武林血战";
                    break;
                case "emgc":
                    propname.text = SystemManager.database.GetLanguagePark("newpanel", "output6");
                    propgo.SetActive(true);
                    Uitexture.spriteName = "04修炼之地";
                    break;
                default:
                    break;
            }
            Debug.Log("在线活动名字：" + name);
        }
    }
    /// <summary>
    /// Reads the public IsShowGrey field, so changing that field and then calling this also applies
    /// the new state.
    /// </summary>
    public void SetGrey()
    {
        if (IsShowGrey)
        {
            greybg.gameObject.SetActive(true);
        }
        else
        {
            greybg.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The data Variant is indexed directly here, so it must not be null. texturename is passed to
    /// SetUITexture as a key, not as a texture path.
    /// </summary>
    public void SetInfo(string name,string time,string texturename,string attend,Variant data)
    {
        this._data = data;
        this._actName = name;
        this._actTime = time;
        this._isAttend = attend;
        this._Uitexture = texturename;
        // Only an "isopen" of 2 greys the entry; 0, 1 or 3 all clear it.
        if (data["isopen"]._int!=2)
        {
            IsShowGrey = false;
        }
        else
        {
            IsShowGrey = true;   
        }
        SetPrefabName();
        SetIsAttend();
        SetTimeStr();
        SetUITexture(_Uitexture);
        SetGrey();
    }

    public void OnClickAct()
    {
        // A click that arrives before SetInfo finds no data and is ignored.
        if (_data == null)
        {
            return;
        }
        // JoinIn is shown for "isopen" 1 or 2 and hidden for 0 or any other value.
        if (_data["isopen"]._int == 0)
        {
            GUIManager.ActivityHallPanel.JoinIn.SetActive(false);
        }
        else if (_data["isopen"]._int == 1)
        {
            GUIManager.ActivityHallPanel.JoinIn.SetActive(true);
        }
        else if (_data["isopen"]._int == 2)
        {
            GUIManager.ActivityHallPanel.JoinIn.SetActive(true);
        }
        else 
        {
            GUIManager.ActivityHallPanel.JoinIn.SetActive(false);
        }
        // The parent GameObject must be named with an integer, e.g. "3" gives ActIndex 3. Any
        // other text makes Convert.ToInt32 throw, and currAct and ShowItems are then never
        // reached.
        GUIManager.ActivityHallPanel.ActIndex = Convert.ToInt32(gameObject.transform.parent.name);
        GUIManager.ActivityHallPanel.currAct = _data;
        GUIManager.ActivityHallPanel.ShowItems();
       GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true); 
    }






    protected void OnDisable()
    {
    }

    /// <summary>
    /// A null texture is ignored, keeping the current mainTexture.
    /// </summary>
    void _setBGTexeutre(Texture2D txt)
    {
        if (txt != null)
        {
             Uitexture.mainTexture = txt;

        }
    }
}
