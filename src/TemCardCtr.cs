/*
 * Drives one level card in the copy map: stars, title, exp, gold and item reward labels, lock tips
 * and a background texture tinted bright when open and dark otherwise. The Variant InitCard reads
 * the server entry and maps its state to a finish code (open 1, pass 0, lock 2). It then hands the
 * result to the typed InitCard overload, which sets stars and labels and applies that code. An
 * entry flagged as selected also becomes the copy map's selection and reports itself through
 * ClickMessage before the labels are set. Clicks forward the card's open state, title, stars and
 * index to the copy map.
 */
using Cross;
using System;
using UnityEngine;
using XLua;

[Hotfix]
public class TemCardCtr : MonoBehaviour
{

    public UISprite[] Stars;
    public UITexture BgTex;
    public UILabel UpText;
    public UILabel _award1;
    public GameObject _award1_title;
    public GameObject _award2_title;
    public UILabel _award3_title;
    public UILabel _award2;
    public UILabel LevelText;
    public GameObject Finished;
    public GameObject Tips;
    public UISprite itemSprite;

    /// <summary>
    /// Star count from the last typed InitCard call.
    /// </summary>
    private int CurrentStar;
    //false未通关true通关
    private bool isFinished;
    //记录当前卡片的index
    private int CurrentIndex;
    //锁定状态
    private bool isOpen;
    //用来记录储存starNum
    public int starNum;

    public TemCardCtr()
    {
        // isshow starts true; the state handling below turns it off for passed and locked cards.
        this.isshow = true;
    }

    /// <summary>
    /// index is zero-based. InitType above 1 selects difficulty titles, while 0 and 1 select level
    /// titles and a background texture. num chooses between two texture sets.
    /// </summary>
    public void InitCard(Variant data, int index, int InitType, int num)
    {
        this.CurrentIndex = index;
        string str = string.Empty;
        int starCount = 0;
        string award = string.Empty;
        string award2 = string.Empty;
        string levelText = string.Empty;
        // Missing keys leave 0 stars and empty reward texts.
        if (data.ContainsKey("score"))
        {
            starCount = (int)data["score"];
        }
        if (data.ContainsKey("exp"))
        {
            award = data["exp"]._str;
        }
        if (data.ContainsKey("gold"))
        {
            award2 = data["gold"]._str;
        }
        this.starNum = starCount;
        // If the item config lookup fails, the whole init stops here before any star, label or
        // texture is set.
        if (data.ContainsKey("itm_id") && (data["itm_id"]._int > 0))
        {
            Variant variant2 = LoadConfigManager.svrItemConfig.get_item_conf((uint)data["itm_id"]);
            if (variant2 == null)
            {
                return;
            }
            // The item reward label reads "<item name> : <count>".
            this._award3_title.text = SystemManager.database.GetLanguagePark("itemname", (string)data["itm_id"]) + " : " + (string)data["itm_cnt"];
        }
        if (InitType > 1)
        {
            if (data.ContainsKey("idx"))
            {
                // Difficulty text keys are one-based, e.g. idx 0 reads "diff_1".
                str = SystemManager.database.GetLanguagePark("team_lvl", "diff_" + (((int)data["idx"]) + 1));
            }
        }
        else
        {
            // Level title keys are also one-based from the card index, so index 2 reads
            // "tips_level_3".
            str = SystemManager.database.GetLanguagePark("common", ("level_title")) + ":" + SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_level_" + (index + 1));
            if (data.ContainsKey("needlvl"))
            {
                levelText = data["needlvl"]._str;
            }
        }
        // Finish code for the typed overload: 1 open, 0 passed, 2 locked; any other state keeps 0
        // and leaves isOpen unchanged.
        int isFinish = 0;
        if ((string)data["state"] == "open")
        {
            isFinish = 1;
            this.isOpen = true;
            this.BgTex.color = new Color(1f, 1f, 1f, 1f);
        }
        else if ((string)data["state"] == "pass")
        {
            isFinish = 0;
            this.isOpen = true;
            this.isshow = false;
            this.BgTex.color = new Color(0f, 0f, 0f, 1f);
        }
        else if ((string)data["state"] == "lock")
        {
            isFinish = 2;
            this.isOpen = false;
            this.BgTex.color = new Color(0f, 0f, 0f, 1f);
            // Locked difficulty cards at index 1 and 2 get their own tip text in place of a level
            // requirement.
            if (InitType > 1)
            {
                if (index == 1)
                {
                    levelText = SystemManager.database.GetLanguagePark("ui_text", "multilevel_Tips1");
                }
                else if (index == 2)
                {
                    levelText = SystemManager.database.GetLanguagePark("ui_text", "multilevel_Tips2");
                }
            }
        }
        // A selected card updates the shared SelectIndex and scroll position. It sets UpText
        // before ClickMessage so the copy map receives this card's title.
        if (data.ContainsKey("select") && data["select"]._bool)
        {
            Pad_CopyMap.SelectIndex = index;
            GUIManager.pad_CopyMap.MoveScrollView(index);
            this.UpText.text = str;
            this.ClickMessage();
        }
        this.InitCard(starCount, string.Empty, str, award, award2, levelText, isFinish, (string)data["state"] == "lock");
        this.itemSprite.gameObject.SetActive(true);
        this._award1_title.SetActive(true);
        this._award2_title.SetActive(true);
        this._award3_title.gameObject.SetActive(false);
        // The copy map's radio index decides which reward widgets show. 0 hides the item sprite, 1
        // keeps exp and gold, 4 shows only the item label, and 2, 3 and 5 replace gold with the
        // item label. Any other value shows the item label without the sprite.
        if (GUIManager.pad_CopyMap._singleRadioIdx == 0)
        {
            this.itemSprite.gameObject.SetActive(false);
        }
        else if (GUIManager.pad_CopyMap._singleRadioIdx == 1)
        {
            this._award1_title.SetActive(true);
            this._award2_title.SetActive(true);
        }
        else if (GUIManager.pad_CopyMap._singleRadioIdx == 4)
        {
            this._award1_title.SetActive(false);
            this._award2_title.SetActive(false);
            this._award3_title.gameObject.SetActive(true);
        }
        else if ((GUIManager.pad_CopyMap._singleRadioIdx >= 2) && (GUIManager.pad_CopyMap._singleRadioIdx <= 5))
        {
            this._award2_title.SetActive(false);
            this._award3_title.gameObject.SetActive(true);
        }
        else
        {
            this._award3_title.gameObject.SetActive(true);
            this.itemSprite.gameObject.SetActive(false);
        }
        // With num 0, only InitType 0 and 1 load a texture and return; other types load no
        // background in either branch.
        if (num == 0)
        {
            switch (InitType)
            {
                case 0:
                    LuaHelper.LoadTexture("copymap_jyfb", new Action<Texture2D>(this._setBGTexeutre));
                    return;

                case 1:
                    LuaHelper.LoadTexture("copymap_zbfb", new Action<Texture2D>(this._setBGTexeutre));
                    return;
            }
        }
        else
        {
            switch (InitType)
            {
                case 0:
                    LuaHelper.LoadTexture("fb_jymjIn", new Action<Texture2D>(this._setBGTexeutre));
                    break;

                case 1:
                    LuaHelper.LoadTexture("fb_bsmjIn", new Action<Texture2D>(this._setBGTexeutre));
                    break;
            }
        }
    }

    /// <summary>
    /// Releases all four background textures, whichever one was loaded.
    /// </summary>
    private void OnDisable()
    {
        LuaHelper.UnloadObject("copymap_jyfb", false);
        LuaHelper.UnloadObject("copymap_zbfb", false);
        LuaHelper.UnloadObject("fb_bsmjIn", false);
        LuaHelper.UnloadObject("fb_jymjIn", false);
    }

    private void _setBGTexeutre(Texture2D txt)
    {
        if (txt != null)
        {
            this.BgTex.mainTexture = txt;
        }
    }

    private void SetBGTexture(Texture2D txt)
    {
    }

    /// <summary>
    /// isFinish 0 marks the card finished. starCount fills that many stars from the left, e.g. 2
    /// over 3 sprites leaves the third empty.
    /// </summary>
    public void InitCard(int starCount, string TexName, string textUp, string award1, string award2, string levelText, int isFinish, bool locked)
    {
        this.CurrentStar = starCount;
        this.isFinished = isFinish == 0;
        for (int i = 0; i < this.Stars.Length; i++)
        {
            if (i < starCount)
            {
                this.Stars[i].spriteName = "星星2";
            }
            else
            {
                this.Stars[i].spriteName = "星星2空";
            }
        }
        if (!string.IsNullOrEmpty(TexName))
        {
            LuaHelper.LoadTexture(TexName, new Action<Texture2D>(this.ddl));
        }
        this.UpText.text = textUp;
        this._award1.text = award1;
        this._award2.text = award2;
        this.LevelText.text = levelText;
        this.Finished.SetActive(this.isFinished);
        // Tips follows the locked flag, and finish code 2 also forces it on.
        this.Tips.SetActive(locked);
        if (isFinish == 2)
        {
            this.Tips.SetActive(true);
            this.isshow = false;
            this.BgTex.color = new Color(0f, 0f, 0f, 1f);
        }
        else if (isFinish == 0)
        {
            this.isshow = false;
            this.BgTex.color = new Color(0f, 0f, 0f, 1f);
        }
        else if (isFinish == 1)
        {
            this.isshow = true;
            this.BgTex.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Level info is requested with a one-based index.
    /// </summary>
    public void ClickMessage()
    {
        GUIManager.pad_CopyMap.InitDownContent(this.isOpen, this.UpText.text, this.starNum);
        GUIManager.pad_CopyMap.RefreshSingleLvlInfo((uint)(this.CurrentIndex + 1));
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    /// <summary>
    /// Scrolls to the card and selects it before opening the award item window.
    /// </summary>
    public void ClickItemMessage()
    {
        GUIManager.pad_CopyMap.MoveScrollView(this.CurrentIndex);
        this.ClickMessage();
        GUIManager.pad_CopyMap.ShowAwardItemWindow(this.CurrentIndex);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    private void ddl(Texture2D obj) {
        this.BgTex.mainTexture = obj;
    }

    /// <summary>
    /// Visibility flag; after a full init it is true only for cards in the open state.
    /// </summary>
    public bool isshow;
}
