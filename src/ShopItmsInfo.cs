/// <summary>
/// 绑定元宝商城的商品
/// </summary>
public class ShopItmsInfo
{
    public uint tpid;
    public uint cntleft;    //剩余数量
    public uint stm;        //上架时间
    public uint estm;
    public uint dstm;       //每天上架时段
    public uint destm;
    public uint sl_stm;     //打折时间
    public uint sl_estm;
    public uint yb;         //价格
    public uint pcnt;       //限购次数
}
