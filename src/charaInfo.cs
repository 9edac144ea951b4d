    //角色信息
public class charaInfo
{
    //角色性別
    public uint sex;
    //角色職業
    public int carr;
    //衣服id
    public uint clothid;
    //武器id
    public int weapoinid;
    //衣服导表id
    public bool educloth;
    //武器导表id
    public bool eduweapon;
    //名字
    public string Name;
}
