/*
 * Lists the published teams the player can see, reusing or creating teamItem rows under listPos.
 * Show(true) asks GameDataManager.teamData for published teams. get_publish_team takes the
 * response, stores it, toggles the empty-list label and, only while this panel is active, filters
 * the teams and draws the rows. Rows are matched to data by child index: extra children are
 * hidden, missing ones are instantiated from listItem, and the UIGrid is re-enabled to lay them
 * out.
 */
using Cross;
using System.Collections.Generic;
using UnityEngine;

public class UIToolTeamPanel : MonoBehaviour
{
    private const int _maxTeamMemberNum = 5; //最大组队人数
    public Transform listPos;
    public GameObject listItem;
    public GameObject noLabel;

    private List<team_info> _pubedTeamArr = new List<team_info>(); //显示当前队伍界面


    public void Show(bool isShow)
    {
        this.gameObject.SetActive(isShow);
        if (isShow)
        {
            _refreshPubedTeamData();
        }
    }
    private teamItem CreatTeamItem()
    {
        GameObject m_go = UnityEngine.Object.Instantiate(listItem) as GameObject;
        m_go.transform.parent = listPos;
        m_go.transform.localScale = Vector3.one;
        return m_go.GetComponent<teamItem>();
    }
    /// <summary>
    /// 刷新当前的发布队伍数据
    /// </summary>
    private void _refreshPubedTeamData()
    {
        // Passes 0, _maxTeamMemberNum (5) and 1. Nothing is returned here; get_publish_team is the
        // method that takes the s2c_get_pubed_team_res result.
        GameDataManager.teamData.get_pubed_team(0, _maxTeamMemberNum,1);
    }

    /// <summary>
    /// 获取组队数据
    /// </summary>
    public void get_publish_team(NetSocket.Request.s2c_get_pubed_team_res data)
    {
        _pubedTeamArr = data.teaminfo;
        // A null or empty teaminfo shows noLabel. Null skips drawing and leaves the earlier rows
        // as they were, while an empty list hides every row.
        if (_pubedTeamArr == null || _pubedTeamArr.Count <= 0)
        {
            noLabel.SetActive(true);
        }
        else
        {
            noLabel.SetActive(false);
        }
        // Responses that arrive while the panel is hidden are stored but not drawn.
        if (_shouldSetTeamPanel())
        {
            _getNearbyData();
        } 
    }

    /// <summary>
    /// 刷新当前组队面板
    /// </summary>
    private void _getNearbyData()
    {
        if (_pubedTeamArr != null)
        {
            List<team_info> list = new List<team_info>();
            for (int i = 0; i < _pubedTeamArr.Count; i++)
            {
                // When the player has no team (team_id 0), every team is kept. Otherwise the team
                // whose tid equals the player's team_id is left out.
                if (GameDataManager.teamData.team_id==0)
                {
                    list.Add(_pubedTeamArr[i]);
                }
                else if (GameDataManager.teamData.team_id != _pubedTeamArr[i].tid) // 筛除当前玩家已在队伍中的队伍
                {
                    list.Add(_pubedTeamArr[i]);
                }
            }
            if (list!=null)
            {
                RefreshNearTeambyData(list);
            }
        }
    }

    private void RefreshNearTeambyData(List<team_info> data)
    {
        if (data != null)
        {
            //如果编辑器中创建多的，那么隐藏多余的
            if (listPos.childCount > data.Count)
            {
                // Example: with 6 children and 4 teams, children 4 and 5 are hidden and 0 to 3 are
                // filled.
                for (int j = data.Count; j < listPos.childCount; j++)
                {
                    listPos.GetChild(j).gameObject.SetActive(false);
                }
                for (int i = 0; i < data.Count; i++)
                {
                    listPos.GetChild(i).GetComponent<teamItem>().SetData(data[i]);
                    listPos.GetChild(i).gameObject.SetActive(true);
                }
            }
                //如果编辑器中创建少了，那么从这里补充创建
            else if (listPos.childCount < data.Count)
            {
                // Rows are created first so GetChild(i) exists for every index in the fill loop.
                // New rows are copies of listItem, parented to listPos with unit scale.
                for (int j = listPos.childCount; j < data.Count; j++)
                {
                    CreatTeamItem();
                }
                for (int i = 0; i < data.Count; i++)
                {
                    listPos.GetChild(i).GetComponent<teamItem>().SetData(data[i]);
                    listPos.GetChild(i).gameObject.SetActive(true);
                }
            }
            //数量正好
            else if (listPos.childCount == data.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    listPos.GetChild(i).GetComponent<teamItem>().SetData(data[i]);
                    listPos.GetChild(i).gameObject.SetActive(true);
                }
            }
            //通知更新Grids
            listPos.GetComponent<UIGrid>().enabled = true;
        }
    }


    /// <summary>
    /// 检测当前编队面板是否该弹出
    /// </summary>
    private bool _shouldSetTeamPanel()
    {
        // The panel counts as open only when its own GameObject is active, whatever its parents'
        // state.
        if (gameObject.activeSelf)
        {
            return true;
        }
        else
        {
           
            return false;
        }
    }
    /// <summary>
    /// 关闭组队面板
    /// </summary>
    public void  OnClickClose(){
        // Closing goes through UIToolTipManager rather than deactivating this object directly.
        UIToolTipManager.Instance.SetToolTipsHide();
    }



}
