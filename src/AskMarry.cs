/*
 * Shows an incoming marriage proposal: Open keeps the server message and asks for the proposer's
 * player info, and the callback then fills in the ring icon, the effect and the description text.
 * Agree and Disagree send the kept message back to the marriage panel with a choice string, then
 * hide this view. The background texture is loaded while the object is enabled and released when
 * it is disabled.
 */
using UnityEngine;
using Mogo.Util;

public class AskMarry : MonoBehaviour {

    public UILabel Desc;
    public UITexture bg;

    /// <summary>
    /// Set by Open and read later by the callback and by both buttons, so Open must run before
    /// either of them is used.
    /// </summary>
    private NetSocket.Request.s2c_marry_res info;
    public GuiBagItem RingItem;
  
    public GameObject eff;


    public void OnClickAgree()
    {
        GUIManager.MarryPanel._onEvtBack("Agree", info);
        CloseUI();
    }
    public void OnClickDisagree()
    {
        GUIManager.MarryPanel._onEvtBack("Refuse", info);
        CloseUI();
    }

    public void Open(NetSocket.Request.s2c_marry_res msg)
    {
        info = msg;
        RemotePlayerManager.Instance.GetPlayerInfoByCid(msg.cid, SetAskMarry);
    }
    void SetAskMarry(uint cid,NetSocket.Request.s2c_query_ply_info_res data)
    {
        GUIManager.MarryPanel.ShowPad(true, 2);
        RingItem.SetValue(info.id);
        // The extra effect is shown only for this one ring id.
        if (info.id == 46003)
        {
            eff.SetActive(true);
        }
        else
        {
            eff.SetActive(false);
        }
        string name = data.name;
        int sex = data.sex;
        string tempsex =SystemManager.database.GetLanguagePark("marry","sex_"+sex);
        int level = data.level;
        string carr = SystemManager.database.GetLanguagePark("viewPlayerInfo", "carr");
        carr = DebugTrace.Printf(carr, new[] { SystemManager.database.GetLanguagePark("carr", "carr_" + data.camp+"_"+data.carr+"_"+data.carrlvl)});

        string temp = SystemManager.database.GetLanguagePark("marry","proposalInfo1");
		temp = DebugTrace.Printf(temp, new[] { name,tempsex,level.ToString(),carr});
		Desc.text = temp;
    }
    public void CloseUI()
    {
        this.gameObject.SetActive(false);
        GUIManager.MarryPanel.ShowPad(false);
    }


    public void OnEnable()
    {

        LuaHelper.LoadTexture("axbj", _setTexture);
    }

    public void OnDisable()
    {
        LuaHelper.UnloadObject("axbj", false);
    }
    void _setTexture(Texture2D texture)
    {
        if (texture != null)
        {
            bg.mainTexture = texture;
        }
    }

}
