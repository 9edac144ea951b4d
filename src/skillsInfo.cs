/// <summary>
/// 技能信息
/// </summary>
public class skillsInfo
{
    public uint skid;
    public uint sklvl;
    public uint spt;            //技能熟练度
    public uint bkid;           //所属技能书
    public uint bk_lvl;
    public uint edu_id;
    public int type;            //技能类型(装备位置)
    public string name;
    public string color;
    public string getskill;     //获得途径说明
    public int idx;             //技能栏位置
    public int index;           //技能书技能的排序
    public bool islearn = true;
}
