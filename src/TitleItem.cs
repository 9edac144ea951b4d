/*
 * Shows one achievement title: SetData stores the entry and, for a positive id, looks up its
 * sprite name and loads a matching atlas in a coroutine. The loaded sprite animates when the entry
 * is active and is greyed otherwise. Clicking passes the entry and the GameObject's numeric name
 * to the bag panel. CurrentAtlasName links the loader and OnDisable so that the stored atlas is
 * released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
public class TitleItem : MonoBehaviour
{
    private Achivedata curAchivedata;
    public UISprite uiSprite;
    public UISprite titlename;
    /// <summary>
    /// Set when an atlas load starts and cleared on disable; an empty value means there is nothing
    /// to unload.
    /// </summary>
    string CurrentAtlasName = string.Empty;
    public void SetData(Achivedata data)
    {
        this.curAchivedata = data;
        this._setSprite(data);
        return;
    }
    
    /// <summary>
    /// Unloads the sprite's current atlas, then waits on LoadAtlas. The callback only stores the
    /// result, and it is applied after the yield, so a failed load leaves a null atlas.
    /// </summary>
    private IEnumerator GetTitleAtlas(string titleAtlasName, UISprite item, Achivedata data)
    {
        this.CurrentAtlasName = titleAtlasName;
        UIAtlas fx_prefab = null;
        if (item.atlas != null)
        {
            LuaHelper.UnloadObject(item.atlas.name.ToLower(), false);
            item.atlas = null;
        }
        if (LuaPanelManager.Instance != null)
        {
            yield return LuaPanelManager.Instance.StartCoroutine(LuaPanelManager.Instance.LoadAtlas<UIAtlas>(titleAtlasName.ToLower(), delegate(UIAtlas obj)
            {
                if (obj == null)
                {
                    Debug.LogError("Download title name failed  !!!  ===  " + titleAtlasName.ToLower());
                }
                fx_prefab = obj;
            }));
            item.atlas = fx_prefab;
            item.spriteName = "00";
            UISpriteAnimation componet = item.gameObject.GetComponent<UISpriteAnimation>();
            // Reuses an existing animation component so repeated loads don't add duplicates.
            if (componet == null)
            {
                componet = item.gameObject.AddComponent<UISpriteAnimation>();
            }
            // Active titles replay from the start at 12 frames per second. Inactive titles keep a
            // disabled animation and stay greyed.
            if (data.isJiHuo)
            {
                componet.enabled = true;
                componet.framesPerSecond = 12;
                componet.RebuildSpriteList();
                componet.ResetToBeginning();
                componet.Play();
            }
            else
            {
                componet.enabled = false;
            }
            this._setGrey(data.isJiHuo);
            yield break;
        }
    }
    private void _setSprite(Achivedata data)
    {
        if (this.uiSprite != null && data.id > 0)
        {
            // The sprite name comes from the "achive" language table keyed by id; the atlas name
            // appends "_atlas".
            string titleName = SystemManager.database.GetLanguagePark("achive", data.id.ToString());
            this.titlename.spriteName = titleName;
            // Runs on GUIManager, so the load doesn't depend on this component staying enabled.
            GUIManager.Instance.StartCoroutine(this.GetTitleAtlas(titleName + "_atlas", this.uiSprite, data));
        }
        else
        {
            this.uiSprite.spriteName = string.Empty;
            this.titlename.spriteName = string.Empty;
        }
        this.titlename.MakePixelPerfect();
        return;
    }
    private void _setGrey(bool isJiHuo)
    {
        if (isJiHuo)
        {
            this.uiSprite.SetGray(false);
            this.titlename.SetGray(false);
        }
        else
        {
            this.uiSprite.SetGray(true);
            this.titlename.SetGray(true);
        }
        return;
    }
    private void _setWearBtn(bool flag)
    {
        if (flag)
        {
            GUIManager.BagPanel.SetWearBtn(true);
        }
        else
        {
            GUIManager.BagPanel.SetWearBtn(false);
        }
        return;
    }
    private void _setTakeOfBtn(bool flag)
    {
        if (flag)
        {
            GUIManager.BagPanel.SetTakeOffBtn(true);
        }
        else
        {
            GUIManager.BagPanel.SetTakeOffBtn(false);
        }
        return;
    }
    public void OnClickTitleSprite()
    {
        // Convert.ToInt32 throws if the GameObject name isn't an integer, before the panel
        // receives the entry.
        GUIManager.BagPanel._curTileIndex = System.Convert.ToInt32(base.gameObject.name);
        GUIManager.BagPanel.SetTitleTips(this.curAchivedata);
        GUIManager.BagPanel.SetcurAchivedata(this.curAchivedata);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        return;
    }
    public void OnDisable()
    {
        // Clearing the name keeps a second OnDisable from unloading again.
        if (CurrentAtlasName != string.Empty)
        {
            LuaHelper.UnloadObject(CurrentAtlasName, false);
            uiSprite.atlas = null;
            CurrentAtlasName = string.Empty;
        }
    }
}
