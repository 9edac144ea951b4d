/*
 * Renders one row of the clan browse list and sends a join request when clicked. SetClanList turns
 * the camp number into a key that chooses the camp texture and background sprite. It then fills
 * the name, level and leader labels and shows the member count against the level's maxply limit.
 * OnEnable reloads the camp texture once a key has been set.
 */
using UnityEngine;

public class clanlist : MonoBehaviour
{
    public TextureManager Campsprite;
    public UISprite Campname;
    public UILabel Clanname;
    public UILabel ClanLVL;
    public UILabel ClanLeader;
    public UILabel memberNumber;

    public uint lvl;
    public uint clanid;
    public UISprite BG;
    public UISprite BGLine;
    /// <summary>
    /// Stays empty until SetClanList runs, which lets OnEnable skip the texture reload before any
    /// data arrives.
    /// </summary>
    string camptxt;
    public clanlist()
    {
        camptxt = string.Empty;
    }

    public void SetClanList(clan_listC data)
    {
        // Only camp 1 gets the first key, and every other value, including 0, falls to the second.
        if (data.camp == 1)
        {
            camptxt = "zheng1";
        }
        else
        {
            camptxt = "xie1";
        }
        SetCampsprite(camptxt);
        SetCampname(camptxt);
        SetBG(camptxt);
        SetClanname(data.clname);
        SetClanLVL(data.lvl.ToString());
        SetClanLeader(data.name);
        clanid = data.id;
        // lvl has to be stored before SetmemberNumber runs, because that method reads it to look
        // up the member cap.
        lvl = data.lvl;
        SetmemberNumber(data.plycnt);
    }

    private void OnEnable()
    {
        if (camptxt != string.Empty)
        {
            SetCampsprite(camptxt);
        }
    }

    void SetCampsprite(string str)
    {
        if (Campsprite != null)
        {
            Campsprite.LoadTextureNow(str);
        }
    }

    void SetCampname(string str)
    {
    }

    void SetClanname(string str)
    {
        if (Clanname != null)
        {
            Clanname.text = str;
        }
    }

    void SetClanLVL(string str)
    {
        if (ClanLVL != null)
        {
            ClanLVL.text = str;
        }
    }

    void SetClanLeader(string str)
    {
        if (ClanLeader != null)
        {
            ClanLeader.text = str;
        }
    }

    void SetmemberNumber(uint str)
    {
        if (memberNumber != null)
        {
            string med = "[ffffff]";
            // Green while the count is below the cap and red when it is at or over it; for example
            // 18 of 20 shows a green 18/20.
            if (str < LoadConfigManager.svrGeneralConfig.get_clan_general_data(lvl, "maxply"))
            {
                med = "[00ff00]";
            }
            else
            {
                med = "[ff0000]";
            }
            memberNumber.text = med + str + "/" + LoadConfigManager.svrGeneralConfig.get_clan_general_data(lvl, "maxply");
        }
    }

    void SetBG(string str)
    {
        if (str == "zheng1")
        {
            BG.spriteName = "长条拉伸底板";
        }
        else
        {
            BG.spriteName = "长条拉伸底板紫红";
        }
    }

    public void Onclick()
    {
        // Sends the join request for the clanid saved by SetClanList, then plays a UI sound.
        GameDataManager.clanData.JoinClan(clanid);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void _Destoryself()
    {
        Destroy(gameObject);
    }
}
