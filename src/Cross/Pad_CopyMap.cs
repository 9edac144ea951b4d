using System.Collections.Generic;
using UnityEngine;

namespace Cross
{
    /// <summary>
    /// 副本地图: 单人副本(按页签分组的关卡卡片), 爬塔(九层), 扫荡
    /// </summary>
    public class Pad_CopyMap : PadBase
    {
        //当前选中的关卡卡片
        public static int SelectIndex = 0;

        public GameObject NineContentObj;
        public GameObject SweepPanelObj;
        public UIScrollView scrollView;
        public UILabel lvlName;
        public UILabel lvlDesc;
        public UILabel lvlCnt;
        public GameObject enterBtn;
        public GameObject awardWindow;
        public UILabel awardLabel;
        public UISprite[] Stars;

        //单人副本页签
        public int _singleRadioIdx = 0;
        //打开披风/积分商店前爬塔模型是否显示
        public bool flag = false;

        //当前选中的关卡
        public uint curLtpid = 0;
        //当前爬塔层
        protected Variant _towerLvlData;
        //卡片数量
        protected int _cardCount = 0;

        private NineContent __nineContent;
        private SweepPanel __sweepPanel;

        public NineContent _NineContent
        {
            get
            {
                if (__nineContent == null)
                {
                    __nineContent = NineContentObj.GetComponent<NineContent>();
                    if (__nineContent == null)
                    {
                        __nineContent = NineContentObj.AddComponent<NineContent>();
                    }
                }
                return __nineContent;
            }
        }

        public SweepPanel nineSweepPanel
        {
            get
            {
                if (__sweepPanel == null)
                {
                    __sweepPanel = SweepPanelObj.GetComponent<SweepPanel>();
                    if (__sweepPanel == null)
                    {
                        __sweepPanel = SweepPanelObj.AddComponent<SweepPanel>();
                    }
                }
                return __sweepPanel;
            }
        }

        public override void ShowPad(bool isShow)
        {
            base.ShowPad(isShow);
            if (isShow)
            {
                reflushPageData(_singleRadioIdx);
            }
        }

        /// <summary>
        /// 刷新一页: 取这一页的关卡
        /// </summary>
        public void reflushPageData(int page)
        {
            _singleRadioIdx = page;
            List<Variant> lvls = _getPageLvls(page);
            _cardCount = lvls == null ? 0 : lvls.Count;
            if (_cardCount > 0)
            {
                if (SelectIndex >= _cardCount)
                {
                    SelectIndex = 0;
                }
                RefreshSingleLvlInfo((uint)(SelectIndex + 1));
            }
        }

        private List<Variant> _getPageLvls(int page)
        {
            Variant infos = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(page);
            if (infos == null)
            {
                return null;
            }
            if (infos.isArr && page < infos.Count && infos[page].ContainsKey("lvl"))
            {
                return infos[page]["lvl"]._arr;
            }
            return infos._arr;
        }

        /// <summary>
        /// 滚动到第index张卡片
        /// </summary>
        public void MoveScrollView(int index)
        {
            SelectIndex = index;
            float pos = _cardCount > 1 ? (float)index / (float)(_cardCount - 1) : 0f;
            scrollView.SetDragAmount(pos, 0f, false);
        }

        /// <summary>
        /// 底部信息: 关卡名, 星级, 能否进入
        /// </summary>
        public void InitDownContent(bool isOpen, string name, int starNum)
        {
            lvlName.text = name;
            enterBtn.SetActive(isOpen);
            if (Stars != null)
            {
                for (int i = 0; i < Stars.Length; i++)
                {
                    if (Stars[i] != null)
                    {
                        Stars[i].gameObject.SetActive(i < starNum);
                    }
                }
            }
        }

        /// <summary>
        /// 第idx个关卡(从1开始)的信息: 剩余次数
        /// </summary>
        public void RefreshSingleLvlInfo(uint idx)
        {
            List<Variant> lvls = _getPageLvls(_singleRadioIdx);
            if (lvls == null || idx < 1 || idx > lvls.Count)
            {
                return;
            }
            Variant lvl = lvls[(int)idx - 1];
            curLtpid = lvl.ContainsKey("ltpid") ? lvl["ltpid"]._uint : lvl["id"]._uint;
            lvlDesc.text = SystemManager.database.GetLanguagePark("levelName", curLtpid.ToString());
            lvlCnt.text = GameDataManager.levelData.get_lvl_residue_cnt(curLtpid).ToString();
        }

        /// <summary>
        /// 第index个关卡的奖励
        /// </summary>
        public void ShowAwardItemWindow(int index)
        {
            RefreshSingleLvlInfo((uint)(index + 1));
            Variant items = GameDataManager.levelData.GetItems((int)curLtpid, 1);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (items != null && items._arr != null)
            {
                for (int i = 0; i < items._arr.Count; i++)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(SystemManager.database.GetLanguagePark("itemname", items._arr[i]["tpid"]._str));
                }
            }
            awardLabel.text = sb.ToString();
            awardWindow.SetActive(true);
        }

        /// <summary>
        /// 进入选中的关卡
        /// </summary>
        public void OnClickEnter()
        {
            if (curLtpid == 0)
            {
                return;
            }
            GUIManager.ScriptEnter.EnterScript(curLtpid, 0);
            ShowPad(false);
        }

        //==================== 爬塔 ====================

        /// <summary>
        /// 选中的塔层: 掉落奖励
        /// </summary>
        public void RefreshTowerDropItemPage(Variant data)
        {
            _towerLvlData = data;
            Variant items = GameDataManager.levelData.GetItems(data["tpid"]._int, 1);
            if (items != null && items._arr != null)
            {
                _NineContent.SetDropAwd(items._arr);
            }
        }

        public Variant Get_towerLvlData()
        {
            return _towerLvlData;
        }

        /// <summary>
        /// 打开扫荡界面: 剩余免费次数和可购买次数
        /// </summary>
        public void buycntAndSweep(int chapter)
        {
            uint ltpid = _towerLvlData != null ? _towerLvlData["tpid"]._uint : curLtpid;
            nineSweepPanel.gameObject.SetActive(true);
            nineSweepPanel.SetUIinfo(GameDataManager.levelData.get_lvl_residue_cnt(ltpid), GameDataManager.levelData.GetCanBuyCnt(ltpid));
        }

        /// <summary>
        /// 扫荡奖励领完: 刷新爬塔页
        /// </summary>
        public void getTowerSweepAwd()
        {
            nineSweepPanel.gameObject.SetActive(false);
            if (_towerLvlData != null)
            {
                RefreshTowerDropItemPage(_towerLvlData);
            }
        }

        public void OnClickClose()
        {
            ShowPad(false);
        }
    }
}
