/*
 * Displays one board tile from a Variant config. SetConfData either shows a reward item through
 * _bagitem when "awd" is present, or picks a sprite from the "img" key, or falls back to a default
 * sprite. setIcon and setIcon2 send a few names to the chineseIcon texture loader and all others
 * to the icon and icon2 sprites. Clicking icon shows the config's "tips" text through
 * UIToolTipManager. ClearTile resets the tile for reuse.
 */
using Cross;
using UnityEngine;

[XLua.Hotfix]
public class eachpoint : MonoBehaviour
{
    public int idx;

    public float posx;

    public float posy;

    /// <summary>
    /// The clickable main sprite. The direction cases rotate its transform.
    /// </summary>
    public UISprite icon;

    /// <summary>
    /// Overlay sprite for a "cnt" value, shown only through setIcon2.
    /// </summary>
    public UISprite icon2;

    /// <summary>
    /// Atlas swapped onto icon by the "state" case.
    /// </summary>
    public UIAtlas headiconAtlas;

    /// <summary>
    /// Atlas that ClearTile puts back on icon.
    /// </summary>
    public UIAtlas defaultAtlas;

    public GuiBagItem _bagitem;

    /// <summary>
    /// Kept after SetConfData so that SetCurTip can read "tips" on a later click.
    /// </summary>
    private Variant _confData;

    public TextureManager chineseIcon;

    public void ClearTile()
    {
        // Undoes what SetConfData may have applied, namely the visible reward item and the
        // headiconAtlas swap from the "state" case.
        _bagitem.gameObject.SetActive(false);
        setIcon("紫色格子");
        icon.atlas = defaultAtlas;
    }

    public void Awake()
    {
        // Sends clicks on icon's object to SetCurTip.
        UIEventListener.Get(icon.gameObject).onClick = SetCurTip;
    }

    public void SetConfData(Variant data)
    {
        _confData = data;
        // icon2 starts hidden on every call; only the "cnt" branches turn it back on through
        // setIcon2.
        icon2.gameObject.SetActive(false);
        // "awd" has priority over "img". The method returns here even without a "tpid", which
        // leaves icon's sprite as it was.
        if (_confData.ContainsKey("awd"))
        {
            if (_confData["awd"].ContainsKey("tpid"))
            {
                _bagitem.gameObject.SetActive(true);
                _bagitem.SetValue(_confData["awd"]["tpid"]._int);
                _bagitem.SetItemNum(_confData["awd"]["cnt"]._int, 0);
            }
            return;
        }
        if (_confData.ContainsKey("img"))
        {
            string text = _confData["img"]._str;
            // A null "img" string or an unmatched value such as "foo" hits the return below, so
            // neither one gets the default sprite.
            if (text != null)
            {
                switch (text)
                {
                    case "randomimg":
                        setIcon("randomimg");
                        return;
                    case "stepturn":
                        setIcon("箭头");
                        return;
                    case "state":
                        // Without a "state" key, this case changes neither the atlas nor the
                        // sprite.
                        if (_confData.ContainsKey("state"))
                        {
                            icon.atlas = headiconAtlas;
                            setIcon(_confData["state"]._str);
                        }
                        return;
                    case "addCntImg":
                        setIcon("+1");
                        return;
                    case "startImg":
                        setIcon("qidian");
                        return;
                    case "endImg":
                        setIcon("zhongdian");
                        return;
                    // The green and red variants of each direction behave the same here. The up
                    // cases set no rotation, so they show whatever rotation icon's transform
                    // already has.
                    case "up_green":
                        {
                            setIcon("箭头2");
                            if (_confData.ContainsKey("cnt"))
                            {
                                setIcon2(_confData["cnt"]._str);
                            }
                            return;
                        }
                    case "up_red":
                        {
                            setIcon("箭头2");
                            if (_confData.ContainsKey("cnt"))
                            {
                                setIcon2(_confData["cnt"]._str);
                            }
                            return;
                        }
                    case "down_green":
                        {
                            setIcon("箭头2");
                            // The rotation is about the z axis: down uses 180 degrees, left 90,
                            // and right 270.
                            icon.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                            if (_confData.ContainsKey("cnt"))
                            {
                                setIcon2(_confData["cnt"]._str);
                            }
                            return;
                        }
                    case "down_red":
                        {
                            setIcon("箭头2");
                            icon.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                            if (_confData.ContainsKey("cnt"))
                            {
                                setIcon2(_confData["cnt"]._str);
                            }
                            return;
                        }
                    case "left_green":
                        {
                            setIcon("箭头2");
                            icon.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
                            if (_confData.ContainsKey("cnt"))
                            {
                                setIcon2(_confData["cnt"]._str);
                            }
                            return;
                        }
                    case "left_red":
                        {
                            setIcon("箭头2");
                            icon.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
                            if (_confData.ContainsKey("cnt"))
                            {
                                setIcon2(_confData["cnt"]._str);
                            }
                            return;
                        }
                    case "right_green":
                        {
                            setIcon("箭头2");
                            icon.transform.localRotation = Quaternion.Euler(0f, 0f, 270f);
                            if (_confData.ContainsKey("cnt"))
                            {
                                setIcon2(_confData["cnt"]._str);
                            }
                            return;
                        }
                    case "right_red":
                        {
                            setIcon("箭头2");
                            icon.transform.localRotation = Quaternion.Euler(0f, 0f, 270f);
                            if (_confData.ContainsKey("cnt"))
                            {
                                setIcon2(_confData["cnt"]._str);
                            }
                            return;
                        }
                }
            }
            return;
        }
        // Reached only when neither "awd" nor "img" is present.
        setIcon("紫色格子");
    }

    public void SetCurTip(GameObject go)
    {
        // Does nothing when no config has been set or when "tips" is missing or empty.
        if (_confData != null && _confData.ContainsKey("tips") && !string.IsNullOrEmpty((string)_confData["tips"]))
        {
            UIToolTipManager.Instance.ShowRichTip(true, _confData["tips"]._str);
        }
    }

    /// <summary>
    /// "qidian" and "zhongdian" load under their own names, while "1步" and "2步" load as "yibu" and
    /// "erbu". All four go to chineseIcon and return without touching icon. Any other name becomes
    /// icon's sprite and is resized with MakePixelPerfect.
    /// </summary>
    private void setIcon(string str)
    {
        switch (str)
        {
            case "qidian":
            case "zhongdian":
                chineseIcon.gameObject.SetActive(true);
                chineseIcon.LoadTextureNow(str);
                return;
            case "1步":
                chineseIcon.gameObject.SetActive(true);
                chineseIcon.LoadTextureNow("yibu");
                return;
            case "2步":
                chineseIcon.gameObject.SetActive(true);
                chineseIcon.LoadTextureNow("erbu");
                return;
        }
        if (icon != null)
        {
            icon.spriteName = str;
            icon.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Uses the same name mapping as setIcon. For example, a "cnt" of "1步" loads "yibu" into
    /// chineseIcon and leaves icon2 hidden.
    /// </summary>
    private void setIcon2(string str)
    {
        switch (str)
        {
            case "qidian":
            case "zhongdian":
                chineseIcon.gameObject.SetActive(true);
                chineseIcon.LoadTextureNow(str);
                break;
            case "1步":
                chineseIcon.gameObject.SetActive(true);
                chineseIcon.LoadTextureNow("yibu");
                break;
            case "2步":
                chineseIcon.gameObject.SetActive(true);
                chineseIcon.LoadTextureNow("erbu");
                break;
            default:
                {
                    if (icon2 != null)
                    {
                        // Places the overlay at y = -7.5 + -2 = -9.5 in local space before showing
                        // it.
                        icon2.transform.localPosition = new Vector3(0f, -7.5f + -2f, 0f);
                        icon2.gameObject.SetActive(true);
                        icon2.spriteName = str;
                        icon2.MakePixelPerfect();
                    }
                    break;
                }
        }
    }
}
