// 拍卖中的道具
public class auc_itm
{
    // 寄售编号
    public uint id;
    public uint tpid;
    public uint cnt;
    // 售价(元宝)
    public uint yb;
}
