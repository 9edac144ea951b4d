/*
 * Renders one slot of an activity-hall ranking: head, rank badge, background, a title-name sprite
 * and an animated title. The GameObject's name, "rank1" to "rank5", decides which row's sprites it
 * uses. Clean and CleanClanWar reset the slot to a placeholder; CleanClanWar picks a title set by
 * the local player's camp, while Clean uses a generic set. UpdateData, UpdataInfo and
 * UpdateDataHead later fill in the real name and head. Animated titles are loaded by the
 * GetTitleAtlas coroutine, which runs on ActivityHallPanel.
 */
using UnityEngine;
using System.Collections;

public class template_act_rank : MonoBehaviour 
{	
	#region Prefab引用
	public UISprite head;
	public UISprite rank;
    public UISprite appellationName;
    public UISprite appellation;

    public UILabel name;
    public UISprite bg;
	#endregion
	#region Fields
	private msg_clanter_show_ply _data;
	private  template_act_rank instance;


    /// <summary>
    /// Name of the most recently requested title atlas.
    /// </summary>
    string CurrentLoadTitleName;

    public template_act_rank()
    {
        CurrentLoadTitleName=string.Empty; 
    }

    /// <summary>
    /// Clears the head and sets the name to the language "wait" text. A camp of 1 uses SetRankCamp1
    /// and any other camp uses SetRankCamp2; the title step is skipped when appellation is not
    /// assigned.
    /// </summary>
    public void CleanClanWar()
    {
        head.spriteName = string.Empty;
        if (appellation != null)
        {
            if (PlayerManager.characterInfo.camp == 1u)
            {
                SetRankCamp1();
            }
            else
            {
                SetRankCamp2();
            }
            
        }
        this.name.text = SystemManager.database.GetLanguagePark("newpanel", "wait");
    }

    /// <summary>
    /// Same reset as CleanClanWar, but with the camp-independent titles from setRank.
    /// </summary>
    public void Clean()
    {
        head.spriteName = string.Empty;
        if (appellation != null)
        {
            setRank();
        }
        this.name.text = SystemManager.database.GetLanguagePark("newpanel", "wait");
    }
    //设置排名 1阵营
    public void SetRankCamp1()
    {
        if (gameObject.name == "rank1")
        {
            this.rank.spriteName = "第一名";
            this.bg.spriteName = "花纹金色底板";
            this.head.spriteName = "虚位以待-金色";
           this.appellationName.spriteName = "zpmz";
            // Started on ActivityHallPanel, so the coroutine belongs to that panel's MonoBehaviour
            // rather than this row's.
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("zpmz_Atlas", appellation));
        }
        else if (gameObject.name == "rank2")
        {
            this.rank.spriteName = "第二名";
            this.bg.spriteName = "花纹绿色底板"; 
            this.head.spriteName = "虚位以待-绿色";
            this.appellationName.spriteName = "zpfmz";
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("zpfmz_Atlas", appellation));
        }
        else if (gameObject.name == "rank3")
        {
            this.rank.spriteName = "第三名";
            this.bg.spriteName = "花纹选中底板";
            this.head.spriteName = "虚位以待-橙色";
            this.appellationName.spriteName = "zphf";
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("zphf_Atlas", appellation));
        }
        else
        {
            this.head.spriteName = "虚位以待-普通";
            this.rank.gameObject.SetActive(false);
            if (gameObject.name == "rank4")
            {
                this.appellationName.spriteName = "zphf";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("zphf_Atlas", appellation));
            }
            else if (gameObject.name == "rank5")
            {
                this.appellationName.spriteName = "zpzl";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("zpzl_Atlas", appellation));
            }
            else
            {
                this.appellationName.spriteName = "zpzl";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("zpzl_Atlas", appellation));
            }
        }
        // Resizes the title-name sprite to the native size of the newly chosen sprite.
        this.appellationName.MakePixelPerfect();
    }

    //设置排名  2阵营
    public void SetRankCamp2()
    {
        if (gameObject.name == "rank1")
        {
            this.rank.spriteName = "第一名";
            this.bg.spriteName = "花纹金色底板";
            this.head.spriteName = "虚位以待-金色";
            this.appellationName.spriteName = "xpmz";
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("xpmz_Atlas", appellation));
        }
        else if (gameObject.name == "rank2")
        {
            this.rank.spriteName = "第二名";
            this.bg.spriteName = "花纹绿色底板";
            this.head.spriteName = "虚位以待-绿色";
            this.appellationName.spriteName = "xpfmz";
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("xpfmz_Atlas", appellation));
        }
        else if (gameObject.name == "rank3")
        {
            this.rank.spriteName = "第三名";
            this.bg.spriteName = "花纹选中底板";
            this.head.spriteName = "虚位以待-橙色";
            this.appellationName.spriteName = "xphf";
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("xphf_Atlas", appellation));
        }
        else
        {
            this.head.spriteName = "虚位以待-普通";
            this.rank.gameObject.SetActive(false);
            if (gameObject.name == "rank4")
            {
                this.appellationName.spriteName = "xphf";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("xphf_Atlas", appellation));
            }
            else if (gameObject.name == "rank5")
            {
                this.appellationName.spriteName = "xpzl";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("xpzl_Atlas", appellation));
            }
            else
            {
                this.appellationName.spriteName = "xpzl";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("xpzl_Atlas", appellation));
            }
        }

        this.appellationName.MakePixelPerfect();
    }

    //设置排名  other阵营
    public void setRank()
    {
        if (gameObject.name == "rank1")
        {
            this.rank.spriteName = "第一名";
            this.bg.spriteName = "花纹金色底板";
            this.head.spriteName = "虚位以待-金色";
            this.appellationName.spriteName = "zlhd";
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("zlhd_Atlas", appellation));
        }
        else if (gameObject.name == "rank2")
        {
            this.rank.spriteName = "第二名";
            this.bg.spriteName = "花纹绿色底板";
            this.head.spriteName = "虚位以待-绿色";
            this.appellationName.spriteName = "zgys";
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("zgys_Atlas", appellation));
        }
        else if (gameObject.name == "rank3")
        {
            this.rank.spriteName = "第三名";
            this.bg.spriteName = "花纹选中底板";
            this.head.spriteName = "虚位以待-橙色";
            this.appellationName.spriteName = "hwjj";
            GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("hwjj_Atlas", appellation));
        }
        else
        {
            this.head.spriteName = "虚位以待-普通";
            this.rank.gameObject.SetActive(false);
            if (gameObject.name == "rank4")
            {
                this.appellationName.spriteName = "hwjj";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("hwjj_Atlas", appellation));
            }
            else if (gameObject.name == "rank5")
            {
                this.appellationName.spriteName = "wwxw";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("wwxw_Atlas", appellation));
            }
            else
            {
                this.appellationName.spriteName = "wwxw";
                GUIManager.ActivityHallPanel.StartCoroutine(GetTitleAtlas("wwxw_Atlas", appellation));
            }
        }
        this.appellationName.MakePixelPerfect();
    }

    //更新名次数据
	public void UpdateData(msg_clanter_show_ply data)
	{
		// Only the name is shown from this message; the head comes from a later player-info reply.
		_data = data;
        this.name.text = data.name;
	}
    public void UpdateDataHead(uint cid, NetSocket.Request.s2c_query_ply_info_res data)
    {
        // Built from class, sex and the local player's camp, not the queried player's; for
        // example, carr 2, sex 1, camp 1 gives "head_2_1_1". cid is not used.
        this.head.spriteName = "head_" + data.carr + "_" + data.sex + "_" + PlayerManager.characterInfo.camp;
    }
    public void UpdataInfo(uint cid, NetSocket.Request.s2c_query_ply_info_res data)
    {
        this.name.text = data.name;
        this.head.spriteName = "head_" + data.carr + "_" + data.sex + "_" + PlayerManager.characterInfo.camp;
    }
	#endregion

    /// <summary>
    /// Unloads the sprite's current atlas by its lowercase name and detaches it, then loads the new
    /// atlas by lowercase name and waits for it. If LuaPanelManager.Instance is null, the sprite is
    /// left with no atlas.
    /// </summary>
    private IEnumerator GetTitleAtlas(string titleAtlasName, UISprite item)
    {
        UIAtlas atlas = null;

        if (item.atlas != null)
        {
            LuaHelper.UnloadObject(item.atlas.name.ToLower(), false);
            item.atlas = null;
        }

            CurrentLoadTitleName = titleAtlasName;

            if (LuaPanelManager.Instance != null)
            {
                yield return LuaPanelManager.Instance.StartCoroutine(LuaPanelManager.Instance.LoadAtlas<UIAtlas>(titleAtlasName.ToLower(), delegate(UIAtlas obj)
                {
                    // A failed load is only logged; atlas stays null and is still assigned below.
                    if (obj == null)
                    {
                        Debug.LogError("Download title name failed  !!!  ===  " + titleAtlasName.ToLower());
                    }

                    atlas = obj;
                }));

                item.atlas = atlas;

                // The animation starts from sprite "00" of the new atlas.
                item.spriteName = "00";

                UISpriteAnimation animation = item.gameObject.GetComponent<UISpriteAnimation>();
                // Reuses the existing UISpriteAnimation or adds one, then plays it at 12 frames
                // per second.
                if (animation == null) animation = item.gameObject.AddComponent<UISpriteAnimation>();
                animation.enabled = true;
                animation.framesPerSecond = 12;

                // The frame list is rebuilt only after the new atlas is set, so it reflects the
                // new title's sprites.
                animation.RebuildSpriteList();
                animation.ResetToBeginning();

                animation.Play();
            }
    }
}
